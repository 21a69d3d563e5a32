/*
 * Imports a list of topo points into model space as DBPoint entities within one locked document
 * and one transaction, while a progress window shows progress and can cancel the import. When the
 * view model asks for code-based layers, a layer is created for each distinct point code before
 * any point is drawn. Each point gets xdata with its code and PID, and optionally an
 * extension-dictionary record holding the CSV header. The method returns the 3D extents of the
 * points it added.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using CYLAVIO.Models;
using System;
using System.Windows.Controls;
using LanlaZa.ApplicationServices;
using LanlaZa.DatabaseServices;
using CYLAVIO.ViewModels.Import_VMs;
using CYLAVIO.Settings;

namespace CYLAVIO
{
    public partial class Drawing
    {
        /// <summary>
        /// The layer name defaults to "0" and is used for every point unless code layers are on and
        /// the point has a non-empty code; the returned extents stay default-constructed when no
        /// point is added.
        /// </summary>
        public static Teigha.DatabaseServices.Extents3d drawTopoPoints(List<topoPoint> polys, ImportCSV_VM vm, string layerName = "0")
        {
            Teigha.DatabaseServices.Extents3d result = new Teigha.DatabaseServices.Extents3d();
            bool hasExtents = false;

            // Get current document and database
            Database doc = Application.DocumentManager.MdiActiveDocument.Database;
            string progressTitle = "Topo Points Progress Window";

            // GroupBy keeps one entry per distinct code, so codes A, B, A yield the layers A and
            // B.
            List<string> topoLayers = polys.GroupBy(d => d.code)
                .Select(g => g.Key)
                .ToList();

            // Layers are created here, before the document lock and the transaction below, so the
            // points can be assigned to them in the loop.
            if (vm.cmb_pointCodeLayer)
            {
                topoLayers.ForEach(l => createLayer(l, false, 7));
            }

            // Get the current document and editor and lock the document
            LanlaZa.ApplicationServices.Document acDoc = Application.DocumentManager.MdiActiveDocument;
            // The document must stay locked while the transaction writes to the database; the
            // using block releases the lock after the transaction is disposed.
            LanlaZa.ApplicationServices.DocumentLock acDocLock = acDoc.LockDocument();
            using (acDocLock)
            {
                // Start the transaction
                Teigha.DatabaseServices.Transaction tr = doc.TransactionManager.StartTransaction();
                using (tr)
                {
                    ProgressWindowService Slayer = new ProgressWindowService();
                    using (Slayer)
                    {
                        Slayer.Show(progressTitle);

                        // Open the Block table for read
                        BlockTable acBlkTbl;
                        acBlkTbl = tr.GetObject(doc.BlockTableId, OpenMode.ForRead) as BlockTable;
                        // Open the Block table record Model space for write
                        BlockTableRecord acBlkTblRec;
                        // Model space is opened for write because AppendEntity adds each new point
                        // to it.
                        acBlkTblRec = tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                        // Create a point on each of the topo points
                        int total = polys.Count();
                        int cur = 0;
                        foreach (var p in polys)
                        {
                            // On cancel the method returns before Commit, so the transaction is
                            // disposed without being committed.
                            if (Slayer.IsCancelled) return result;

                            // Create a point
                            Point3d pt;
                            pt = new Point3d(p.x, p.y, p.z);
                            Teigha.DatabaseServices.DBPoint topoPoint = new Teigha.DatabaseServices.DBPoint(pt);
                            // Define its layer

                            try
                            {
                                // Points with an empty or null code fall back to layerName even
                                // when code layers are enabled.
                                if (vm.cmb_pointCodeLayer)
                                {
                                    if (!string.IsNullOrEmpty(p.code))
                                        topoPoint.Layer = p.code;
                                    else
                                        topoPoint.Layer = layerName;
                                }
                                else
                                {
                                    topoPoint.Layer = layerName;
                                }
                            }
                            catch (Teigha.Runtime.Exception)
                            {
                                // A point whose layer cannot be set is skipped entirely: it gets
                                // no xdata, is never appended, does not advance the progress
                                // counter and is left out of the returned extents.
                                continue;
                            }

                            // The first point seeds the extents as a zero-size box, and later
                            // points widen it, so the default zero extents never pull the origin
                            // into the result.
                            if (hasExtents)
                                result.AddPoint(pt);
                            else
                            {
                                result = new Teigha.DatabaseServices.Extents3d(pt, pt);
                                hasExtents = true;
                            }

                            // Add xData
                            Teigha.DatabaseServices.ResultBuffer rb = new Teigha.DatabaseServices.ResultBuffer();
                            // The application name goes first in the buffer, so the code and PID
                            // values that follow belong to that application's xdata.
                            rb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.importCSVApp));

                            if (!string.IsNullOrEmpty(p.code))
                                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, p.code));
                            if (!string.IsNullOrEmpty(p.PID))
                                rb.Add(new TypedValue((int)DxfCode.ExtendedDataInteger32, p.PID));

                            // XData is set before AppendEntity, so the point carries it when it is
                            // added to model space.
                            topoPoint.XData = rb;

                            // Add the new object to the block table record and the transaction
                            ObjectId id = acBlkTblRec.AppendEntity(topoPoint);
                            tr.AddNewlyCreatedDBObject(topoPoint, true);

                            // Every imported point gets its own Xrecord under the key "CSVImport",
                            // and each holds the same header text from the view model.
                            if (vm.cb_imp_att)
                            {
                                var DictionaryId = topoPoint.ExtensionDictionary;
                                if (DictionaryId.IsNull == true)
                                    topoPoint.CreateExtensionDictionary();

                                // prep the created dictionaries
                                DBDictionary dicParcelLayerComments = tr.GetObject(topoPoint.ExtensionDictionary, OpenMode.ForRead) as DBDictionary;

                                // Define the Xrecord.
                                Teigha.DatabaseServices.Xrecord dicParcelLayerComment1 = new Teigha.DatabaseServices.Xrecord();
                                Teigha.DatabaseServices.ResultBuffer dicParcelLayerComment1Data = new Teigha.DatabaseServices.ResultBuffer();
                                dicParcelLayerComment1Data.Add(new Teigha.DatabaseServices.TypedValue((int)Teigha.DatabaseServices.DxfCode.Text, vm.CSVaddHeader));
                                dicParcelLayerComment1.Data = dicParcelLayerComment1Data;

                                dicParcelLayerComments.UpgradeOpen();
                                // The dictionary was opened for read, so UpgradeOpen is needed
                                // before SetAt can write to it.
                                dicParcelLayerComments.SetAt("CSVImport", dicParcelLayerComment1);

                                // The new Xrecord is registered with the transaction only after it
                                // has been stored in the dictionary.
                                tr.AddNewlyCreatedDBObject(dicParcelLayerComment1, true);
                            }

                            cur = cur + 1;
                            // The double division avoids integer truncation to zero, so 3 of 12
                            // gives 25. Skipped points do not advance cur, so the last value can
                            // stay below 100.
                            int per = (int)((double)cur / (double)total * 100);
                            Slayer.UpdateProgress(per);
                        }

                        //closing the window
                        Slayer.Close();

                        // Commit is reached only when the loop finishes without a cancel, and it
                        // keeps all appended points and records.
                        tr.Commit();
                    }
                }

            }

            // The extents cover only the points whose layer could be set.
            return result;
        }
    }
}
