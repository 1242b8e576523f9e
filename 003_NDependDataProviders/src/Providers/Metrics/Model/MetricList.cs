/*
 * Serializes a named list of Metric objects with XmlSerializer: the root element is Project,
 * Listname becomes its Name attribute, and each Metric sits under a Metrics wrapper element.
 */
using System.Xml.Serialization;

namespace NDepend.DataProviders.Providers.Metrics.Model
{
    using NDepend.DataProviders.Providers.Metrics.Model;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Serialization;
    [XmlRoot("Project")]
    [XmlInclude(typeof(Metric))]

    public class MetricList
    {
        [XmlAttribute(DataType = "string", AttributeName = "Name")]
        public string Listname { get; set; }


        [XmlArray("Metrics")]
        [XmlArrayItem("Metric")]
        public List<Metric> Metrics = new List<Metric>();

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances when
        /// reading.
        /// </summary>
        public MetricList()
        {
        }
        public MetricList(string name)
        {
            Listname = name;
        }
        public void AddMetric(Metric metric)
        {
            this.Metrics.Add(metric);
        }
    }





}
