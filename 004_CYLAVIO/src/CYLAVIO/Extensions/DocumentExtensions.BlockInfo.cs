/*
 * Reads block and coordinate-system data from a Document's drawing database. getBlockInfo walks
 * the block table inside one transaction and reports progress through the shared
 * ProgressWindowService instance. For each non-anonymous, non-dynamic block it writes a 96x96
 * bitmap thumbnail into thumbnailPath when that file is not already there, and builds a BlockInfo
 * from that path and the block's image data. The two CRS readers parse the same CRS XData record.
 * They read dash-separated entries by fixed position and fall back to a default unit with factor
 * 1.0 when the record is missing or cannot be parsed.
 */
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using Teigha.Runtime;
using Teigha.DatabaseServices;
using CYLAVIO.LanlaZa;
using CYLAVIO.Models.Carto;
using CYLAVIO.Services;
using System.Linq;
using CYLAVIO.Models;

namespace CYLAVIO.Extensions
{
    public static partial class DocumentExtensions
    {
        // Get all information about blocks in DWG
        public static List<BlockInfo> getBlockInfo(this Document doc, string thumbnailPath)
        {
            List<BlockInfo> list = new List<BlockInfo>();
            Teigha.DatabaseServices.Database acCurDb = doc.Database;
            ProgressWindowService poProgressDialog = ProgressWindowService.Instance;
            string strWaintingMessage = $"Collecting block data...";
            // The progress window opens before the transaction starts and is stopped only after a
            // full walk of the table.
            poProgressDialog.StartProgressNoEvent(strWaintingMessage);
            using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
            {
                BlockTable blk = (BlockTable)acTrans.GetObject(acCurDb.BlockTableId, OpenMode.ForRead);
                // The block table is enumerated once just to count it, so the total includes the
                // anonymous and dynamic blocks skipped below, and the bar reaches 100 on the last
                // record.
                int total = blk.Cast<ObjectId>().Count();
                int count = 0;
                poProgressDialog.SetMaxAdvance(total);

                foreach (ObjectId objectId in blk)
                {
                    BlockTableRecord blockRecord = (BlockTableRecord)acTrans.GetObject(objectId, OpenMode.ForWrite);

                    // Exclude Dynamic Block and Anonymous Block
                    if (!blockRecord.IsAnonymous && !blockRecord.IsDynamicBlock)
                    {
                        try
                        {
                            // The file is named thumbnailPath/<block name with
                            // getValidFileName("-") applied>.bmp. An existing file is reused as it
                            // is, so a changed block keeps its old thumbnail.
                            string bmpPath = System.IO.Path.Combine(thumbnailPath, blockRecord.Name.getValidFileName("-") + ".bmp");
                            if (!System.IO.File.Exists(bmpPath))
                            {
                                if (blockRecord.PreviewIcon != null)
                                {
                                    // The callback always returns false, so thumbnail creation is
                                    // never aborted. The bitmap is disposed right after it is
                                    // saved.
                                    using (System.Drawing.Bitmap thumbnail = (System.Drawing.Bitmap)blockRecord.PreviewIcon.GetThumbnailImage(96, 96, () => false, System.IntPtr.Zero))
                                    {
                                        thumbnail.Save(bmpPath);
                                    }
                                }
                                else
                                {
                                    // BestThumbnailImage gives a native bitmap handle. FromHbitmap
                                    // builds a managed Bitmap from it, and the finally block
                                    // releases both even when Save throws.
                                    System.IntPtr btmp = (System.IntPtr)blockRecord.BestThumbnailImage(96, 96, null, System.IntPtr.Zero);
                                    System.Drawing.Bitmap bmp = System.Drawing.Bitmap.FromHbitmap(btmp);
                                    try
                                    {
                                        // A failed save is swallowed, so the block is still added
                                        // below with a path whose file may not exist.
                                        bmp.Save(bmpPath);
                                    }
                                    catch(System.Exception ex)
                                    {
                                        // Do not throw exception
                                    }
                                    finally
                                    {
                                        bmp.Dispose();
                                        NativeMethods.DeleteObject(btmp);
                                    }
                                }
                            }

                            // Image data is looked up by block name in the same database.
                            BlockImageData blockImageData = acCurDb.getBlockImageData(blockRecord.Name);

                            BlockInfo blockInfo = blockRecord.getBlockInfo(bmpPath, blockImageData);
                            list.Add(blockInfo);
                        }
                        catch (System.Exception ex)
                        {
                            // Any failure for one block is written to the command line and the
                            // loop moves on, so that block is left out of the returned list.
                            doc.Editor.WriteMessage(ex.Message + $@" This error occurred with block {blockRecord.Name}");
                        }
                    }

                    // Update progress bar
                    count += 1;
                    // With 50 records, the 10th record sets the advance to 10 / 50 * 100 = 20.
                    double advance = (double)count / total * 100;
                    poProgressDialog.SetAdvance(advance);

                    // Returning here on abort gives back the blocks gathered so far. The using
                    // block disposes the transaction without Commit, and StopProgress below is not
                    // reached.
                    if (poProgressDialog.abort == true)
                    {
                        return list;
                    }
                }
                acTrans.Commit();
            }
            poProgressDialog.StopProgress();

            return list;
        }

