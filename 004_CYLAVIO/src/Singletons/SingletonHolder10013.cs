using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder10013
    {
        internal static string GetStyleSource() => ProfileStyle.GetStylesPath();
        internal static string Invoke() => ProfileStyle.GetStylesPath();
    }
}
