using CYLAVIO.BRIVOBEX;

namespace Singletons
{
    internal static class Tundra
    {
        // Licensed only when there is a key and the licence classes found its licence information valid.
        internal static bool Check(SCLKEY key) => key != null && key.getValidLicenseInfo();
    }
}
