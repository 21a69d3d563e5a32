using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileChainageFormatReader
    {
        internal static string GetText(ProfileStyle style) => style.ChainageFormat;
        internal static string Invoke(ProfileStyle style) => style.ChainageFormat;
    }
}
