// Stands in for the analysis engine: namespaces that 003 imports unused; each needs a type to exist.
namespace NDepend.Analysis { public static class NamespaceAnchor { } }
namespace NDepend.Reports { public static class NamespaceAnchor { } }
namespace NDepend.Shared.Collections.ImmArray { public static class NamespaceAnchor { } }
