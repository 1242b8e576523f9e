/*
 * Translates code-query words between their original form and this platform's form, and supplies
 * the option lists offered for searches. A static constructor fills three read-only tables once
 * per process: a forward map, a reverse map made by inverting the forward one, and a set of
 * original words with no counterpart here. Forward conversion checks the unsupported set first and
 * returns null for those words, then tries the forward map, and otherwise passes the word through
 * unchanged. The list overload converts each word this way and drops the nulls, while reverse
 * conversion consults only the reverse map.
 */
using System;
using System.Collections.Generic;
using NDepend.Base;
using NDepend.Platform;

namespace JavaDepend.Platform.Java
{
    internal class CQLWordsConversion : ICodeQueryWordsConversion
    {
        /// <summary>
        /// Keyed by original word; both forward conversions read it, and it is inverted to build
        /// the reverse table.
        /// </summary>
        static readonly IDictionary<string, string> s_DicoOriginalToPlatformSpecific;
        /// <summary>
        /// Built only from the forward table, so every forward value must be distinct: a repeated
        /// value would make Add throw during type initialization and leave the class unusable.
        /// </summary>
        static readonly IDictionary<string, string> s_DicoPlatformSpecificToOriginal;
        /// <summary>
        /// Used as a set: only the keys matter, and every value is null.
        /// </summary>
        static readonly IDictionary<string, object> s_DicoOriginalNotSupported;

        static CQLWordsConversion()
        {
            s_DicoOriginalToPlatformSpecific = new Dictionary<string, string>();
            s_DicoOriginalToPlatformSpecific.Add("IsAnnotationClass", "IsAnnotationClass");
            s_DicoOriginalToPlatformSpecific.Add("ProjectLevel", "JarLevel");
            s_DicoOriginalToPlatformSpecific.Add("PackageLevel", "PackageLevel");
            s_DicoOriginalToPlatformSpecific.Add("PackageCa", "PackageCa");
            s_DicoOriginalToPlatformSpecific.Add("PackageCe", "PackageCe");
            s_DicoOriginalToPlatformSpecific.Add("AsmCe", "JarCe");
            s_DicoOriginalToPlatformSpecific.Add("AsmCa", "JarCa");
            s_DicoOriginalToPlatformSpecific.Add("IsInFrameworkProject", "IsInTierJar");
            s_DicoOriginalToPlatformSpecific.Add("IsFrameworkProject", "IsTierJar");
            s_DicoOriginalToPlatformSpecific.Add("ContainsPackageDependencyCycle", "ContainsPackageDependencyCycle");
            s_DicoOriginalToPlatformSpecific.Add("IsSealed", "IsFinal");
            s_DicoOriginalToPlatformSpecific.Add("IsObsolete", "IsDeprecated");
            s_DicoOriginalToPlatformSpecific.Add("BecameObsolete", "BecameDeprecated");

            s_DicoOriginalToPlatformSpecific.Add("NbPackages", "NbPackages");

            // From here the forward map renames to a different attribute rather than respelling
            // the same one, so a query testing IsVirtual is rewritten to test IsNative, and back.
            s_DicoOriginalToPlatformSpecific.Add("IsStructure", "IsAnonymous");
            s_DicoOriginalToPlatformSpecific.Add("IsVirtual", "IsNative");
            s_DicoOriginalToPlatformSpecific.Add("IsOperator", "IsSynchronized");

            // The capacity equals the forward count because inversion adds exactly one entry per
            // forward pair; for example, IsSealed to IsFinal yields IsFinal to IsSealed.
            s_DicoPlatformSpecificToOriginal = new Dictionary<string, string>(s_DicoOriginalToPlatformSpecific.Count);
            foreach (var pair in s_DicoOriginalToPlatformSpecific)
                s_DicoPlatformSpecificToOriginal.Add(pair.Value, pair.Key);

            s_DicoOriginalNotSupported = new Dictionary<string, object>();
            s_DicoOriginalNotSupported.Add("IsProtectedOrInternal", null);
            s_DicoOriginalNotSupported.Add("IsProtectedAndInternal", null);
            s_DicoOriginalNotSupported.Add("IsLiteral", null);
            s_DicoOriginalNotSupported.Add("IsIndexerGetter", null);
            s_DicoOriginalNotSupported.Add("IsIndexerSetter", null);
            s_DicoOriginalNotSupported.Add("IsEventAdder", null);
            s_DicoOriginalNotSupported.Add("IsEventRemover", null);
            s_DicoOriginalNotSupported.Add("IsEventDelegateObject", null);
            s_DicoOriginalNotSupported.Add("IsDelegate", null);
            s_DicoOriginalNotSupported.Add("CouldBeInternalProtected", null);
            s_DicoOriginalNotSupported.Add("IsExplicitInterfaceImpl", null);

            s_DicoOriginalNotSupported.Add("IsUsingBoxing", null);
            s_DicoOriginalNotSupported.Add("IsUsingUnboxing", null);
            s_DicoOriginalNotSupported.Add("IsUsingPinning", null);
            s_DicoOriginalNotSupported.Add("IsUsingPointers", null);
            s_DicoOriginalNotSupported.Add("IsPInvokeImpl", null);
            s_DicoOriginalNotSupported.Add("IsSpecialName", null);

            s_DicoOriginalNotSupported.Add("CouldBeInternal", null);
        }


