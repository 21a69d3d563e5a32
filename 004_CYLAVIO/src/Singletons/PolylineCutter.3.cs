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
        /// Writes one polygon record per lot, with its KW and BPolePath values, then writes a
        /// projection file rewritten for the given unit. Lots whose entity is not a polyline make
        /// the cast throw and stop the export.
        /// </summary>
        public static void ExportLotsToShapeFile(string path, List<Lot> lots, string projectionWkt, UnitLANNODEX unit)
        {
            {
                LanlaZa.ApplicationServices.Document document = Application.DocumentManager.MdiActiveDocument;
                IcadDb.Database database2 = document.Database;
                LanlaZa.EditorInput.Editor editor = document.Editor;
                // The document stays locked for the whole export, so the drawing cannot change
                // while the parcels are read.
                LanlaZa.ApplicationServices.DocumentLock documentLock = document.LockDocument();
                try
                {
                    // The transaction is used only for reading. It is committed after the
                    // shapefile has been disposed.
                    Transaction transaction2 = database2.TransactionManager.StartTransaction();
                    try
                    {
                        ShapeFile shapeFile = new ShapeFile();
                        try
                        {
                            shapeFile.CreateShapeFile(path, eShapeType.PolygonZM);
                            // The field order sets the index used by AddValue below: 0 is KW6 and
                            // 1 is F_POLE.
                            shapeFile.Shp_db.AddField("KW6", eFieldType.String);
                            shapeFile.Shp_db.AddField("F_POLE", eFieldType.Double);
                            shapeFile.PrezentMaxMin();
                            shapeFile.Insert_Shapes_from_File(indexes: false);
                            List<Lot>.Enumerator enumerator = lots.GetEnumerator();
                            try
                            {
                                while (enumerator.MoveNext())
                                {
                                    Lot poly = enumerator.Current;

                                    Teigha.DatabaseServices.Polyline polyline = (Teigha.DatabaseServices.Polyline)transaction2.GetObject(poly.ObjectId, OpenMode.ForRead);
                                    if (polyline != null)
                                    {
                                        // The clone is what gets changed and disposed, so the
                                        // entity in the drawing is never modified.
                                        Polyline polyline2 = polyline.Clone() as Teigha.DatabaseServices.Polyline;
                                        if (polyline2.Closed)
                                        {
                                            // A closed polyline is made open first, so its vertex
                                            // list has no closing duplicate and the ring is closed
                                            // explicitly below.
                                            polyline2 = polyline2.ToOpenPolyline();
                                        }
                                        Polyline pl4 = polyline2;
                                        try
                                        {
                                            for (int i = 0; i < polyline2.NumberOfVertices; i += 1)
                                            {
                                                Vertices shp = shapeFile.Vertices;
                                                double x = polyline2.GetPoint2dAt(i).X;
                                                Point2d point2dAt2 = polyline2.GetPoint2dAt(i);
                                                shp.AddVertexZM(x, point2dAt2.Y);
                                            }
                                            // The first vertex is repeated at the end so each ring
                                            // is written closed. For example, a four-corner parcel
                                            // gives five points.
                                            Vertices shp2 = shapeFile.Vertices;
                                            double x2 = polyline2.GetPoint2dAt(0).X;
                                            Point2d point2dAt3 = polyline2.GetPoint2dAt(0);
                                            shp2.AddVertexZM(x2, point2dAt3.Y);
                                            // Values are added in the same order as the shapes, so
                                            // record n gets the attributes of lot n.
                                            shapeFile.Shp_db.m_Fields[0].AddValue(poly.KW);
                                            shapeFile.Shp_db.m_Fields[1].AddValue(poly.BPolePath);
                                            shapeFile.FinalizeShape();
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
                            string spatialReferenceWKT = string.Concat(array);
                            // Each rewrite works on the result of the one before, so the order of
                            // these three calls matters.
                            projectionWkt = Sec_data.RewriteSpatialReference(projectionWkt, spatialReference, spatialReferenceWKT);
                            string spatialReference2 = "127506";
                            // The offset and the second value are scaled from metres to the
                            // drawing unit. For example, X = 1, unit.Value = 0.5 and Offs_m =
                            // 500000 give 1000000. Both are rounded to three decimals before they
                            // are written.
                            double num5 = projection.X / unit.Value * projection.Offs_m;
                            double num6 = projection.X / unit.Value * projection.Ym;
                            num4 = Math.Round(num5, 3);
                            string spatialReferenceWKT2 = "127613" + num4.ToString() + "127666";
                            projectionWkt = Sec_data.RewriteSpatialReference(projectionWkt, spatialReference2, spatialReferenceWKT2);
                            spatialReference2 = "127669";
                            string spatialReferenceWKT3 = "127778" + Math.Round(num6, 3).ToString() + "127666";
                            projectionWkt = Sec_data.RewriteSpatialReference(projectionWkt, spatialReference2, spatialReferenceWKT3);
                            shapeFile.WriteWktProjectionFile(projectionWkt);
                        }
                        finally
                        {
                            if (shapeFile != null)
                            {
                                shapeFile.Dispose();
                            }
                        }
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
        /// Cuts pieces off polylineToSplit at each mileage in turn. Each cut keeps list[0] as the
        /// part still to be split and adds list[1] to the result. The last remainder is added at
        /// the end.
        /// </summary>
        public static List<SP_Polyline> SplitPolyline(SP_Polyline polylineToSplit, SP_Polyline referencePolyline, List<double> mileages, Point3d referencePoint, int inflectionMode = 1)
        {
            List<SP_Polyline> result = new List<SP_Polyline>();
            SP_Polyline sp_Polyline = polylineToSplit;
            SP_Polyline item = new SP_Polyline();
            Teigha.DatabaseServices.Polyline polyline = referencePolyline.Polyline(false);
            try
            {
                // Mileages are used in list order, and each one is applied to the remainder left
                // by the previous cut.
                foreach (double mileage in mileages)
                {
                    List<SP_Polyline> list = sp_Polyline.GetSPPolylineDividedByMileage(referencePolyline, mileage, referencePoint);
                    // If a cut does not give exactly two parts, splitting stops and the remaining
                    // mileages are ignored.
                    if (list.Count != 2)
                    {
                        break;
                    }
                    item = list[1];
                    sp_Polyline = list[0];
                    item.AddInflectionPointsToPolyline(inflectionMode);
                    result.Add(item);
                }
                // The remainder is always added, so an empty mileage list returns just the input
                // with its inflection points added.
                sp_Polyline.AddInflectionPointsToPolyline(inflectionMode);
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
        /// Does the same as the SP_Polyline overload, but works on database polylines. The returned
        /// list can contain polylineToSplit itself. Any new polylines it contains are left for the
        /// caller to dispose.
        /// </summary>
        public static List<Teigha.DatabaseServices.Polyline> SplitPolyline(Teigha.DatabaseServices.Polyline polylineToSplit, Teigha.DatabaseServices.Polyline referencePolyline, List<double> mileages, Point3d referencePoint, int inflectionMode = 1)
        {
            List<Teigha.DatabaseServices.Polyline> result = new List<Teigha.DatabaseServices.Polyline>();
            Teigha.DatabaseServices.Polyline polyline = polylineToSplit;
            Teigha.DatabaseServices.Polyline item = new Teigha.DatabaseServices.Polyline();
            foreach (double mileage in mileages)
            {
                // Cuts at a mileage measured along referencePolyline from referencePoint. Anything
                // other than two parts ends the loop.
                List<Teigha.DatabaseServices.Polyline> list = polyline.Divide(referencePolyline, mileage, referencePoint);
                if (list.Count != 2)
                {
                    break;
                }
                item = list[1];
                polyline = list[0];
                item.AddInflectionPointsToPolyline(inflectionMode);
                result.Add(item);
            }
            polyline.AddInflectionPointsToPolyline(inflectionMode);
            result.Add(polyline);
            return result;
        }

        /// <summary>
        /// Splits along a cut line instead of a reference polyline. Unlike the overloads above, the
        /// remainder is added only if its length is positive, so the result can be empty.
        /// </summary>
        public static List<SP_Polyline> SplitPolylineByCutLine(SP_Polyline polylineToSplit, CutLine cutLine, List<double> mileages, Point3d referencePoint, int inflectionMode = 1)
        {
            List<SP_Polyline> list = new List<SP_Polyline>();
            SP_Polyline sp_Polyline = polylineToSplit;
            SP_Polyline sp_Polyline2 = new SP_Polyline();
            foreach (double mileage in mileages)
            {
                // The current remainder is cut again at each mileage. list2[1] is the finished
                // piece and list2[0] carries on.
                List<SP_Polyline> list2 = sp_Polyline.GetSPPolylineDividedByMileage(cutLine, mileage, referencePoint);
                if (list2.Count != 2)
                {
                    break;
                }
                sp_Polyline2 = list2[1];
                sp_Polyline = list2[0];
                sp_Polyline2.AddInflectionPointsToPolyline(inflectionMode);
                list.Add(sp_Polyline2);
            }
            sp_Polyline.AddInflectionPointsToPolyline(inflectionMode);
            // This drops a zero-length remainder, which can be left when the last mileage falls at
            // the end of the line.
            if (sp_Polyline.Mileage > 0.0)
            {
                list.Add(sp_Polyline);
            }
            return list;
        }
    }
}
