using CYLAVIO.Models;
using CYLAVIO.Models.Bing;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.KML;
using CYLAVIO.ViewModels.Bing_VMs;
using CYLAVIO.Views.Import_Views;
using LanlaZa.ApplicationServices;

namespace Singletons
{
    internal static class DocumentProjectionReader
    {
        internal static (Projection, UnitLANNODEX) GetProjection(Document document) => CYLAVIO.Models.MapUtils.GetProjectionWithUnit(document);
        internal static (Projection, UnitLANNODEX) GetProjectionAndUnits(Document document) => CYLAVIO.Models.MapUtils.GetProjectionWithUnit(document);
        internal static (Projection, UnitLANNODEX) GetProjectionSettings(Document document) => CYLAVIO.Models.MapUtils.GetProjectionWithUnit(document);
    }
}
