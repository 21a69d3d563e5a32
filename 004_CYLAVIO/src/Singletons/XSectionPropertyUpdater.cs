using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class XSectionPropertyUpdater
    {
        internal static void Invoke(XSection section) => section.setProperties();
        internal static void Update(XSection section) => section.setProperties();
        internal static void c1a8c568b5b03345b26cc839fbae76844(XSection section) => section.setProperties();
    }
}
