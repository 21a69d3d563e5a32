using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ImageGeorefViewFactory
    {
        internal static CYLAVIO.Views.CRS_Views.ImageGeoref_View CreateGeorefView(string imagePath, Extents3d extents) => new CYLAVIO.Views.CRS_Views.ImageGeoref_View(imagePath, extents);
    }
}
