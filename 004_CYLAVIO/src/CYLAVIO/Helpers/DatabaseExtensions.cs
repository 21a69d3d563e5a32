using CYLAVIO.Extensions;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace CYLAVIO.Helpers
{
    public static class DatabaseExtensions
    {
        /// <summary>The working drawing's database.</summary>
        public static Database GetDatabase() => HostApplicationServices.WorkingDatabase;

        /// <summary>Makes the layer in the database's drawing, as DocumentExtensions.createLayer does.</summary>
        public static void AddLayer(this Database db, string layerName, bool setCurrent, short colorIndex)
        {
            Application.DocumentManager.GetDocument(db).createLayer(layerName, setCurrent, colorIndex);
        }
    }
}
