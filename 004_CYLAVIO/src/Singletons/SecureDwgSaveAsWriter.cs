using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SecureDwgSaveAsWriter
    {
        internal static void SaveAs(Database database, string fileName, bool bakAndRename, DwgVersion version, SecurityParameters security) => database.SaveAs(fileName, bakAndRename, version, security);
    }
}
