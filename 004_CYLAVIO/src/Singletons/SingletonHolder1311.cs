using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class SingletonHolder1311
    {
        internal static List<XSECLINE> Invoke(XSEC_Cont_VM viewModel) => viewModel.XSEC_LINES;
    }
}
