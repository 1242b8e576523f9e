namespace IxlaVel.Helpers
{
    /// <summary>
    /// Texts for spans of time, in days, hours and minutes.
    /// </summary>
    static class DateHelper
    {
        /// <summary>
        /// The two largest units: "3d 4h", "2h 15min", "40min".
        /// </summary>
        internal static string CustomToString(TimeSpan timeSpan)
        {
            if (timeSpan.TotalDays >= 1)
                return (int)timeSpan.TotalDays + "d " + timeSpan.Hours + "h";
            if (timeSpan.TotalHours >= 1)
                return timeSpan.Hours + "h " + timeSpan.Minutes + "min";
            return timeSpan.Minutes + "min";
        }

        /// <summary>
        /// The largest unit only, rounded down: "1y", "45d", "3h", "20min".
        /// </summary>
        internal static string GetRoughTimeSpanDescriptionShortUnit(TimeSpan timeSpan)
        {
            if (timeSpan.TotalDays >= 365)
                return (int)(timeSpan.TotalDays / 365) + "y";
            if (timeSpan.TotalDays >= 1)
                return (int)timeSpan.TotalDays + "d";
            if (timeSpan.TotalHours >= 1)
                return (int)timeSpan.TotalHours + "h";
            return (int)timeSpan.TotalMinutes + "min";
        }
    }
}
