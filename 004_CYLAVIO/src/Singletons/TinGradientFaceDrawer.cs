using System.Collections.Generic;
using CYLAVIO;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TinGradientFaceDrawer
    {
        internal static ObjectIdCollection CreatePrimaryTin(List<TriFace> faces, string layer, double minZ, double maxZ, ResultBuffer xdata) => Drawing.drawFacesGradientClass(faces, layer, minZ, maxZ, xdata);
        internal static ObjectIdCollection DrawElevation(List<TriFace> faces, string layer, double minZ, double maxZ, ResultBuffer xdata) => Drawing.drawFacesGradientClass(faces, layer, minZ, maxZ, xdata);
        internal static ObjectIdCollection Invoke(List<TriFace> faces, string layer, double minZ, double maxZ, ResultBuffer xdata) => Drawing.drawFacesGradientClass(faces, layer, minZ, maxZ, xdata);
    }
}
