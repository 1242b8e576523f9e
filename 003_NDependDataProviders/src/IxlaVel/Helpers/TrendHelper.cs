namespace IxlaVel.Helpers
{
    static class TrendHelper
    {
        /// <summary>
        /// A trend metric query names its metric in a "// &lt;TrendMetric&gt;...&lt;/TrendMetric&gt;"
        /// header line, as every query does its name with "// &lt;Name&gt;".
        /// </summary>
        internal static bool IsTrendMetric(this string queryString)
        {
            return queryString.Contains("<TrendMetric>", StringComparison.Ordinal);
        }
    }
}
