using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileChainageFormatSetter
    {
        internal static void ApplyStyleSetting(ProfileStyle style, string format) => style.ChainageFormat = format;
        internal static void Invoke(ProfileStyle style, string format) => style.ChainageFormat = format;
    }
}
