/*
 * Pairs a metric name with a single float value through plain read/write properties.
 */
namespace NDepend.DataProviders.Providers.Trend.Model
{
    public class MetricValue
    {
        private string m_name;
        private float m_value;

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public float Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
    }
}
