using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder001
    {
        internal static void SaveAs(Database database, string path, DwgVersion version) => database.SaveAs(path, version);
    }
}
