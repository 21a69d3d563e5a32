using System.Collections.Generic;
using CYLAVIO.Models;
using CYLAVIO.ViewModels.Import_VMs;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LineRenderer
    {
        internal static Extents3d CreateCSV(List<topoPoint> points, ImportCSV_VM viewModel, string layerName) => CYLAVIO.Drawing.drawTopoPoints(points, viewModel, layerName);
    }
}
