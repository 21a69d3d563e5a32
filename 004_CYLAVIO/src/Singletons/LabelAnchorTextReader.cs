using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LabelAnchorTextReader
    {
        internal static string GetText(LabelAnchor anchor) => anchor.Label;
        internal static string Invoke(LabelAnchor anchor) => anchor.Label;
    }
}
