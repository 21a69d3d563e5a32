using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel463
    {
        internal static void ReadDwgFile(Database database, string fileName, System.IO.FileShare share, bool allowCpConversion, string password) => database.ReadDwgFile(fileName, share, allowCpConversion, password);
    }
}
