using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder01312
    {
        internal static ObjectId GetObjectId(TriFace face) => face.FaceId;
    }
}
