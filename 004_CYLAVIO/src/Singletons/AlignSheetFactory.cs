using Teigha.DatabaseServices;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class AlignSheetFactory
    {
        internal static CartoAlignSheet CreateSheet(string sheetId, Polyline frame) => new CartoAlignSheet(sheetId, frame);
    }
}
