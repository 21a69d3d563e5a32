using LanlaZa.PlottingServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotEngineDocumentStarter
    {
        internal static void BeginDocument(PlotEngine engine, PlotInfo info, string documentName, object parameters, int copies, bool plotToFile, string fileName) => engine.BeginDocument(info, documentName, parameters, copies, plotToFile, fileName);
    }
}
