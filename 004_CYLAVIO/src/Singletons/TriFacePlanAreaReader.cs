using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriFacePlanAreaReader
    {
        internal static double Invoke(TriFace face) => face.Area2D;
    }
}
