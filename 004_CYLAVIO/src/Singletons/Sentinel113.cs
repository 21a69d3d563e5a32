using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel113
    {
        internal static Line Create() => new Line();
        internal static Line CreateLine() => new Line();
    }
}
