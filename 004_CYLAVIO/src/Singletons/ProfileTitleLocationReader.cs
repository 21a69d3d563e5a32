using CYLAVIO.Enums;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileTitleLocationReader
    {
        internal static TitleLocation GetTitleLocation(ProfileStyle style) => style.titleLocation;
        internal static TitleLocation Invoke(ProfileStyle style) => style.titleLocation;
    }
}
