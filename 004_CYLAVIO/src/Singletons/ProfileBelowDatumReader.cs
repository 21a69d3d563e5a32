using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileBelowDatumReader
    {
        internal static double GetValue(ProfileStyle style) => style.BelowDatum;
        internal static double Invoke(ProfileStyle style) => style.BelowDatum;
    }
}
