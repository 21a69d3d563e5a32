using System;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Extensions
{
    public static partial class DocumentExtensions
    {
        /// <summary>The size in pixels (width, height) of the picture file.</summary>
        public static (double width, double height) GetImagePixelSize(this Document doc, string imagePath)
        {
            using (var def = new RasterImageDef())
            {
                def.SourceFileName = imagePath;
                def.Load();
                return (def.Size.X, def.Size.Y);
            }
        }

        /// <summary>The insertion point of the drawing's image of that picture file (the origin when none shows it).</summary>
        public static Point3d GetImageInsertionPoint(this Document doc, string imagePath)
        {
            RasterImage img = FindImage(doc, imagePath);
            return img == null ? Point3d.Origin : img.Orientation.Origin;
        }

        /// <summary>The rotation, in radians, of the drawing's image of that picture file (0 when none shows it).</summary>
        public static double GetImageRotation(this Document doc, string imagePath)
        {
            RasterImage img = FindImage(doc, imagePath);
            return img == null ? 0 : Vector3d.XAxis.GetAngleTo(img.Orientation.Xaxis, Vector3d.ZAxis);
        }

        /// <summary>
        /// Attaches the picture at one drawing unit per pixel with its lower-left corner at insPt,
        /// as insertImage does, and returns its size (width, height) in the drawing.
        /// </summary>
        public static (double width, double height) AttachRasterImageUnscaled(this Document doc, string dictName, string imagePath, Point3d insPt, double scale)
        {
            doc.insertImage(dictName, imagePath, insPt, 1, 1, scale);
            return doc.GetImagePixelSize(imagePath);
        }

        private static RasterImage FindImage(Document doc, string imagePath)
        {
            Database db = doc.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                foreach (ObjectId id in ms)
                {
                    if (tr.GetObject(id, OpenMode.ForRead) is RasterImage img && !img.ImageDefId.IsNull
                        && string.Equals(((RasterImageDef)tr.GetObject(img.ImageDefId, OpenMode.ForRead)).SourceFileName, imagePath, StringComparison.OrdinalIgnoreCase))
                        return img;
                }
                return null;
            }
        }
    }
}
