using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileModelFactory
    {
        internal static Profile CreateProfile() => new Profile();
    }
}
