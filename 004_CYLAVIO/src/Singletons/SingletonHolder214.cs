using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder214
    {
        internal static CYLAVIO.Views.CRS_Views.ImageGeoref_View CreateGeorefView(string imagePath, Extents3d extents) => new CYLAVIO.Views.CRS_Views.ImageGeoref_View(imagePath, extents);
    }
}
