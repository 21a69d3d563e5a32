using Teigha.DatabaseServices;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionLineIdReader
    {
        internal static ObjectId GetObjectId(XSECLINE line) => line.oid;
    }
}
