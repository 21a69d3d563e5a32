using System.Collections.Generic;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TriFaceListBuilder
    {
        internal static List<TriFace> BuildFaces(ObjectIdCollection ids, double tolerance) => ids.getListOfTRIs(tolerance);
        internal static List<TriFace> GetTriFaces(ObjectIdCollection ids, double tolerance) => ids.getListOfTRIs(tolerance);
        internal static List<TriFace> GetTriangles(ObjectIdCollection ids, double tolerance) => ids.getListOfTRIs(tolerance);
        internal static List<TriFace> ReadTriFaces(ObjectIdCollection ids, double tolerance) => ids.getListOfTRIs(tolerance);
        internal static List<TriFace> ToTriFaces(ObjectIdCollection ids, double tolerance) => ids.getListOfTRIs(tolerance);
    }
}
