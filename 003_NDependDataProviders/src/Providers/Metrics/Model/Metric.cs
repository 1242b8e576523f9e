/*
 * XmlSerializer writes this as a Metric element whose Name and Value are XML attributes, for
 * example a Metric element with Name set to x and Value set to 2.5.
 */
using System.Xml.Serialization;

namespace NDepend.DataProviders.Providers.Metrics.Model
{
    [XmlRoot("Metric")]
    public class Metric
    {
        string m_Name;
        double m_Value;

        [XmlAttribute(DataType = "string", AttributeName = "Name")]
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }


        /// <summary>
        /// DataType double maps Value to xs:double text in the XML.
        /// </summary>
        [XmlAttribute(DataType = "double", AttributeName = "Value")]
        public double Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                m_Value = value;
            }
        }


    }
}
