using Teigha.DatabaseServices;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class AlignmentObjectIdGetter
    {
        internal static ObjectId GetObjectId(Alignment alignment) => alignment.oid;
        internal static ObjectId GetPolylineId(Alignment alignment) => alignment.oid;
    }
}
