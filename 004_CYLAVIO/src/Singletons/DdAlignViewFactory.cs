using System.Collections.Generic;
using CYLAVIO.Views.Cartography_Views;

namespace Singletons
{
    internal static class DdAlignViewFactory
    {
        internal static DdAlignView CreateView(List<string> layouts, List<string> alignments) => new DdAlignView(layouts, alignments);
    }
}
