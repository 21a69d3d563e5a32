using CYLAVIO.Models.Carto;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LineEntryLinetypeIdGetter
    {
        internal static ObjectId GetLinetypeId(lineEntry entry) => entry.linetypeId;
    }
}
