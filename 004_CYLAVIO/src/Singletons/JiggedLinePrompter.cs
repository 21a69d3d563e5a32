using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class JiggedLinePrompter
    {
        internal static Line SelectLine() => CYLAVIO.JIGS.LineJigger.Jig();
    }
}
