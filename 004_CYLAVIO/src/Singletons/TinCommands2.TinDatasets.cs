/*
 * Static helpers for working with TIN surfaces in the active drawing. They regenerate a TIN's face
 * entities, build TinDataset records from stored TIN metadata, zoom the view to a set of points,
 * and shift every face of a TIN up or down. In each case the TIN name leads to TinFaceIdCollector
 * face ids or a model-space surface id, which then go to XLSE_DT_Service or are edited in a
 * transaction. The elevation shift updates both the faces and the stored MinZ/MaxZ metadata,
 * keeping the two in step.
 */
using System;
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Helpers;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal partial class TinCommands2
    {
        /// <summary>
        /// Collects the named TIN's face ids, passes them to XLSE_DT_Service.XDataCompleration,
        /// then regenerates the editor so the result is shown on screen.
        /// </summary>
        public static void RegenerateTinEntities(string tinName)
        {
            LanlaZa.ApplicationServices.Document St = Application.DocumentManager.MdiActiveDocument;
            ObjectIdCollection idsCollection = TinFaceIdCollector.GetFaceIds(tinName);
            XLSE_DT_Service.XDataCompleration(idsCollection);
            St.Editor.Regen();
        }

        public static List<TinDataset> LoadTinDatasets()
        {
            List<TinDataset> tinDataSets = new List<TinDataset>();
            // Only the first tuple item, the TIN name, is used; the elevation range is read from
            // the surface itself instead.
            List<(string, double, double)> entries = TinMetadataHelper.ListTinMetadata();
            foreach ((string, double, double) entry in entries)
            {
                ObjectId surfaceId = XLSE_DT_Service.IdAtNameInModelSpace(entry.Item1);
                string layerName = XLSE_DT_Service.GetLayerNameGrabber(surfaceId);
                int colorIndex = XLSE_DT_Service.ColorIndexGrabber(surfaceId);
                (double, double) range = TinExtentsReader.Read(surfaceId);
                double rangeMin = range.Item1;
                double rangeMax = range.Item2;
                TinDataset tinDataset = new TinDataset(entry.Item1, rangeMin, rangeMax);
                tinDataset.ColorIndex = colorIndex;
                tinDataset.LayerName = layerName;
                // The handle lets a dataset be matched back to its drawing entity.
                tinDataset.Handle = surfaceId.Handle;
                tinDataSets.Add(tinDataset);
            }
            return tinDataSets;
        }

        public static void ZoomToPoints(List<Point3d> points, string tinName)
        {
            LanlaZa.ApplicationServices.Document St = Application.DocumentManager.MdiActiveDocument;
            Database Db = St.Database;
            Editor ed = St.Editor;
            // A null or empty license key only writes the message and skips all drawing work.
            if (string.IsNullOrEmpty(CYLAVIO.EntryPoint.LicenseKey))
            {
                ed.WriteMessage(string.Concat(LicenseMessagePrefix, String.Format(error5_81_2)));
            }
            else
            {
                long entityCount = XLSE_DT_Service.CountXdataEntities(Db);
                // A count of zero shows a message box instead of zooming.
                if (entityCount == 0)
                {
                    System.Windows.MessageBox.Show(String.Format(EmptyDrawingMessage));
                }
                else
                {
                    // The xdata app is registered before the extents are computed from the points
                    // and TIN name.
                    XLSE_DT_Service.RegisterXdataApp(CYLAVIO.Settings.XdataApps.xdataXLSECapp);
                    Extents3d extents = XLSE_DT_Service.GetExtents(points, tinName);
                    XLSE_DT_Service.ZoomToExtents(ed, extents);
                }
            }
        }

        public static void ApplyElevationOffset(string XLSEfp, double contourOffset)
        {
            LanlaZa.ApplicationServices.Document St = Application.DocumentManager.MdiActiveDocument;
            Database Db = St.Database;
            Editor ed = St.Editor;
            // Null metadata means the TIN is unknown, so no faces or values change.
            TinMetadataHelper.TinMetadata meta = TinMetadataHelper.ReadTINMetadata(XLSEfp);
            if (meta == null)
            {
                ed.WriteMessage(TinMetadataMissingMessage);
            }
            else
            {
                ObjectIdCollection idsCollection = TinFaceIdCollector.GetFaceIds(XLSEfp);
                if (idsCollection.Count == 0)
                {
                    ed.WriteMessage(NoTinFacesMessage);
                }
                else
                {
                    // Faces are opened for write, so the document is locked; disposing the
                    // transaction without Commit would discard every vertex change.
                    using (DocumentLock Ionkaz = St.LockDocument())
                    {
                        using (Transaction DbTr = Db.TransactionManager.StartTransaction())
                        {
                            foreach (ObjectId objId in idsCollection)
                            {
                                // Objects that are not a Face come back null from the cast and are
                                // skipped.
                                Face face = DbTr.GetObject(objId, OpenMode.ForWrite) as Face;
                                if (face == null)
                                {
                                    continue;
                                }

                                Point3d Int1 = face.GetVertexAt(0);
                                Point3d Int2 = face.GetVertexAt(1);
                                Point3d Int3 = face.GetVertexAt(2);
                                Point3d Int4 = face.GetVertexAt(3);

                                // Only Z changes; with an offset of 2.5, a vertex at (10, 20, 100)
                                // becomes (10, 20, 102.5).
                                Int1 = new Point3d(Int1.X, Int1.Y, Int1.Z + contourOffset);
                                Int2 = new Point3d(Int2.X, Int2.Y, Int2.Z + contourOffset);
                                Int3 = new Point3d(Int3.X, Int3.Y, Int3.Z + contourOffset);
                                Int4 = new Point3d(Int4.X, Int4.Y, Int4.Z + contourOffset);

                                face.SetVertexAt(0, Int1);
                                face.SetVertexAt(1, Int2);
                                face.SetVertexAt(2, Int3);
                                face.SetVertexAt(3, Int4);
                            }
                            DbTr.Commit();
                        }
                    }

                    // The stored range is shifted after the commit so that it matches the faces;
                    // for example, MinZ 100 and MaxZ 140 with an offset of -5 become 95 and 135.
                    meta.MinZ = meta.MinZ + contourOffset;
                    meta.MaxZ = meta.MaxZ + contourOffset;
                    TinMetadataHelper.StoreTINMetadata(meta);
                }
            }
        }
    }
}
