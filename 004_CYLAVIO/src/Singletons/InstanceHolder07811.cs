using Teigha.DatabaseServices;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder07811
    {
        internal static ObjectId GetObjectId(XSECLINE line) => line.oid;
    }
}
