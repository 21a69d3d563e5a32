using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class SentinelHolder109
    {
        internal static string GetText(LabelAnchor anchor) => anchor.Label;
        internal static string Invoke(LabelAnchor anchor) => anchor.Label;
    }
}