        // Get current CRS data from dwg xdata (Projection and UnitLANNODEX)
        public static (Projection projection, UnitLANNODEX unitLANNODEX) getCurrentCRSData(this Document doc)
        {
            // A null buffer means the document has no CRS record under this app name and key.
            ResultBuffer resultBuffer = doc.getXData(ExtendedDataKeys.XDATA_APPNAME_CRS.ToGeneralString(), ExtendedDataKeys.XDATA_PROJECTION.ToGeneralString());

            UnitLANNODEX unitLANNODEX;
            Projection projection = null;
            if (resultBuffer == null)
            {
                // The default case gives a null projection and a unit named by XDATA_UNIT_LANNODEX
                // with factor 1.0.
                unitLANNODEX = new UnitLANNODEX(ExtendedDataKeys.XDATA_UNIT_LANNODEX.ToGeneralString(), 1.0);
                return (projection, unitLANNODEX);
            }

            TypedValue[] arrayTypedValue = resultBuffer.AsArray();
            try
            {
                string[] firstValue = arrayTypedValue[0].Value.ToString().Split('-');
                string name = firstValue[0];
                string[] splitCrsUnitLANNODEX = arrayTypedValue[1].Value.ToString().Split('-');
                string unitLANNODEXName = splitCrsUnitLANNODEX[0];
                // Entry 3 is read as prefix-payload, and the text after the first dash is
                // deserialized into a Projection.
                string[] splitSerialized = arrayTypedValue[3].Value.ToString().Split('-');
                string serialized = splitSerialized[1];
                projection = serialized.toObject<Projection>();

                // If we have all the information
                if (arrayTypedValue.Length > 4)
                {
                    string epsgStr = arrayTypedValue[4].Value.ToString();
                    string[] splitCrsEPSG = epsgStr.Split('-');
                    string epsgName = splitCrsEPSG[0];
                    string epsgValueStr = splitCrsEPSG[1];
                    double epsgCode = double.Parse(epsgValueStr);

                    unitLANNODEX = new UnitLANNODEX(epsgName, epsgCode);
                }
                else
                {
                    // If we do not have all the information
                    // Then we assume we are dealing with WGS84
                    unitLANNODEX = new UnitLANNODEX(ExtendedDataKeys.XDATA_UNIT_LANNODEX.ToGeneralString(), 1.0);
                }
            }
            catch (System.Exception ex)
            {
                // Any out-of-range index, parse failure or deserialize failure above ends here and
                // gives the same result as a missing record.
                projection = null;
                unitLANNODEX = new UnitLANNODEX(ExtendedDataKeys.XDATA_UNIT_LANNODEX.ToGeneralString(), 1.0);
            }
            return (projection, unitLANNODEX);
        }

        // Get current EPSG Code from CRS data from dwg xdata (Projection and UnitLANNODEX)
        public static int getCurrentEPSGCode(this Document doc)
        {
            ResultBuffer resultBuffer = doc.getXData(ExtendedDataKeys.XDATA_APPNAME_CRS.ToGeneralString(), ExtendedDataKeys.XDATA_PROJECTION.ToGeneralString());

            UnitLANNODEX unitLANNODEX;
            Projection projection = null;
            string projectionName = null;
            // This code is returned as it is when there is no CRS record.
            int crsCode = 4326;

            if (resultBuffer == null)
            {
                unitLANNODEX = new UnitLANNODEX(ExtendedDataKeys.XDATA_UNIT_LANNODEX.ToGeneralString(), 1.0);
                return crsCode;
            }

            TypedValue[] arrayTypedValue = resultBuffer.AsArray();
            try
            {
                string[] firstValue = arrayTypedValue[0].Value.ToString().Split('-');
                string name = firstValue[0];
                string[] splitCrsUnitLANNODEX = arrayTypedValue[1].Value.ToString().Split('-');
                // The CRS code is the text after the first dash of entry 1; for example, "X-12"
                // gives 12. It is assigned before the later steps, so a failure further on still
                // keeps it.
                crsCode = int.Parse(splitCrsUnitLANNODEX[1]);
                string[] splitProjectionName = arrayTypedValue[2].Value.ToString().Split('-');
                projectionName = splitProjectionName[0];
                string[] splitSerialized = arrayTypedValue[3].Value.ToString().Split('-');
                string serialized = splitSerialized[1];
                projection = serialized.toObject<Projection>();

                string epsgStr = null;
                // If we have all the information
                if (arrayTypedValue.Length > 3)
                {
                    epsgStr = arrayTypedValue[4].Value.ToString();
                    string[] splitCrsEPSG = epsgStr.Split('-');
                    string epsgName = splitCrsEPSG[0];
                    string epsgValueStr = splitCrsEPSG[1];
                    double epsgCode = double.Parse(epsgValueStr);

                    unitLANNODEX = new UnitLANNODEX(epsgName, epsgCode);
                }
                else
                {
                    // If we do not have all the information
                    // Then we assume we are dealing with WGS84
                    unitLANNODEX = new UnitLANNODEX(ExtendedDataKeys.XDATA_UNIT_LANNODEX.ToGeneralString(), 1.0);
                }
            }
            catch (System.Exception ex)
            {
                // Only crsCode leaves this method. It is 4326 if entry 1 failed to parse, and
                // otherwise the value parsed at that step.
                projection = null;
                unitLANNODEX = new UnitLANNODEX(ExtendedDataKeys.XDATA_UNIT_LANNODEX.ToGeneralString(), 1.0);
            }
            return crsCode;
        }
    }
}
