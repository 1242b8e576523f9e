namespace IxlaVel.Helpers
{
    /// <summary>
    /// Works on debt rating letters, A (best) to E.
    /// </summary>
    static class RatingHelper
    {
        /// <summary>
        /// The next better letter: "C" gives "B". "A" and any other text come back unchanged.
        /// </summary>
        internal static string GetBetterRating(string rating)
        {
            if (rating != null && rating.Length == 1 && rating[0] > 'A' && rating[0] <= 'E')
            {
                return ((char)(rating[0] - 1)).ToString();
            }
            return rating;
        }

        /// <summary>
        /// A CSS colour for the rating, from green (A) to red (E); grey for anything else.
        /// </summary>
        internal static string GetColorRating(string rating)
        {
            switch (rating)
            {
                case "A": return "#3c9d3c";
                case "B": return "#8cc63f";
                case "C": return "#f2c500";
                case "D": return "#f08a24";
                case "E": return "#d9381e";
                default: return "#999999";
            }
        }
    }
}
