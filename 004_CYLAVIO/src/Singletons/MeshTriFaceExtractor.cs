using System.Collections.Generic;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Topography;
using TriangleNet.Meshing;

namespace Singletons
{
    internal static class MeshTriFaceExtractor
    {
        internal static List<TriFace> GetFaces(IMesh mesh) => TriFace_Extensions.getTriListFromMesh(mesh);
        internal static List<TriFace> ToTriFaces(IMesh mesh) => TriFace_Extensions.getTriListFromMesh(mesh);
    }
}
