/*
 * Smaller counterpart of CodeMetrics with one ElementInfo and a list of project names but no child
 * nodes; Metrics starts null while Projects starts as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NDepend.DataProviders.Providers.Metrics.Model
{
    public class CodeSummary
    {
        ElementInfo metrics;
        List<String> projects = new List<String>();
        public ElementInfo Metrics
        {
            get
            {
                return metrics;
            }
            set
            {
                metrics = value;
            }
        }
        public List<String> Projects
        {
            get
            {
                return projects;
            }
            set
            {
                projects  = value;
            }
        }



    }
}
