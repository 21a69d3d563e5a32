using System.Collections.Generic;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Singleton60
    {
        internal static List<TriFace> ReadTriFaces(ObjectIdCollection ids) => ids.getListOfTRIsWithIndices();
    }
}
