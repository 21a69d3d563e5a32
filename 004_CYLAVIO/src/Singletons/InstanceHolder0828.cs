using System.Collections.Generic;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class InstanceHolder0828
    {
        internal static List<LabelAnchor> Call() => new List<LabelAnchor>();
        internal static List<LabelAnchor> CreateAnchorList() => new List<LabelAnchor>();
    }
}
