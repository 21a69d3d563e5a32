using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class ContourSectionLinesReader
    {
        internal static List<XSECLINE> Invoke(XSEC_Cont_VM viewModel) => viewModel.XSEC_LINES;
    }
}
