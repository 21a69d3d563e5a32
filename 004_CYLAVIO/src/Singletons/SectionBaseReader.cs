using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionBaseReader
    {
        internal static double Get(XSection section) => section.cpDist;
        internal static double GetStartOffset(XSection section) => section.cpDist;
        internal static double Read(XSection section) => section.cpDist;
    }
}
