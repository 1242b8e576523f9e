// Stands in for the UML design checker that the engine ships: compares the classes of a UML model
// with the types of the analysed application projects and reports each difference.
using System;
using System.Collections.Generic;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;

namespace UMLChecker
{
    public class DesignReport
    {
        public readonly List<string> MissingTypes = new List<string>();
        /// <summary>(type, member) pairs.</summary>
        public readonly List<Tuple<string, string>> MissingMethodsInCode = new List<Tuple<string, string>>();
        public readonly List<Tuple<string, string>> MissingFieldsInCode = new List<Tuple<string, string>>();
        public readonly List<Tuple<string, string>> MissingMethodsInUML = new List<Tuple<string, string>>();
        public readonly List<Tuple<string, string>> MissingFieldsInUML = new List<Tuple<string, string>>();
        /// <summary>(type, base type) pairs.</summary>
        public readonly List<Tuple<string, string>> MissingInheritences = new List<Tuple<string, string>>();
        /// <summary>(user, used) pairs.</summary>
        public readonly List<Tuple<string, string>> AddedDependenciesInCode = new List<Tuple<string, string>>();
        public readonly List<Tuple<string, string>> MissingDependenciesInCode = new List<Tuple<string, string>>();
        /// <summary>(type in UML, type of the same name in another package of the code) pairs.</summary>
        public readonly List<Tuple<string, string>> MovedTypes = new List<Tuple<string, string>>();
    }

    public class DesignChecker
    {
        public DesignReport CheckModel(UmlModel model, IEnumerable<NodeProjectForAnalysis> projects)
        {
            var report = new DesignReport();
            var codeTypes = new Dictionary<string, NodeType>();
            foreach (NodeProjectForAnalysis project in projects)
                if (!project.IsFrameworkProject)
                    foreach (NodeType type in project.ListOfChildrenType)
                        codeTypes[type.FullName] = type;
            var umlNames = new HashSet<string>();
            foreach (UmlClass umlClass in model.Classes)
                umlNames.Add(umlClass.FullName);

            foreach (UmlClass umlClass in model.Classes)
            {
                if (!codeTypes.TryGetValue(umlClass.FullName, out NodeType type))
                {
                    NodeType moved = FindBySimpleName(codeTypes.Values, umlClass.FullName);
                    if (moved != null)
                        report.MovedTypes.Add(Tuple.Create(umlClass.FullName, moved.FullName));
                    else
                        report.MissingTypes.Add(umlClass.FullName);
                    continue;
                }
                var methods = new HashSet<string>();
                var fields = new HashSet<string>();
                foreach (NodeBase member in type.ListOfChildren)
                {
                    if (member.IsGeneratedByCompiler || (member is NodeMethod method && method.IsConstructor) || IsInheritedStandIn(type, member))
                        continue;
                    (member is NodeMethod ? methods : fields).Add(member.SimpleName);
                }
                Compare(umlClass.FullName, umlClass.Operations, methods, report.MissingMethodsInCode, report.MissingMethodsInUML);
                Compare(umlClass.FullName, umlClass.Attributes, fields, report.MissingFieldsInCode, report.MissingFieldsInUML);

                var bases = new HashSet<string>();
                for (NodeType baseClass = type.BaseClass; baseClass != null && bases.Add(baseClass.FullName); baseClass = baseClass.BaseClass)
                    foreach (NodeType anInterface in baseClass.ListOfInterfacesImplemented)
                        bases.Add(anInterface.FullName);
                foreach (NodeType anInterface in type.ListOfInterfacesImplemented)
                    bases.Add(anInterface.FullName);
                foreach (string generalization in umlClass.Generalizations)
                    if (!bases.Contains(generalization))
                        report.MissingInheritences.Add(Tuple.Create(umlClass.FullName, generalization));

                var used = new HashSet<string>();
                if (type.m_NodesThatIUse != null)
                    foreach (NodeBase node in type.m_NodesThatIUse)
                        if (node is NodeType usedType && umlNames.Contains(usedType.FullName) && !umlClass.Generalizations.Contains(usedType.FullName))
                            used.Add(usedType.FullName);
                Compare(umlClass.FullName, umlClass.Dependencies, used, report.MissingDependenciesInCode, report.AddedDependenciesInCode);
            }
            return report;
        }

        /// <summary>Reports the names of the model missing in the code, and those of the code missing in the model.</summary>
        private static void Compare(string owner, List<string> inModel, HashSet<string> inCode, List<Tuple<string, string>> missingInCode, List<Tuple<string, string>> missingInModel)
        {
            foreach (string name in inModel)
                if (!inCode.Contains(name))
                    missingInCode.Add(Tuple.Create(owner, name));
            foreach (string name in inCode)
                if (!inModel.Contains(name))
                    missingInModel.Add(Tuple.Create(owner, name));
        }

        /// <summary>
        /// The analysis gives a type a member without code or field type for each inherited one
        /// that the code reaches through the type (the unused ones are dropped after this check):
        /// such a member is not the type's own.
        /// </summary>
        private static bool IsInheritedStandIn(NodeType type, NodeBase member)
        {
            if (member is NodeField field)
                return field.IsOfType == null;
            if (((NodeMethod)member).NbILInst > 0)
                return false;
            for (NodeType baseClass = type.BaseClass; baseClass != null; baseClass = baseClass.BaseClass)
                foreach (NodeBase inherited in baseClass.ListOfChildren)
                    if (inherited.m_Name == member.m_Name)
                        return true;
            return false;
        }

        private static NodeType FindBySimpleName(IEnumerable<NodeType> types, string fullName)
        {
            string simpleName = fullName.Substring(fullName.LastIndexOf('.') + 1);
            foreach (NodeType type in types)
                if (type.FullName.Substring(type.FullName.LastIndexOf('.') + 1) == simpleName)
                    return type;
            return null;
        }
    }
}
