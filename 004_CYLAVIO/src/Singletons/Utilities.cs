using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Utilities
    {
        /// <summary>The release year of the drawing's file format.</summary>
        internal static long dwg_version(Database db)
        {
            switch (db.OriginalFileVersion)
            {
                case DwgVersion.AC1015: return 2000;
                case DwgVersion.AC1021: return 2007;
                case DwgVersion.AC1024: return 2010;
                case DwgVersion.AC1027: return 2013;
                default: return 2018;
            }
        }
    }
}
