using CYLAVIO.Models.Carto;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder03217
    {
        internal static LineWeight GetLineWeight(lineEntry entry) => entry.LineWeight;
    }
}
