using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotEngineDocumentFinisher
    {
        internal static void EndDocument(PlotEngine engine, object parameters) => engine.EndDocument(parameters);
    }
}
