using System.Collections.Generic;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LabelAnchorListFactory
    {
        internal static List<LabelAnchor> Call() => new List<LabelAnchor>();
        internal static List<LabelAnchor> CreateAnchorList() => new List<LabelAnchor>();
    }
}
