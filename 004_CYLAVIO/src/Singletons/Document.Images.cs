using System;
using CYLAVIO.Extensions;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    /// <summary>The raster images of the drawing that GeometryHelpers georeferences, found by their file.</summary>
    internal static class DocumentImages
    {
        public static Point3d GetImageInsertionPoint(this Document doc, string path) => Read(doc, path, img => img.Orientation.Origin, Point3d.Origin);

        /// <summary>The angle of the image's X axis, in radians.</summary>
        public static double GetImageRotation(this Document doc, string path) => Read(doc, path, img => Math.Atan2(img.Orientation.Xaxis.Y, img.Orientation.Xaxis.X), 0.0);

        /// <summary>Drawing units per pixel along the image's width and height.</summary>
        public static (double, double) GetImagePixelSize(this Document doc, string path) =>
            Read(doc, path, img => (img.ImageWidth / img.Width, img.ImageHeight / img.Height), (0.0, 0.0));

        /// <summary>Attaches the image with its lower-left corner at the point, sizeX by sizeY drawing units a pixel, turned by rotation about that point.</summary>
        public static void AttachRasterImage(this Document doc, string name, string path, Point3d point, double sizeX, double sizeY, double rotation)
        {
            doc.insertImage(name, path, point, sizeX, sizeY);
            if (rotation != 0.0) Rotate(doc, path, point, rotation);
        }

        /// <summary>Attaches the image at one drawing unit a pixel; gives its width and height in drawing units.</summary>
        public static (double, double) AttachRasterImageUnscaled(this Document doc, string name, string path, Point3d point, double rotation)
        {
            doc.AttachRasterImage(name, path, point, 1.0, 1.0, rotation);
            return Read(doc, path, img => (img.ImageWidth, img.ImageHeight), (0.0, 0.0));
        }

        private static T Read<T>(Document doc, string path, Func<RasterImage, T> value, T none)
        {
            Database db = doc.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                foreach (ObjectId id in ms)
                    if (tr.GetObject(id, OpenMode.ForRead) is RasterImage img && string.Equals(img.Path, path, StringComparison.OrdinalIgnoreCase))
                        return value(img);
            }
            return none;
        }

        private static void Rotate(Document doc, string path, Point3d point, double rotation)
        {
            Database db = doc.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                foreach (ObjectId id in ms)
                    if (tr.GetObject(id, OpenMode.ForWrite) is RasterImage img && string.Equals(img.Path, path, StringComparison.OrdinalIgnoreCase))
                        img.TransformBy(Matrix3d.Rotation(rotation, Vector3d.ZAxis, point));
                tr.Commit();
            }
        }
    }
}
