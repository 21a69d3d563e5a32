using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class FaceExtentsReader
    {
        internal static Extents3d GetExtents(TriFace face) => face.Extents3D;
    }
}
