using CYLAVIO;
using CYLAVIO.Extensions;
using CYLAVIO.Helpers;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DatabaseLayerAdder
    {
        // the layer is made only when missing: name, set current, colour index
        internal static void CreateLayer(Database database, string layerName, bool setCurrent, short colorIndex) => database.AddLayer(layerName, setCurrent, colorIndex);
        internal static void EnsureLayer(Database database, string layerName, bool setCurrent, short colorIndex) => database.AddLayer(layerName, setCurrent, colorIndex);
        internal static void Invoke(Database database, string layerName, bool setCurrent, short colorIndex) => database.AddLayer(layerName, setCurrent, colorIndex);
    }
}
