using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder13415
    {
        internal static Line GetLine() => CYLAVIO.JIGS.LineJigger.Jig();
    }
}
