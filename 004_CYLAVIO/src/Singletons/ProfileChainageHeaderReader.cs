using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileChainageHeaderReader
    {
        internal static string GetText(ProfileStyle style) => style.RDLabel_Header;
        internal static string Invoke(ProfileStyle style) => style.RDLabel_Header;
    }
}
