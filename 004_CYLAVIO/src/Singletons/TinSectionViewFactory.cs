using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using CYLAVIO.Views.Topography_Views;

namespace Singletons
{
    internal static class TinSectionViewFactory
    {
        internal static XSEC_From_TIN_view CreateTinView(List<string> alignments, List<TinDataset> tins) => new XSEC_From_TIN_view(alignments, tins);
    }
}
