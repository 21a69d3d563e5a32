using System.Collections.Generic;
using Teigha.DatabaseServices;
using LanlaZa.ApplicationServices;

namespace Singletons
{
    internal static class RasterImagePathCollector
    {
        // The source files of the raster images defined in the drawing.
        internal static List<string> GetDocumentValues(Document document) => ImagePaths(document.Database);
        internal static List<string> GetImagePaths(Document document) => ImagePaths(document.Database);

        private static List<string> ImagePaths(Database database)
        {
            var paths = new List<string>();
            ObjectId dictionaryId = RasterImageDef.GetImageDictionary(database);
            if (dictionaryId.IsNull) return paths;
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                var dictionary = (DBDictionary)transaction.GetObject(dictionaryId, OpenMode.ForRead);
                foreach (DBDictionaryEntry entry in dictionary)
                    paths.Add(((RasterImageDef)transaction.GetObject(entry.Value, OpenMode.ForRead)).SourceFileName);
            }
            return paths;
        }
    }
}
