using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SharedHolder0702
    {
        internal static Line GetJigLine(CYLAVIO.JIGS.LineJig123 jig) => jig.Line;
    }
}
