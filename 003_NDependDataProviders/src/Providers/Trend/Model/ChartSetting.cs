namespace NDepend.DataProviders.Providers.Trend.Model
{
    /// <summary>
    /// The settings of one trend chart; the program fills none yet.
    /// </summary>
    public class ChartSetting
    {
    }
}
