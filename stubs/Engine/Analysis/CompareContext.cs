// Stands in for the analysis engine: the comparison of a newer code base with an older one.
// Changed: a matched method whose instructions' hash differs, or a matched project, namespace or
// type one of whose children was added, removed or changed; a field does not change.
using System.Collections.Generic;
using System.Linq;
using NDepend.CodeModel;
using NDepend.Core.CodeModelImpl;
using NDepend.Platform;

namespace NDepend.Core.Analysis
{
    /// <summary>
    /// An element of the newer code base is matched with the older element of the same kind and
    /// full name, else with an unmatched older element of its kind that the platform tells
    /// potentially equivalent (such as "lambda$add$0" for "lambda$add$1").
    /// </summary>
    public sealed class CompareContext : ICompareContext
    {
        private readonly Dictionary<ICodeElement, ICodeElement> m_OlderVersions = new Dictionary<ICodeElement, ICodeElement>();
        private readonly Dictionary<ICodeElement, ICodeElement> m_NewerVersions = new Dictionary<ICodeElement, ICodeElement>();
        private readonly HashSet<ICodeElement> m_NewerElements;
        private readonly Dictionary<ICodeElement, bool> m_Changed = new Dictionary<ICodeElement, bool>();

        public CompareContext(ICodeBase newerCodeBase, ICodeBase olderCodeBase, IPlatformCodeModelHelpers platformCodeModelHelpers)
        {
            NewerCodeBase = newerCodeBase;
            m_NewerElements = new HashSet<ICodeElement>(ElementsOf(newerCodeBase));
            var olderElements = ElementsOf(olderCodeBase).ToList();
            var olderByName = olderElements.ToLookup(element => Kind(element) + element.FullName);
            var unmatched = new List<ICodeElement>();
            foreach (var element in m_NewerElements)
            {
                var older = olderByName[Kind(element) + element.FullName].FirstOrDefault(candidate => !m_NewerVersions.ContainsKey(candidate));
                if (older == null)
                    unmatched.Add(element);
                else
                    Match(element, older);
            }
            var olderUnmatched = olderElements.Where(element => !m_NewerVersions.ContainsKey(element)).ToList();
            foreach (var element in unmatched)
            {
                var older = olderUnmatched.FirstOrDefault(candidate => Kind(candidate) == Kind(element) && platformCodeModelHelpers.ArePotentiallyEquivalentCodeElements(element, candidate));
                if (older != null)
                {
                    Match(element, older);
                    olderUnmatched.Remove(older);
                }
            }
            m_NewerElements.Add(newerCodeBase);
            Match(newerCodeBase, olderCodeBase);
        }

        public ICodeBase NewerCodeBase { get; }

        /// <summary>The matched element of the older code base; null for an added element.</summary>
        public ICodeElement OlderVersion(ICodeElement codeElement)
        {
            m_OlderVersions.TryGetValue(codeElement, out var older);
            return older;
        }

        public bool WasAdded(ICodeElement codeElement)
        {
            return m_NewerElements.Contains(codeElement) && !m_OlderVersions.ContainsKey(codeElement);
        }

        public bool WasRemoved(ICodeElement codeElement)
        {
            return !m_NewerElements.Contains(codeElement) && !m_NewerVersions.ContainsKey(codeElement);
        }

        /// <summary>Either version of a matched element may be asked.</summary>
        public bool WasChanged(ICodeElement codeElement)
        {
            ICodeElement newer = m_NewerVersions.TryGetValue(codeElement, out var matched) ? matched : codeElement;
            ICodeElement older = OlderVersion(newer);
            if (older == null)
                return false;
            if (!m_Changed.TryGetValue(newer, out bool changed))
            {
                changed = newer is NodeMethod method ? method.ILHash != ((NodeMethod)older).ILHash
                    : ChildrenOf(newer).Any(child => WasAdded(child) || WasChanged(child)) || ChildrenOf(older).Any(WasRemoved);
                m_Changed[newer] = changed;
            }
            return changed;
        }

        private void Match(ICodeElement newer, ICodeElement older)
        {
            m_OlderVersions[newer] = older;
            m_NewerVersions[older] = newer;
        }

        private static IEnumerable<ICodeElement> ElementsOf(ICodeBase codeBase)
        {
            return codeBase.Application.CodeElements.Concat(codeBase.ThirdParty.CodeElements);
        }

        private static string Kind(ICodeElement element)
        {
            return element.IsProject ? "P:" : element.IsNamespace ? "N:" : element.IsType ? "T:" : ((IMember)element).IsMethod ? "M:" : "F:";
        }

        private static IEnumerable<ICodeElement> ChildrenOf(ICodeElement element)
        {
            return element is ICppProject project ? project.ChildNamespaces : element is INamespace @namespace ? @namespace.ChildTypes
                : element is IType type ? type.DirectChildren : Enumerable.Empty<ICodeElement>();
        }
    }
}
