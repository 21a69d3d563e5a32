using System.Collections.Generic;

namespace Singletons
{
    internal static class DefineAlignmentViewFactory
    {
        internal static CYLAVIO.Views.Topography_Views.Define_Alignment_View CreateView(string name, List<string> names) => new CYLAVIO.Views.Topography_Views.Define_Alignment_View(name, names);
    }
}
