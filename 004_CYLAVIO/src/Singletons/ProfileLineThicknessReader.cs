using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileLineThicknessReader
    {
        internal static double Invoke(ProfileStyle style) => style.ProfileLineThickness;
    }
}
