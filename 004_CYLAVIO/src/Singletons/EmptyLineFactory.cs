using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EmptyLineFactory
    {
        internal static Line Create() => new Line();
        internal static Line CreateLine() => new Line();
    }
}
