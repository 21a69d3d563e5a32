// Stand-in for the CAD host's API: namespaces of the host that the project's files name in using
// directives (or in aliases nothing reads) and call nothing from. An internal class makes each one
// exist for those directives; the public types here are named only by such aliases, so they have
// no members.
namespace LanlaZa.Colors { internal static class NamespaceMarker { } }
namespace LanlaZa.ComponentModel { internal static class NamespaceMarker { } }
namespace LanlaZa.Customization { internal static class NamespaceMarker { } }
namespace LanlaZa.Database { internal static class NamespaceMarker { } }
namespace LanlaZa.DatabaseServices { internal static class NamespaceMarker { } }
namespace LanlaZa.Geometry { internal static class NamespaceMarker { } }
namespace LanlaZa.Globalization { internal static class NamespaceMarker { } }
namespace LanlaZa.Graphics { internal static class NamespaceMarker { } }
namespace LanlaZa.GraphicsInterface { internal static class NamespaceMarker { } }
namespace LanlaZa.Interop { internal static class NamespaceMarker { } }
namespace LanlaZa.Interop.Geometry { internal static class NamespaceMarker { } }
namespace LanlaZa.Publishing { internal static class NamespaceMarker { } }
namespace LanlaZa.SmartPointer.Helper { internal static class NamespaceMarker { } }
namespace LanlaZa.Symbol { internal static class NamespaceMarker { } }
namespace LanlaZa.Text.RegularExpressions { internal static class NamespaceMarker { } }
namespace LanlaZa.UI { internal static class NamespaceMarker { } }
namespace LanlaZa.Windows.Forms { internal static class NamespaceMarker { } }

namespace LanlaZa.Runtime
{
    public class IcadApplication { }
}

namespace LanlaZa.Interface
{
    public interface IEntity { }
    public interface IEntityCollection { }
    public interface IExtEntityCollection { }
    public interface IExtensionDictionary { }
    public interface IObjectId { }
    public interface IPolyline2d { }
}
