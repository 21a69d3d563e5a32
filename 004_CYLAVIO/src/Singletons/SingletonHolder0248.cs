using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder0248
    {
        internal static Profile CreateProfile() => new Profile();
    }
}
