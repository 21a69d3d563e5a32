using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using CYLAVIO.Views.Topography_Views;

namespace Singletons
{
    internal static class ChainageRulerViewFactory
    {
        internal static RDM_View CreateView(List<Alignment> alignments) => new RDM_View(alignments);
    }
}
