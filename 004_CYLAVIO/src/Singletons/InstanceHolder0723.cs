using System.Collections.Generic;

namespace Singletons
{
    internal static class InstanceHolder0723
    {
        internal static List<string> ReadSheetNames() => CYLAVIO.Drawing.getlayoutList();
    }
}
