using CYLAVIO.Models;
using CYLAVIO.Views.Import_Views;

namespace Singletons
{
    internal static class ImportLocationViewFactory
    {
        internal static ImportLocation_View CreateImportLocationView(Projection projection, UnitLANNODEX unit) => new ImportLocation_View(projection, unit);
    }
}
