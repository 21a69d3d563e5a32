using CYLAVIO.Views.Cartography_Views;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class NorthArrowDialogFactory
    {
        // The view takes the scale and rotation as numbers; the texts given are read as such.
        internal static NA_View CreateView(string scale, string rotation, string name, ObjectId id) => new NA_View(System.Convert.ToDouble(scale), System.Convert.ToDouble(rotation), name, id);
    }
}
