using CYLAVIO.Helpers;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TinTriangleIdLookup
    {
        internal static ObjectIdCollection GetFaceIds(string tinGuid) => TinMetadataHelper.getTriangleIdsByGUIDNoLock(tinGuid);
    }
}
