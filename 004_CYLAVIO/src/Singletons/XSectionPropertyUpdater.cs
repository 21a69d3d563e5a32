using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class XSectionPropertyUpdater
    {
        internal static void Invoke(XSection section) => section.setProperties();
        internal static void Update(XSection section) => section.setProperties();
    }
}
