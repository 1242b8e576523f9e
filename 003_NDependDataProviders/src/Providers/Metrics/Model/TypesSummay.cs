/*
 * Holds counts of types, assemblies, namespaces, methods, fields, source files and third-party
 * elements, each beside an Old count of the same name. All are int properties that only read or
 * write their field, so no count is compared with or derived from another.
 */
namespace NDepend.DataProviders.Providers.Metrics.Model
{
    public class TypesSummay
    {
        int m_NbTypes;
        int m_NbAssemblies;
        int m_NbNamespaces;
        int m_NbMethods;
        int m_NbFields;
        int m_NbSourceFiles;
        /// <summary>
        /// The third-party pair is declared together on one line, its Old field spelled with a
        /// lowercase o unlike the other Old fields.
        /// </summary>
        int m_NbThirdPartyElements, m_oldNbThirdPartyElements;
        /// <summary>
        /// All Old fields start at 0, so on a fresh instance a difference such as NbTypes minus
        /// OldNbTypes equals NbTypes; with NbTypes 120 and OldNbTypes unset it yields 120.
        /// </summary>
        int m_OldNbTypes, m_OldNbAssemblies, m_OldNbNamespaces, m_OldNbMethods, m_OldNbFields, m_OldNbSourceFiles;

        /// <summary>
        /// Setters accept any int, including negatives; the largest storable count is 2147483647.
        /// </summary>
        public int NbTypes
        {
            get
            {
                return m_NbTypes;
            }
            set
            {
                m_NbTypes = value;
            }
        }
        public int NbAssemblies
        {
            get
            {
                return m_NbAssemblies;
            }
            set
            {
                m_NbAssemblies = value;
            }
        }
        public int NbNamespaces
        {
            get
            {
                return m_NbNamespaces;
            }
            set
            {
                m_NbNamespaces = value;
            }
        }

        public int NbMethods
        {
            get
            {
                return m_NbMethods;
            }
            set
            {
                m_NbMethods = value;
            }
        }
        public int NbFields
        {
            get
            {
                return m_NbFields;
            }
            set
            {
                m_NbFields = value;
            }
        }
        public int NbSourceFiles
        {
            get
            {
                return m_NbSourceFiles;
            }
            set
            {
                m_NbSourceFiles = value;
            }
        }
        /// <summary>
        /// NbThirdPartyElements is set on its own, and nothing here adds it to the other counts.
        /// </summary>
        public int NbThirdPartyElements
        {
            get
            {
                return m_NbThirdPartyElements;
            }
            set
            {
                m_NbThirdPartyElements = value;
            }
        }
        /// <summary>
        /// The Old properties mirror the current ones in the same order, from OldNbTypes down to
        /// OldNbThirdPartyElements.
        /// </summary>
        public int OldNbTypes
        {
            get
            {
                return m_OldNbTypes;
            }
            set
            {
                m_OldNbTypes = value;
            }
        }
        public int OldNbAssemblies
        {
            get
            {
                return m_OldNbAssemblies;
            }
            set
            {
                m_OldNbAssemblies = value;
            }
        }
        public int OldNbNamespaces
        {
            get
            {
                return m_OldNbNamespaces;
            }
            set
            {
                m_OldNbNamespaces = value;
            }
        }

        public int OldNbMethods
        {
            get
            {
                return m_OldNbMethods;
            }
            set
            {
                m_OldNbMethods = value;
            }
        }
        public int OldNbFields
        {
            get
            {
                return m_OldNbFields;
            }
            set
            {
                m_OldNbFields = value;
            }
        }
        
        /// <summary>
        /// OldNbSourceFiles and OldNbThirdPartyElements read 0 until set, like every other count
        /// here.
        /// </summary>
        public int OldNbSourceFiles
        {
            get
            {
                return m_OldNbSourceFiles;
            }
            set
            {
                m_OldNbSourceFiles = value;
            }
        }
        public int OldNbThirdPartyElements
        {
            get
            {
                return m_oldNbThirdPartyElements;
            }
            set
            {
                m_oldNbThirdPartyElements = value;
            }
        }
    }
}
