using CYLAVIO.Extensions;
using CYLAVIO.Models;
using LanlaZa.ApplicationServices;

namespace Singletons
{
    internal static class DocumentCrsDataReader
    {
        internal static (Projection, UnitLANNODEX, string) GetGeoreference(Document document) => document.getCurrentCRSFullData();
        internal static (Projection, UnitLANNODEX, string) GetScenarioProjection(Document document) => document.getCurrentCRSFullData();
    }
}
