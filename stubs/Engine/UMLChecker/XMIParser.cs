// Stands in for the UML design checker that the engine ships: reads the classes and interfaces of
// XMI 2 files (packagedElement of xmi:type uml:Class or uml:Interface, nested in uml:Package
// elements), with their ownedAttribute and ownedOperation names, generalization/@general and
// interfaceRealization/@contract, and uml:Dependency or uml:Usage elements (@client -> @supplier).
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace UMLChecker
{
    public class UmlClass
    {
        /// <summary>The dotted package path and the class name.</summary>
        public string FullName;
        public readonly List<string> Attributes = new List<string>();
        public readonly List<string> Operations = new List<string>();
        /// <summary>Full names of the base classes and realized interfaces.</summary>
        public readonly List<string> Generalizations = new List<string>();
        /// <summary>Full names of the classes this one depends on.</summary>
        public readonly List<string> Dependencies = new List<string>();
    }

    public class UmlModel
    {
        public readonly List<UmlClass> Classes = new List<UmlClass>();
    }
}

namespace UMLChecker.Parser
{
    public class XMIParser
    {
        private const string XmiNamespacePrefix = "http://www.omg.org/spec/XMI/";

        public UmlModel Model { get; } = new UmlModel();

        /// <summary>Adds the classes of one file to Model; references are resolved within the file.</summary>
        public void ParseXMIFile(string path)
        {
            var document = new XmlDocument { XmlResolver = null };
            document.Load(path);
            var classesById = new Dictionary<string, UmlClass>();
            var links = new List<(UmlClass from, string toId, bool generalization)>();
            var dependencies = new List<(string client, string supplier)>();

            foreach (XmlElement element in document.GetElementsByTagName("*"))
            {
                string type = XmiAttribute(element, "type");
                if (type == "uml:Class" || type == "uml:Interface")
                {
                    var umlClass = new UmlClass { FullName = PackageOf(element) + element.GetAttribute("name") };
                    classesById[XmiAttribute(element, "id")] = umlClass;
                    Model.Classes.Add(umlClass);
                    foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
                    {
                        if (child.LocalName == "ownedAttribute" && child.GetAttribute("association") == "")
                            umlClass.Attributes.Add(child.GetAttribute("name"));
                        else if (child.LocalName == "ownedOperation")
                            umlClass.Operations.Add(child.GetAttribute("name"));
                        else if (child.LocalName == "generalization")
                            links.Add((umlClass, child.GetAttribute("general"), true));
                        else if (child.LocalName == "interfaceRealization")
                            links.Add((umlClass, child.GetAttribute("contract"), true));
                    }
                }
                else if (type == "uml:Dependency" || type == "uml:Usage")
                    dependencies.Add((element.GetAttribute("client"), element.GetAttribute("supplier")));
            }
            foreach (var link in links)
                if (classesById.TryGetValue(link.toId, out UmlClass target))
                    link.from.Generalizations.Add(target.FullName);
            foreach (var dependency in dependencies)
                if (classesById.TryGetValue(dependency.client, out UmlClass client) && classesById.TryGetValue(dependency.supplier, out UmlClass supplier))
                    client.Dependencies.Add(supplier.FullName);
        }

        private static string XmiAttribute(XmlElement element, string name)
        {
            foreach (XmlAttribute attribute in element.Attributes)
                if (attribute.LocalName == name && attribute.NamespaceURI.StartsWith(XmiNamespacePrefix))
                    return attribute.Value;
            return "";
        }

        /// <summary>"a.b." for a class inside the packages a and b.</summary>
        private static string PackageOf(XmlElement element)
        {
            string package = "";
            for (XmlNode node = element.ParentNode; node is XmlElement parent; node = parent.ParentNode)
                if (XmiAttribute(parent, "type") == "uml:Package")
                    package = parent.GetAttribute("name") + "." + package;
            return package;
        }
    }
}
