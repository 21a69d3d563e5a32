using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using CYLAVIO.Views.Topography_Views;

namespace Singletons
{
    internal static class XlnViewFactory
    {
        internal static XLN_View CreateView(List<Alignment> alignments) => new XLN_View(alignments);
    }
}
