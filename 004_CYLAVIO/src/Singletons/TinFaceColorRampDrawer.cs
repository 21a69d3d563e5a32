using System.Collections.Generic;
using Teigha.DatabaseServices;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TinFaceColorRampDrawer
    {
        internal static ObjectIdCollection CreateAdditionalTin(List<TriFace> faces, string layer, List<int> colors, ResultBuffer xdata, bool classify, int classes) => CYLAVIO.Drawing.drawFacesRamp(faces, layer, colors, xdata, classify, classes);
        internal static ObjectIdCollection DrawColorRamp(List<TriFace> faces, string layer, List<int> colors, ResultBuffer xdata, bool classify, int classes) => CYLAVIO.Drawing.drawFacesRamp(faces, layer, colors, xdata, classify, classes);
        internal static ObjectIdCollection Invoke(List<TriFace> faces, string layer, List<int> colors, ResultBuffer xdata, bool classify, int classes) => CYLAVIO.Drawing.drawFacesRamp(faces, layer, colors, xdata, classify, classes);
    }
}
