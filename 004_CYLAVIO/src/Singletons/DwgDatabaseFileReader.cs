using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DwgDatabaseFileReader
    {
        internal static void ReadDwgFile(Database database, string fileName, System.IO.FileShare share, bool allowCpConversion, string password) => database.ReadDwgFile(fileName, share, allowCpConversion, password);
    }
}
