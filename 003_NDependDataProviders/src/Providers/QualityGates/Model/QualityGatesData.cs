/*
 * Holds what the quality gates view needs: the gate results as a Queries object, and an HTML rule
 * definition for each gate, keyed by gate query name. The results property is settable, while the
 * dictionary is created once here and filled in place by callers.
 */
using NDepend.DataProviders.CQlinq;
using NDepend.DataProviders.CQlinq.Model;
using System;
using System.Collections.Generic;
using NDepend.Project;
using NDepend.Issue;
using IxlaVel.Helpers;

namespace NDepend.DataProviders.Providers.QualityGates.Model
{
    public class QualityGatesData
    {
        private Queries m_qualityGatesReults;
        private Dictionary<String, RuleDefinition> m_qualityGatesQueriesDefinitions = new Dictionary<String, RuleDefinition>();

        public Queries QualityGatesResults
        {
            get
            {
                return m_qualityGatesReults;
            }
            set
            {
                m_qualityGatesReults = value;
            }
        }

        public Dictionary<String, RuleDefinition> QualityGatesQueriesDefinitions
        {
            get { return m_qualityGatesQueriesDefinitions; }
        }
    }
}
