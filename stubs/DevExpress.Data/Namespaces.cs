// Stand-in namespaces of DevExpress.Data and DevExpress.Xpo that the callers import (using directives)
// without using a type of their own from them; each holds only a placeholder.
namespace DevExpress.Xpo.DB.Selects { internal static class NamespaceHolder { } }
namespace DevExpress.Xpo.DB.Helpers { internal static class NamespaceHolder { } }
namespace DevExpress.Data.Desktop { internal static class NamespaceHolder { } }
namespace DevExpress.Data.Internal { internal static class NamespaceHolder { } }
namespace DevExpress.Data { internal static class NamespaceHolder { } }

namespace DevExpress.Data.Filtering
{
    /// <summary>Named by a using alias only.</summary>
    public static class Operator { }
}
