using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DrawingDatabaseSaver
    {
        internal static void SaveAs(Database database, string path, DwgVersion version) => database.SaveAs(path, version);
    }
}
