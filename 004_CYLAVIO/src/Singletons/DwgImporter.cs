using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DwgImporter
    {
        internal static void ReadDwgFile(Database database, string fileName, FileOpenMode mode, bool allowCPConversion, string password) => database.ReadDwgFile(fileName, mode, allowCPConversion, password);
    }
}
