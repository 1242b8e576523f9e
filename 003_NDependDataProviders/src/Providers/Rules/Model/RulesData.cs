/*
 * Holds what RulesProvider.GetRulesData returns: the rule results and query rows in RulesResults,
 * and a RuleDefinition for each rule name in RulesDefinitions.
 */
using NDepend.Issue;
using NDepend.DataProviders.CQlinq.Model;
using System.Collections.Generic;

namespace NDepend.DataProviders.Providers.Rules.Model
{
    public class RulesData
    {
        private Queries m_rulesResults;

        public Queries RulesResults
        {
            get
            {
                return m_rulesResults;
            }
            set
            {
                m_rulesResults = value;
            }
        }
        
        /// <summary>
        /// Created with the object and has no setter, so callers fill this same dictionary in
        /// place, keyed by rule name.
        /// </summary>
        private Dictionary<string,RuleDefinition> m_rulesDefinitions = new Dictionary<string, RuleDefinition> ();

        public Dictionary<string, RuleDefinition> RulesDefinitions  
        {
            get
            {
                return m_rulesDefinitions;
            }
        }
    }
}
