/*
 * Groups chart settings and metric values for a trend view. Both lists are created with the object
 * and exposed through getters only, so callers fill them in place rather than replacing them.
 */
using System.Collections.Generic;

namespace NDepend.DataProviders.Providers.Trend.Model
{
    public class Trends
    {

        public List<ChartSetting> ChartSettings
        {
            get { return m_chartSettings; }
        }

        public List<MetricValue> Metrics
        {
            get { return m_metrics; }
        }

        private List<ChartSetting> m_chartSettings = new List<ChartSetting>();
        private List<MetricValue> m_metrics = new List<MetricValue>();
    }
}
