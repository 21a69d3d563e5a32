/*
 * Writes lots to a polygon shape file and cuts lot outlines into pieces of given areas. The export
 * reads each lot's polyline from the active drawing under a document lock and a transaction,
 * writes it as one closed ring with the lot's ID and area, then adapts the projection WKT to the
 * drawing unit before writing it. The split methods loop over the mileages, each time cutting one
 * piece from the current remainder through a Divide overload and carrying the remainder on to the
 * next cut. The Divide overloads return the parts remainder first, then piece, which is the order
 * the split loops rely on. ApplyCoordinateMode is applied to each finished part.
 */
using System;
using System.Collections.Generic;
using CYLAVIO.Models.ArcShapeFile;
using Teigha.DatabaseServices;
using IcadDb = Teigha.DatabaseServices;
using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using System.Linq;
using System.Xml.Linq;
using LanlaZa.ApplicationServices;
using Teigha.Geometry;

namespace Singletons
{
    internal partial class PolylineCutter
    {
        /// <summary>
        /// Writes one record per lot whose object is found. If anything throws, the finally blocks
        /// dispose the shape file and the transaction without reaching Commit, and then release the
        /// lock.
        /// </summary>
        public static void ExportLotsToShapeFile(string path, List<Lot> lots, string projectionWkt, UnitLANNODEX unit)
        {
            {
                LanlaZa.ApplicationServices.Document document = Application.DocumentManager.MdiActiveDocument;
                IcadDb.Database database2 = document.Database;
                LanlaZa.EditorInput.Editor editor = document.Editor;
                // The lock is taken before the transaction starts and released after it is
                // disposed, so all reads of lot polylines happen while the document is locked.
                LanlaZa.ApplicationServices.DocumentLock documentLock = document.LockDocument();
                try
                {
                    Transaction transaction2 = database2.TransactionManager.StartTransaction();
                    try
                    {
                        ShapeFile shapeFile = new ShapeFile();
                        try
                        {
                            shapeFile.CreateShapeFile(path, eShapeType.PolygonZ);
                            // The field order sets the index used by Fields[i] below: 0 is KW6 and
                            // 1 is F_POLE.
                            shapeFile.Fields.Add("KW6", eFieldType.shpText);
                            shapeFile.Fields.Add("F_POLE", eFieldType.shpDouble);
                            shapeFile.WriteFieldDefinitions();
                            List<Lot>.Enumerator enumerator = lots.GetEnumerator();
                            try
                            {
                                while (enumerator.MoveNext())
                                {
                                    Lot poly = enumerator.Current;

                                    // The explicit cast throws if a lot's object is not a
                                    // Polyline. A null result makes the lot be skipped, with no
                                    // record written.
                                    Teigha.DatabaseServices.Polyline polyline = (Teigha.DatabaseServices.Polyline)transaction2.GetObject(poly.oid, OpenMode.ForRead);
                                    if (polyline != null)
                                    {
                                        // Works on a clone so that opening it never touches the
                                        // drawing's entity, which is only open for read. The clone
                                        // is disposed in the finally below.
                                        Polyline polyline2 = polyline.Clone() as Teigha.DatabaseServices.Polyline;
                                        // Once the clone is opened, its vertices are written as
                                        // they stand, and the ring is closed explicitly below.
                                        // This is the same for closed and open lots.
                                        if (polyline2.Closed)
                                        {
                                            polyline2.Closed = false;
                                        }
                                        Polyline pl4 = polyline2;
                                        try
                                        {
                                            // Z and M are passed as null, so only X and Y of each
                                            // vertex reach the record.
                                            for (int i = 0; i < polyline2.NumberOfVertices; i += 1)
                                            {
                                                Vertices shp = shapeFile.Vertices;
                                                double x = polyline2.GetPoint2dAt(i).X;
                                                Point2d point2dAt2 = polyline2.GetPoint2dAt(i);
                                                shp.AddVertex(x, point2dAt2.Y, null, null);
                                            }
                                            // Repeats the first vertex to close the ring. For
                                            // example, a lot with 4 vertices is written as 5
                                            // points, the last equal to the first.
                                            Vertices shp2 = shapeFile.Vertices;
                                            double x2 = polyline2.GetPoint2dAt(0).X;
                                            Point2d point2dAt3 = polyline2.GetPoint2dAt(0);
                                            shp2.AddVertex(x2, point2dAt3.Y, null, null);
                                            shapeFile.Fields[0].Value = poly.lotID;
                                            shapeFile.Fields[1].Value = poly.area;
                                            // Writes the vertices added since the last record
                                            // together with the current field values as one shape.
                                            shapeFile.WriteRecord();
                                        }
                                        finally
                                        {
                                            if (pl4 != null)
                                            {
                                                pl4.Dispose();
                                            }
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                ((IDisposable)enumerator).Dispose();
                            }
                            // Parsed before any replacement, so the scale factor and the false
                            // easting and northing come from the WKT as passed in.
                            Projection projection = BlockExporter.ParseProjection(projectionWkt);
                            string spatialReference = "127380";
                            string[] array = new string[5];
                            array[0] = "127483";
                            int num = 1;
                            array[num] = unit.ToString();
                            array[2] = "127496";
                            int num3 = 3;
                            double num4 = unit.Value;
                            array[num3] = num4.ToString();
                            array[4] = "127501";
                            // Joins fixed pieces around the unit's name and its Value. The result
                            // replaces one fixed fragment of the WKT.
                            string spatialReferenceWKT = string.Concat(array);
                            projectionWkt = TextSubstringReplacer.Replace(projectionWkt, spatialReference, spatialReferenceWKT);
                            string spatialReference2 = "127506";
                            // The false easting and northing are scaled from metres to the
                            // drawing unit. For example, scale factor 1, unit.Value = 0.5 and
                            // false easting 500000 give 1000000. Both are rounded to three decimals before they
                            // are written.
                            double num5 = projection.scaleFactor / unit.Value * projection.falseEasting;
                            double num6 = projection.scaleFactor / unit.Value * projection.falseNorthing;
                            num4 = Math.Round(num5, 3);
                            // The rounded false easting is placed between fixed text pieces. It
                            // replaces another fixed fragment, and the false northing is handled
                            // the same way below.
                            string spatialReferenceWKT2 = "127613" + num4.ToString() + "127666";
                            projectionWkt = TextSubstringReplacer.Replace(projectionWkt, spatialReference2, spatialReferenceWKT2);
                            spatialReference2 = "127669";
                            string spatialReferenceWKT3 = "127778" + Math.Round(num6, 3).ToString() + "127666";
                            projectionWkt = TextSubstringReplacer.Replace(projectionWkt, spatialReference2, spatialReferenceWKT3);
                            // Written only after all records, so the projection reflects the
                            // rewritten WKT.
                            shapeFile.WriteProjection(projectionWkt);
                        }
                        finally
                        {
                            if (shapeFile != null)
                            {
                                shapeFile.Dispose();
                            }
                        }
                        // The transaction is only read from. It is committed after the shape file
                        // has been disposed.
                        transaction2.Commit();
                    }
                    finally
                    {
                        if (transaction2 != null)
                        {
                            transaction2.Dispose();
                        }
                    }
                }
                finally
                {
                    if (documentLock != null)
                    {
                        ((IDisposable)documentLock).Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cut pieces in mileage order followed by the remainder. For example, mileages
        /// [100, 200] give [piece of 100, piece of 200, remainder]. If the second cut does not
        /// yield two parts, the result is [piece of 100, remainder], and later mileages are
        /// ignored.
        /// </summary>
        public static List<SP_Polyline> SplitPolyline(SP_Polyline polylineToSplit, SP_Polyline referencePolyline, List<double> mileages, Point3d referencePoint, int inflectionMode = 1)
        {
            List<SP_Polyline> result = new List<SP_Polyline>();
            SP_Polyline sp_Polyline = polylineToSplit;
            SP_Polyline item = new SP_Polyline();
            Teigha.DatabaseServices.Polyline polyline = referencePolyline.getPolyline(false);
            try
            {
                foreach (double mileage in mileages)
                {
                    // Each mileage value is passed to Divide as the area to cut from the current
                    // remainder.
                    List<SP_Polyline> list = Divide(sp_Polyline, referencePolyline, mileage, referencePoint);
                    if (list.Count != 2)
                    {
                        // Stops at the first cut that does not give exactly two parts. The
                        // remainder at that point is still added after the loop.
                        break;
                    }
                    item = list[1];
                    // The remainder is carried on untransformed, so every cut works in the input's
                    // coordinates, and each part goes through ApplyCoordinateMode exactly once.
                    sp_Polyline = list[0];
                    ApplyCoordinateMode(item, inflectionMode);
                    result.Add(item);
                }
                // The remainder is always added, so an empty mileage list returns just the input
                // with the coordinate mode applied.
                ApplyCoordinateMode(sp_Polyline, inflectionMode);
                result.Add(sp_Polyline);
            }
            finally
            {
                if (polyline != null)
                {
                    polyline.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Same loop as the SP_Polyline overload, working directly on Polyline objects. The parts
        /// come back in mileage order, with the remainder last.
        /// </summary>
        public static List<Teigha.DatabaseServices.Polyline> SplitPolyline(Teigha.DatabaseServices.Polyline polylineToSplit, Teigha.DatabaseServices.Polyline referencePolyline, List<double> mileages, Point3d referencePoint, int inflectionMode = 1)
        {
            List<Teigha.DatabaseServices.Polyline> result = new List<Teigha.DatabaseServices.Polyline>();
            Teigha.DatabaseServices.Polyline polyline = polylineToSplit;
            Teigha.DatabaseServices.Polyline item = new Teigha.DatabaseServices.Polyline();
            foreach (double mileage in mileages)
            {
                // Cuts off the area 'mileage' parallel to referencePolyline's chord, on the side
                // away from referencePoint. Anything other than two parts ends the loop.
                List<Teigha.DatabaseServices.Polyline> list = Divide(polyline, referencePolyline, mileage, referencePoint);
                if (list.Count != 2)
                {
                    break;
                }
                item = list[1];
                polyline = list[0];
                ApplyCoordinateMode(item, inflectionMode);
                result.Add(item);
            }
            ApplyCoordinateMode(polyline, inflectionMode);
            result.Add(polyline);
            return result;
        }

        /// <summary>
        /// Same loop, but each cut runs parallel to cutLine.
        /// </summary>
        public static List<SP_Polyline> SplitPolylineByCutLine(SP_Polyline polylineToSplit, CutLine cutLine, List<double> mileages, Point3d referencePoint, int inflectionMode = 1)
        {
            List<SP_Polyline> list = new List<SP_Polyline>();
            SP_Polyline sp_Polyline = polylineToSplit;
            SP_Polyline sp_Polyline2 = new SP_Polyline();
            foreach (double mileage in mileages)
            {
                List<SP_Polyline> list2 = Divide(sp_Polyline, cutLine, mileage, referencePoint);
                if (list2.Count != 2)
                {
                    break;
                }
                sp_Polyline2 = list2[1];
                sp_Polyline = list2[0];
                ApplyCoordinateMode(sp_Polyline2, inflectionMode);
                list.Add(sp_Polyline2);
            }
            ApplyCoordinateMode(sp_Polyline, inflectionMode);
            // The remainder is added only if its length is above zero. With no mileages and a
            // zero-length input, the list comes back empty.
            if (sp_Polyline.Length() > 0.0)
            {
                list.Add(sp_Polyline);
            }
            return list;
        }

        /// <summary>
        /// The area cut of SplitPolylineByPolyline in the order the splits above read it: the
        /// remainder first, then the piece of the given area (on the side away from point).
        /// </summary>
        private static List<Teigha.DatabaseServices.Polyline> Divide(Teigha.DatabaseServices.Polyline polyline, Teigha.DatabaseServices.Polyline referencePolyline, double area, Point3d point)
        {
            // The trailing 0 is passed through unchanged. Reversing keeps the count, so the
            // callers' check for two parts still works.
            List<Teigha.DatabaseServices.Polyline> parts = SplitPolylineByPolyline(polyline, referencePolyline, area, point, 0);
            parts.Reverse();
            return parts;
        }

        /// <summary>The same cut of a lot, parallel to the chord of the reference outline.</summary>
        private static List<SP_Polyline> Divide(SP_Polyline lot, SP_Polyline reference, double area, Point3d point)
        {
            // The cut follows the straight line from the reference outline's start point to its
            // end point, not the outline itself. Both the polyline and the line are disposed once
            // the parts are built.
            using (Teigha.DatabaseServices.Polyline pl = reference.getPolyline(false))
            using (Line chord = new Line(pl.StartPoint, pl.EndPoint))
                return Divide(lot, chord, area, point);
        }

        /// <summary>The same cut of a lot, parallel to the cut line.</summary>
        private static List<SP_Polyline> Divide(SP_Polyline lot, CutLine cutLine, double area, Point3d point)
        {
            using (Line edge = new Line(cutLine.StartPoint, cutLine.EndPoint))
                return Divide(lot, edge, area, point);
        }

        /// <summary>
        /// Cuts the given area from the lot parallel to edge and returns the parts as SP_Polyline
        /// objects.
        /// </summary>
        private static List<SP_Polyline> Divide(SP_Polyline lot, Line edge, double area, Point3d point)
        {
            List<SP_Polyline> result = new List<SP_Polyline>();
            // The working polyline of the lot stays open until every part has been converted, then
            // is disposed.
            using (Teigha.DatabaseServices.Polyline pl = lot.getPolyline(true))
                foreach (Teigha.DatabaseServices.Polyline part in SplitPolylineByLine(pl, edge, area, point, 0))
                    using (part)
                        result.Insert(0, new SP_Polyline(part) { StartPoint = part.StartPoint, EndPoint = part.EndPoint });
            return result;
        }

        /// <summary>ApplyCoordinateMode for a lot: mode 1 takes its points from the current UCS to world coordinates.</summary>
        private static void ApplyCoordinateMode(SP_Polyline lot, int coordinateMode)
        {
            // Any mode other than 1, for example 0, leaves the lot unchanged.
            if (coordinateMode != 1) return;
            Matrix3d ucs = Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem;
            // Each vertex is replaced by its transformed copy, in place.
            for (int i = 0; i < lot.vertices.Count; i += 1) lot.vertices[i] = lot.vertices[i].TransformBy(ucs);
            // The start and end points are kept apart from the vertices, so they are transformed
            // too. Otherwise they would stay in UCS while the vertices are in world coordinates.
            lot.StartPoint = lot.StartPoint.TransformBy(ucs);
            lot.EndPoint = lot.EndPoint.TransformBy(ucs);
        }
    }
}
