using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class NamedLayerEnsurer
    {
        // Makes the layer if the drawing lacks it and gives back its name.
        internal static string EnsureLayer(Database database, string name, bool first, bool second) { CYLAVIO.Utils.makeLayer(database, name, first, 7); return name; }
        internal static string Invoke(Database database, string name, bool first, bool second) { CYLAVIO.Utils.makeLayer(database, name, first, 7); return name; }
    }
}
