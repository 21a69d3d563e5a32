using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace CYLAVIO.UTILITIES
{
    /// <summary>
    /// The active document and its database, as the jigs read them.
    /// </summary>
    public static class BaseObjs
    {
        public static Document _doc => Application.DocumentManager.MdiActiveDocument;
        public static Database _db => _doc.Database;
    }
}