        #region ICodeQueryWordsConversion Members

        public bool NeedToConvertToPlatformSpecificCQL
        {
            get { return true; }
        }

        public string AssemblyStringForIntellisense
        {
            get
            {
                return "\"jar\"";
            }
        }

        /// <summary>
        /// Order matters: the unsupported set is checked before the forward map, so a word listed
        /// in both would still yield null. Examples: IsSealed gives IsFinal, IsDelegate gives null,
        /// and a word in neither table comes back unchanged. Matching is case-sensitive, and a null
        /// word makes the dictionary lookup throw.
        /// </summary>
        public string FromOriginalToPlatformSpecific(string cqlWordOriginal)
        {
            string returnValue;
            if (s_DicoOriginalNotSupported.ContainsKey(cqlWordOriginal))
            {
                return null;
            }

            if (s_DicoOriginalToPlatformSpecific.TryGetValue(cqlWordOriginal, out returnValue))
                return returnValue;

            return cqlWordOriginal;
        }

        /// <summary>
        /// Keeps input order, omits words with no platform counterpart, and returns a new list, so
        /// the result can be shorter than the input; for example, IsSealed, IsDelegate, Foo becomes
        /// IsFinal, Foo.
        /// </summary>
        public List<string> FromOriginalToPlatformSpecific(List<string> listOfCQLWordOriginal)
        {
            List<string> returnValue = new List<string>();
            foreach (var word in listOfCQLWordOriginal)
            {
                var convertedWord = FromOriginalToPlatformSpecific(word);
                if (convertedWord != null) returnValue.Add(convertedWord);
            }
            return returnValue;
        } 

        /// <summary>
        /// The unsupported set is not consulted here, so unknown words pass through; for example,
        /// JarLevel gives ProjectLevel, and IsDelegate comes back as IsDelegate.
        /// </summary>
        public string FromPlatformSpecific2Original(string cqlWordPlatformSpecific)
        {
            string returnValue;
            if (s_DicoPlatformSpecificToOriginal.TryGetValue(cqlWordPlatformSpecific, out returnValue))
                return returnValue;

            return cqlWordPlatformSpecific;
        }

        /// <summary>
        /// Cases match including the surrounding double quotes, so an unquoted assembly is returned
        /// as it is.
        /// </summary>
        public string KindOfCodeElementSupportedForIntellisense(string strIn)
        {
            switch (strIn)
            {
                case "\"assembly\"":
                    return "\"jar\"";
                case "\"ANTMF\"":
                    return "\"JNTMF\"";
                case "\"ANTM\"":
                    return "\"JNTM\"";
                default:
                    return strIn;
            }
        }

        /// <summary>
        /// Each pair holds display text and the condition it selects, and a new list is built on
        /// every read. No internal-visibility option is offered, in line with CouldBeInternal being
        /// in the unsupported set.
        /// </summary>
        public IList<Pair<string, string>> SearchByVisibilityOptions
        {
            get
            {
                var opts = new List<Pair<string, string>>();
                opts.Add(new Pair<string, string>("are public", "IsPublic"));
                opts.Add(new Pair<string, string>("are protected", "IsProtected"));
                opts.Add(new Pair<string, string>("are private", "IsPrivate"));
                opts.Add(new Pair<string, string>("could be declared as protected", "CouldBeProtected"));
                opts.Add(new Pair<string, string>("could be declared as private", "CouldBePrivate"));

                return opts;
            }
        }

        /// <summary>
        /// The second member of a pair is a full condition that may combine words, as the third
        /// option does, rather than a single word.
        /// </summary>
        public IList<Pair<string, string>> SearchByFieldMutabilityOptions
        {
            get
            {
                var opts = new List<Pair<string, string>>();
                opts.Add(new Pair<string, string>("are immutable", "IsImmutable"));
                opts.Add(new Pair<string, string>("are mutable", "!IsImmutable"));
                
                opts.Add(new Pair<string, string>("are immutable could be marked as read-only", "IsImmutable AND !IsReadOnly"));
                
                return opts;
            }
        }

        /// <summary>
        /// The same first two options as the field list, without the read-only combination.
        /// </summary>
        public IList<Pair<string, string>> SearchByTypeMutabilityOptions
        {
            get
            {
                var opts = new List<Pair<string, string>>();
                opts.Add(new Pair<string, string>("are immutable", "IsImmutable"));
                opts.Add(new Pair<string, string>("are mutable", "!IsImmutable"));
                
                return opts;
            }
        }


        #endregion
    }
}
