using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileStyleAssigner
    {
        internal static void Assign(Profile profile, ProfileStyle style) => profile.style = style;
    }
}
