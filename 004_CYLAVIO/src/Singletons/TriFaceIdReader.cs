using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TriFaceIdReader
    {
        internal static ObjectId GetObjectId(TriFace face) => face.FaceId;
    }
}
