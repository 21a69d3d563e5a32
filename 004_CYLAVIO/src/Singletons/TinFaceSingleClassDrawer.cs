using System.Collections.Generic;
using Teigha.DatabaseServices;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TinFaceSingleClassDrawer
    {
        internal static ObjectIdCollection CreateFaces(List<TriFace> faces, string layer, ResultBuffer xdata) => CYLAVIO.Drawing.drawFacesSingleClass(faces, layer, xdata);
        internal static ObjectIdCollection CreateSecondaryTin(List<TriFace> faces, string layer, ResultBuffer xdata) => CYLAVIO.Drawing.drawFacesSingleClass(faces, layer, xdata);
        internal static ObjectIdCollection DrawFaces(List<TriFace> faces, string layer, ResultBuffer xdata) => CYLAVIO.Drawing.drawFacesSingleClass(faces, layer, xdata);
        internal static ObjectIdCollection DrawPlain(List<TriFace> faces, string layer, ResultBuffer xdata) => CYLAVIO.Drawing.drawFacesSingleClass(faces, layer, xdata);
        internal static ObjectIdCollection Invoke(List<TriFace> faces, string layer, ResultBuffer xdata) => CYLAVIO.Drawing.drawFacesSingleClass(faces, layer, xdata);
    }
}
