using CYLAVIO.Models;
using CYLAVIO.Views.Import_Views;

namespace Singletons
{
    internal static class InstanceHolder09814
    {
        internal static ImportLocation_View CreateImportLocationView(Projection projection, UnitLANNODEX unit) => new ImportLocation_View(projection, unit);
    }
}
