using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class PointSectionLinesReader
    {
        internal static List<XSECLINE> Invoke(XSEC_From_Points_VM viewModel) => viewModel.Lines;
    }
}
