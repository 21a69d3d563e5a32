using CYLAVIO.Models.Carto;
using CYLAVIO.Views.Export_Views;

namespace Singletons
{
    internal static class ExportSelectedBlockReader
    {
        // The block the export window has chosen.
        internal static BlockInfo GetSource(ExportBlocks_VM request) => request.SelectedBlock;
    }
}
