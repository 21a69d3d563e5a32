using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriFaceIndicesSetter
    {
        // the face's "ID n1 n2 n3" text
        internal static void Assign(TriFace face, string indices) => face.setIndices(indices);
    }
}
