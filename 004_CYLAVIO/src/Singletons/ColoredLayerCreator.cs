using Teigha.Colors;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ColoredLayerCreator
    {
        // the layer is made when missing, in the given colour: name, set current, colour
        internal static void CreateLayer(Database database, string name, bool setCurrent, Color color) => CYLAVIO.Drawing.createLayer(name, setCurrent, color.ColorIndex);
        internal static void Setup(Database database, string name, bool setCurrent, Color color) => CYLAVIO.Drawing.createLayer(name, setCurrent, color.ColorIndex);

        internal static ObjectId EnsureLayer(Database database, string name, bool setCurrent, Color color)
        {
            CYLAVIO.Drawing.createLayer(name, setCurrent, color.ColorIndex);
            using (Transaction transaction = database.TransactionManager.StartTransaction())
                return ((LayerTable)transaction.GetObject(database.LayerTableId, OpenMode.ForRead))[name];
        }
    }
}
