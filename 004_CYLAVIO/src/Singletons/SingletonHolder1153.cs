using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder1153
    {
        internal static void Assign(Profile profile, ProfileStyle style) => profile.style = style;
    }
}
