using System.Collections.Generic;
using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class FaceIdsToElementTriangleConverter
    {
        // The face ids are read as faces, and each face becomes one element triangle.
        internal static List<CYLAVIO.Models.ElementTriangle> ToElementTriangles(ObjectIdCollection ids) => CYLAVIO.Drawing.convertToEleTri(ids.getListOfFaces());
    }
}
