using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class JiggedLineGetter
    {
        internal static Line GetJigLine(CYLAVIO.JIGS.LineJigger jig) => (Line)jig.GetEntity();
    }
}
