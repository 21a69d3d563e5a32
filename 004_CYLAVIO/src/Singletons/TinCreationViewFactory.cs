using System.Collections.Generic;
using CYLAVIO.Views.Topography_Views;

namespace Singletons
{
    internal static class TinCreationViewFactory
    {
        internal static CreateTin_View CreateView(string name, List<string> names, bool flag) => new CreateTin_View(name, names, flag);
    }
}
