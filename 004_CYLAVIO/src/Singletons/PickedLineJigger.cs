using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PickedLineJigger
    {
        internal static Line GetLine() => CYLAVIO.JIGS.LineJigger.Jig();
    }
}
