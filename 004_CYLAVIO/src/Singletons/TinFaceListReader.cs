using System.Collections.Generic;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TinFaceListReader
    {
        internal static List<TriFace> ReadTriFaces(ObjectIdCollection ids) => ids.getListOfTRIsWithIndices();
    }
}
