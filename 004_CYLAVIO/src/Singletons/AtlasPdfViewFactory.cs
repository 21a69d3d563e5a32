using System.Collections.Generic;
using CYLAVIO.Views.Cartography_Views;

namespace Singletons
{
    internal static class AtlasPdfViewFactory
    {
        internal static CreateAtlasPDF_View CreateView(List<(string, bool)> files) => new CreateAtlasPDF_View(files);
    }
}
