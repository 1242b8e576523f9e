/*
 * Builds a tree of metric nodes: each CodeMetrics carries an ElementInfo for itself and a
 * dictionary of child nodes keyed by string, along with four string lists for project, namespace,
 * type and method names. The class only stores references, so filling and walking the tree is up
 * to the caller.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace NDepend.DataProviders.Providers.Metrics.Model
{
    public class CodeMetrics
    {
        /// <summary>
        /// Has no initializer, so Metrics stays null on a new node until assigned, unlike the
        /// collections below.
        /// </summary>
        ElementInfo metrics;
        /// <summary>
        /// Dictionary keys are unique: Add with an existing key throws, while the indexer replaces
        /// the earlier child node.
        /// </summary>
        Dictionary<string, CodeMetrics> childsMetrics = new Dictionary<string, CodeMetrics>();
        List<String> projects = new List<String>();
        List<String> namespaces = new List<String>();
        List<String> types = new List<String>();
        List<String> methods = new List<String>();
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
        public Dictionary<string, CodeMetrics> ChildsMetrics
        {
            get
            {
                return childsMetrics;
            }
            set
            {
                childsMetrics = value;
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
        public List<String> Namespaces
        {
            get
            {
                return namespaces;
            }
            set
            {
                namespaces = value;
            }
        }
        public List<String> Types
        {
            get
            {
                return types;
            }
            set
            {
                types = value;
            }
        }
        public List<String> Methods
        {
            get
            {
                return methods;
            }
            set
            {
                methods = value;
            }
        }


        
    }
}
