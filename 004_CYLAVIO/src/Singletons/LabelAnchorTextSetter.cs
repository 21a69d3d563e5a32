using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LabelAnchorTextSetter
    {
        internal static void Invoke(LabelAnchor anchor, string text) => anchor.Label = text;
        internal static void SetText(LabelAnchor anchor, string text) => anchor.Label = text;
    }
}
