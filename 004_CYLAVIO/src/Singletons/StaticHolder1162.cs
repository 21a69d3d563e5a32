using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class StaticHolder1162
    {
        internal static double Invoke(XSection section) => section.Offset;
    }
}
