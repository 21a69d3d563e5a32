using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StaticHolder0296
    {
        internal static Line SelectLine() => CYLAVIO.JIGS.LineJigger.Jig();
    }
}
