using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbTextJustifySetter
    {
        internal static void Invoke(DBText text, AttachmentPoint justify) => text.Justify = justify;
        internal static void SetJustify(DBText text, AttachmentPoint justify) => text.Justify = justify;
    }
}
