/*
 * Imports point records from a delimited text file into model space, reads a fixed number of
 * numeric lines from a world file into an ExtentBounds value, and attaches an image file as a
 * raster image in model space. ImportPoints parses every line into an in-memory list first and
 * touches the drawing only after that list passes a count check. It then appends the points in one
 * transaction with progress feedback and zooms to their combined extents. AttachRasterImage finds
 * or creates a named image definition, builds and transforms a raster image, and returns its
 * extents. The three methods share no fields; each opens its own reader or transaction.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Singletons
{
    internal partial class ShapeImporter
    {
        /// <summary>
        /// Reads delimited point records from a text file and adds them as points
        /// on the given layer in model space, then zooms to the imported points.
        /// </summary>
        public static void ImportPoints(List<string> delimiters, string fileName, string layerName)
        {
            // The delimiter starts as this interned string, which works as a "not chosen yet"
            // marker; the check inside the loop compares against the same string.
            string delimiter = StringTable.ReadInternedString(27551);
            List<Teigha.DatabaseServices.DBPoint> points = new List<Teigha.DatabaseServices.DBPoint>();

            using (StreamReader reader = new StreamReader(fileName))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Detection runs only while the marker is still in place, so the first line
                    // that contains any candidate fixes the delimiter for the rest of the file.
                    // The loop does not break, so the last matching candidate wins: with
                    // candidates {",", ";"} and the line "1;2,3", the delimiter becomes ";".
                    if (delimiter == StringTable.ReadInternedString(27551))
                    {
                        foreach (string candidate in delimiters)
                        {
                            if (line.Contains(candidate))
                            {
                                delimiter = candidate;
                            }
                        }
                    }
                    char[] separators = new char[ResourceConstants.ReadInt32(101516)];
                    // Convert.ToChar(string) needs a one-character string and throws otherwise.
                    // This call sits outside the try block, so such an exception leaves the
                    // method.
                    separators[ResourceConstants.ReadInt32(101520)] = Convert.ToChar(delimiter);
                    string[] fields = line.Split(separators);
                    // The field-count test turns the comparison into 1 or 0 before comparing it
                    // with a resource value. On failure, any points already parsed are dropped and
                    // nothing reaches the drawing.
                    if ((fields.Length == ResourceConstants.ReadInt32(101524) ? 1 : 0) == ResourceConstants.ReadInt32(101528))
                    {
                        SlotHolder046.ReportError(StringTable.ReadInternedString(145626));
                        return;
                    }

                    // Indexing a line that has too few fields throws here. The catch reports the
                    // error and returns before the drawing is opened, so one bad line cancels the
                    // whole import.
                    try
                    {
                        double xValue = 0;
                        // double.TryParse without a format provider uses the current culture, so
                        // the decimal separator in the file must match the machine's locale.
                        bool hasX = double.TryParse(fields[ResourceConstants.ReadInt32(101540)].Trim(), out xValue);
                        double yValue = 0;
                        bool hasY = double.TryParse(fields[ResourceConstants.ReadInt32(101552)].Trim(), out yValue);
                        double zValue = 0;
                        bool hasZ = true;
                        hasZ = double.TryParse(fields[ResourceConstants.ReadInt32(101568)].Trim(), out zValue);

                        // A line whose three fields do not all parse is skipped silently rather
                        // than reported.
                        if (hasX && hasY && hasZ)
                        {
                            points.Add(new Teigha.DatabaseServices.DBPoint(new Teigha.Geometry.Point3d(xValue, yValue, zValue)));
                        }
                    }
                    catch (Exception)
                    {
                        SlotHolder046.ReportError(StringTable.ReadInternedString(145904));
                        return;
                    }
                }
            }

            // This count check runs before the active document is touched, so a rejected file
            // leaves the drawing unchanged.
            if (points.Count < ResourceConstants.ReadInt32(101572))
            {
                SlotHolder046.ReportError(StringTable.ReadInternedString(145949));
                return;
            }

            LanlaZa.ApplicationServices.Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Teigha.DatabaseServices.Database db = doc.Database;
            LanlaZa.EditorInput.Editor editor = doc.Editor;
            // The combined extents begin as the first point's extents and grow with each later
            // point; hasExtents records whether that first assignment has happened.
            Teigha.DatabaseServices.Extents3d extents = default(Teigha.DatabaseServices.Extents3d);
            bool hasExtents = false;

            Teigha.Runtime.ProgressMeter meter = new Teigha.Runtime.ProgressMeter();
            // The meter limit equals the point count, so each MeterProgress call advances it by
            // one step.
            meter.SetLimit(points.Count);
            meter.Start(StringTable.ReadInternedString(145990));
            string progressText = StringTable.ReadInternedString(29224);

            int total = points.Count;
            int done = ResourceConstants.ReadInt32(101576);

            // All points are appended in one transaction that commits after the loop. If an
            // exception leaves the using block first, the transaction is disposed without a commit
            // and none of the points are kept.
            using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
            {
                Teigha.DatabaseServices.BlockTable blockTable = tr.GetObject(db.BlockTableId, Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTable;
                Teigha.DatabaseServices.BlockTableRecord modelSpace = tr.GetObject(blockTable[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;

                foreach (Teigha.DatabaseServices.DBPoint point in points)
                {
                    // GeometricExtents is read before AppendEntity, so the extents come from the
                    // point's own coordinates.
                    if (hasExtents) extents.AddExtents(point.GeometricExtents);
                    else { extents = point.GeometricExtents; hasExtents = true; }
                    Teigha.DatabaseServices.ObjectId pointId = modelSpace.AppendEntity(point);
                    // AddNewlyCreatedDBObject registers the new point with the transaction so that
                    // it is saved on commit.
                    tr.AddNewlyCreatedDBObject(point, true);
                    point.Layer = layerName;
                    point.ColorIndex = ResourceConstants.ReadInt32(101592);
                    done += ResourceConstants.ReadInt32(101596);
                    // The cast to double avoids integer division: 25 done of 100 gives 0.25 times
                    // the resource factor, whereas 25 / 100 in integers would give 0.
                    double percent = (double)done / total * ResourceConstants.ReadDouble(101600);
                    StatusBarProgressReporter.ShowProgress(progressText, percent);
                    meter.MeterProgress();
                    // UI events are pumped after each point so the status bar and screen refresh
                    // during a long import.
                    PendingUiEventsProcessor.ProcessEvents();
                    WinFormsEventPump.UpdateScreen();
                }

                meter.Stop();
                tr.Commit();
            }

            // The zoom runs after the transaction is disposed and uses the extents gathered in the
            // loop.
            CommandFinisher.Finish();
            ExtentsZoomer.ZoomToExtents(extents, ResourceConstants.ReadDouble(101608));
        }

        /// <summary>
        /// Reads the numeric lines of a world file.
        /// </summary>
        public static ExtentBounds ReadWorldFile(string fileName)
        {
            // Fields are assigned one by one without a constructor, so bounds is a struct and
            // every field must be set before it is returned.
            ExtentBounds bounds;
            List<double> values = new List<double>();

            using (StreamReader reader = new StreamReader(fileName))
            {
                for (int index = ResourceConstants.ReadInt32(101616); index < ResourceConstants.ReadInt32(101624); index += ResourceConstants.ReadInt32(101620))
                {
                    // InvariantCulture makes a period the decimal separator whatever the machine's
                    // locale is.
                    values.Add(Convert.ToDouble(reader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture));
                }
                reader.Close();
            }

            // Resource indices decide which line feeds which bound. An index at or past the number
            // of values read throws ArgumentOutOfRangeException.
            bounds.MinX = values[ResourceConstants.ReadInt32(101628)];
            bounds.MaxX = values[ResourceConstants.ReadInt32(101632)];
            bounds.MinZ = values[ResourceConstants.ReadInt32(101636)];
            bounds.MinY = values[ResourceConstants.ReadInt32(101640)];
            bounds.MaxY = values[ResourceConstants.ReadInt32(101644)];
            bounds.MaxZ = values[ResourceConstants.ReadInt32(101648)];
            return bounds;
        }

        /// <summary>
        /// Attaches an image file as a raster image in model space, applies the given transform,
        /// rotates it about the Z axis and moves it to the insertion point. Returns the image extents.
        /// </summary>
        public static Teigha.DatabaseServices.Extents3d AttachRasterImage(string imageName, string fileName, Teigha.Geometry.Point3d insertionPoint, Teigha.Geometry.Matrix3d transform, double rotation = 0)
        {
            string name = imageName;
            Teigha.DatabaseServices.Extents3d extents;
            extents = default(Teigha.DatabaseServices.Extents3d);
            Teigha.DatabaseServices.RasterImageDef imageDef;
            Teigha.DatabaseServices.ObjectId imageDefId;

            Teigha.DatabaseServices.Database db = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            LanlaZa.ApplicationServices.Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            LanlaZa.EditorInput.Editor editor = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            // The document lock covers the whole operation and is released in the finally block,
            // even when an exception escapes the transaction.
            LanlaZa.ApplicationServices.DocumentLock docLock = doc.LockDocument();

            try
            {
                using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
                {
                    try
                    {
                        Teigha.DatabaseServices.ObjectId dictionaryId = Teigha.DatabaseServices.RasterImageDef.GetImageDictionary(db);
                        // If the drawing has no image dictionary yet, one is created so that
                        // lookup and insertion below always have a dictionary.
                        if (dictionaryId.IsNull) dictionaryId = Teigha.DatabaseServices.RasterImageDef.CreateImageDictionary(db);

                        Teigha.DatabaseServices.DBDictionary dictionary = tr.GetObject(dictionaryId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.DBDictionary;
                        // A definition already stored under this name is reused as it is; its
                        // source file is not replaced with fileName.
                        if (dictionary.Contains(name))
                        {
                            imageDefId = dictionary.GetAt(name);
                            imageDef = tr.GetObject(imageDefId, Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.RasterImageDef;
                        }
                        else
                        {
                            imageDef = new Teigha.DatabaseServices.RasterImageDef();
                            imageDef.SourceFileName = fileName;
                            imageDef.Load();
                            // The dictionary was opened for read, so it must be upgraded to write
                            // before SetAt can add the new definition.
                            dictionary.UpgradeOpen();
                            imageDefId = dictionary.SetAt(name, imageDef);
                            tr.AddNewlyCreatedDBObject(imageDef, true);
                        }

                        // The bitmap is loaded from fileName only to read its pixel width and
                        // height.
                        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(fileName);
                        double width = bitmap.Size.Width;
                        double height = bitmap.Size.Height;
                        double ratio = width > height ? height / width : width / height;
                        double scaleX = width > height ? ResourceConstants.ReadDouble(101664) : ratio;
                        double scaleY = height > width ? ResourceConstants.ReadDouble(101672) : ratio;
                        // These resource values replace both earlier scales and are the ones used
                        // for the orientation axes below.
                        scaleY = ResourceConstants.ReadDouble(101680);
                        scaleX = ResourceConstants.ReadDouble(101688);

                        double longSide = width > height ? width : height;
                        double shortSide = width < height ? width : height;

                        Teigha.DatabaseServices.RasterImage image = new Teigha.DatabaseServices.RasterImage();
                        image.ImageDefId = imageDefId;

                        Teigha.Geometry.Vector3d uAxis = default(Teigha.Geometry.Vector3d);
                        uAxis = new Teigha.Geometry.Vector3d(scaleX, ResourceConstants.ReadDouble(101696), ResourceConstants.ReadDouble(101704));
                        Teigha.Geometry.Vector3d vAxis = default(Teigha.Geometry.Vector3d);
                        vAxis = new Teigha.Geometry.Vector3d(ResourceConstants.ReadDouble(101712), scaleY, ResourceConstants.ReadDouble(101720));
                        Teigha.Geometry.CoordinateSystem3d orientation = default(Teigha.Geometry.CoordinateSystem3d);
                        // The image is first placed at the world origin, with its u axis along X
                        // and its v axis along Y, so the later transforms all act relative to the
                        // origin.
                        orientation = new Teigha.Geometry.CoordinateSystem3d(Teigha.Geometry.Point3d.Origin, uAxis, vAxis);

                        image.Orientation = orientation;
                        image.ShowImage = true;
                        image.ShowRotation = true;
                        // The order is the given transform, then rotation about Z through the
                        // origin, then a move by insertionPoint. For example, with rotation π/2
                        // (radians) and insertion (10,0,0), a corner at (1,0,0) rotates to (0,1,0)
                        // and ends at (10,1,0). The default rotation of 0 is the identity.
                        image.TransformBy(transform);
                        image.TransformBy(Teigha.Geometry.Matrix3d.Rotation(rotation, Teigha.Geometry.Vector3d.ZAxis, Teigha.Geometry.Point3d.Origin));
                        image.TransformBy(Teigha.Geometry.Matrix3d.Displacement(insertionPoint - Teigha.Geometry.Point3d.Origin));

                        Teigha.DatabaseServices.BlockTable blockTable = tr.GetObject(db.BlockTableId, Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTable;
                        Teigha.DatabaseServices.BlockTableRecord modelSpace = tr.GetObject(blockTable[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;

                        Teigha.DatabaseServices.ObjectId imageId = modelSpace.AppendEntity(image);
                        tr.AddNewlyCreatedDBObject(image, true);
                        // Reactors are enabled and the definition is associated only after the
                        // image is database-resident through AppendEntity.
                        Teigha.DatabaseServices.RasterImage.EnableReactors(true);
                        image.AssociateRasterDef(imageDef);
                        // Extents are captured inside the transaction, after all transforms have
                        // been applied.
                        extents = image.GeometricExtents;

                        tr.Commit();
                    }
                    catch (Teigha.Runtime.Exception)
                    {
                        // After a Teigha exception the transaction is aborted and the method
                        // returns the default extents. Exceptions of other types propagate, though
                        // the lock is still released.
                        tr.Abort();
                    }
                }
            }
            finally
            {
                if (docLock != null) docLock.Dispose();
            }

            return extents;
        }
    }
}
