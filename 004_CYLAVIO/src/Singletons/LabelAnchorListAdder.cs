using System.Collections.Generic;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LabelAnchorListAdder
    {
        internal static void Add(List<LabelAnchor> anchors, LabelAnchor anchor) => anchors.Add(anchor);
        internal static void Invoke(List<LabelAnchor> anchors, LabelAnchor anchor) => anchors.Add(anchor);
    }
}
