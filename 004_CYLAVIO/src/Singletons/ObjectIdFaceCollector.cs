using System.Collections.Generic;
using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class ObjectIdFaceCollector
    {
        internal static List<Face> CollectFaces(ObjectIdCollection ids) => ids.getListOfFaces();
        internal static List<Face> GetFaces(ObjectIdCollection ids) => ids.getListOfFaces();
        internal static List<Face> ReadFaces(ObjectIdCollection ids) => ids.getListOfFaces();
    }
}
