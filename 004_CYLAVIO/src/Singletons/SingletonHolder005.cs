using CYLAVIO.Models.Carto;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder005
    {
        internal static ObjectId GetLinetypeId(lineEntry entry) => entry.linetypeId;
    }
}
