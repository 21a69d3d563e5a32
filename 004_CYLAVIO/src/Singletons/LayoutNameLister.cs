using System.Collections.Generic;

namespace Singletons
{
    internal static class LayoutNameLister
    {
        internal static List<string> ReadSheetNames() => CYLAVIO.Drawing.getlayoutList();
    }
}
