/*
 * Recolours every face of one stored TIN and records the chosen display settings, all inside one
 * document lock and one transaction. It finds the TIN's Xrecord by its key in the TIN metadata
 * dictionary and reads the elevation range and placement values from it. Each face then gets a
 * flat colour, a contour-band colour or a colour-ramp colour, in that order of precedence, and is
 * moved to the target layer. The face's TIN xdata and the metadata Xrecord are rewritten with the
 * new settings. Only after the commit does the editor regenerate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsSystem;
using CYLAVIO;
using Teigha.Runtime;
using CYLAVIO.Models.Raster;
using CYLAVIO.Settings;
using CYLAVIO.Helpers;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal partial class TinCommands2
    {
        /// <summary>
        /// Colours the faces of a TIN from the given settings and writes those settings back
        /// to the TIN's Xrecord in the "TIN_METADATA_DICT" dictionary.
        /// </summary>
        /// <param name="adjustmentId">Key of the TIN in the metadata dictionary.</param>
        /// <param name="tin_VM">TIN_Settings_VM being applied (colour mode, contour count and ColorRamp settings).</param>
        public static void ApplyElevationColors(string adjustmentId, TIN_Settings_VM tin_VM)
        {
            // ---- Document/DB/Transaction ----
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            // The layer is made before the lock and transaction begin, so it is created even when
            // one of the early returns below leaves the faces untouched.
            Utils.makeLayer(db, tin_VM.LayerName, ResourceConstants.ReadInt32(226572) != 0, (short)ResourceConstants.ReadInt32(226576));
            using (DocumentLock docLock = doc.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // ---- Locate TIN metadata dictionary ----
                DBDictionary nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                if (!nod.Contains(XdataApps.TINMetadataDictName))
                {
                    // Returning here disposes the transaction without committing, so nothing
                    // changes. Because the return leaves the method, the main window is not
                    // refocused either.
                    return;
                }

                DBDictionary tinDicts = (DBDictionary)tr.GetObject(nod.GetAt(XdataApps.TINMetadataDictName), OpenMode.ForRead);
                if (!tinDicts.Contains(adjustmentId))
                {
                    return;
                }

                // ---- Read TIN metadata record (Z-range and stored settings) ----
                Xrecord dictRecord = (Xrecord)tr.GetObject(tinDicts.GetAt(adjustmentId), OpenMode.ForWrite);
                if (dictRecord is null)
                {
                    return;
                }

                // Every field position in this array comes from ResourceConstants, so the record's
                // layout must match those indices exactly. The same positions are rewritten below.
                TypedValue[] data = dictRecord.Data.AsArray();

                double minz = (double)data[ResourceConstants.ReadInt32(226608)].Value;
                double maxz = (double)data[ResourceConstants.ReadInt32(226612)].Value;
                // The range is used only to space the contour thresholds. If minz equals maxz,
                // every threshold is minz.
                double range = maxz - minz;

                // zmin and zmax are never used for colouring here; they are carried through
                // unchanged into the rewritten record.
                int zmin = (int)data[ResourceConstants.ReadInt32(226616)].Value;
                int zmax = (int)data[ResourceConstants.ReadInt32(226620)].Value;

                // ---- Colour the TIN's faces ----
                ObjectIdCollection tinFaces = TinMetadataHelper.getTriangleIdsByGUIDNoLock(adjustmentId);
                int contourCount = tin_VM.ContourCount;
                // The colour list is built once per call, from the Z range, the contour count and
                // the ramp chosen through the VM's ramp index. It is then indexed by the class
                // that getClass returns for each face.
                List<int> contourColors = ElevationLegend.generateColorsClasses(minz, maxz, tin_VM.ContourCount, ColourRampListSelector.Get(tin_VM.ColorRamps, TinColorRampIndexReader.GetRampIndex(tin_VM)));

                foreach (ObjectId fid in tinFaces)
                {
                    // Ids in the collection that are not Face objects are skipped, so they keep
                    // their layer, colour and xdata.
                    Face face = tr.GetObject(fid, OpenMode.ForWrite) as Face;
                    if (face == null)
                    {
                        continue; // skip non-face entities
                    }

                    if (face.Layer != tin_VM.LayerName)
                    {
                        face.Layer = tin_VM.LayerName;
                    }

                    // Flat colour
                    if (tin_VM.SMC)
                    {
                        face.ColorIndex = ResourceConstants.ReadInt32(226640);
                    }
                    // Contour bands
                    else if (tin_VM.CountourDraw)
                    {
                        List<double> zs = new List<double>(contourCount);
                        double stepQ = range / contourCount;
                        // The upper bound of each band is added, so the last threshold equals
                        // maxz. For example, minz 100, maxz 200 and 4 contours give a step of 25
                        // and thresholds 125, 150, 175 and 200.
                        for (int qz = 0; qz < contourCount; qz += 1) zs.Add(minz + (stepQ * (qz + 1)));
                        int n = ElevationLegend.getClass(face, zs);
                        face.ColorIndex = contourColors[n];
                    }
                    // Elevation colour ramp
                    else if (tin_VM.ColorRampDraw)
                    {
                        // Only the lowest Z of the face's bounding box is used, so a sloping face
                        // is coloured by its lowest corner.
                        Extents3d? extentsQ = face.Bounds;
                        Extents3d ext = extentsQ.Value;
                        Point3d minpt = ext.MinPoint;
                        ElevationColor conv = TerrainCadExporter.CreateElevationColor(minz, maxz, minpt.Z);
                        face.Color = Color.FromRgb(conv.R, conv.G, conv.B);
                    }

                    // Only faces that already carry xdata for the TIN application get the colour
                    // type written. The entry is replaced at a fixed index and the whole buffer is
                    // reassigned, so any other values in it are kept as read.
                    ResultBuffer faceRb = face.GetXDataForApplication(XdataApps.xDataTinApp);
                    if (faceRb != null)
                    {
                        TypedValue[] updated = faceRb.AsArray();
                        updated[ResourceConstants.ReadInt32(226656)] = new TypedValue(ResourceConstants.ReadInt32(226660), tin_VM.ColorType);
                        face.XData = new ResultBuffer(updated);
                    }
                }

                // These placement values are read from the old record before it is overwritten
                // below, so they survive the rewrite unchanged.
                Point3d startpt = new Point3d((double)data[ResourceConstants.ReadInt32(226664)].Value, (double)data[ResourceConstants.ReadInt32(226668)].Value, (double)data[ResourceConstants.ReadInt32(226672)].Value);
                Point3d endpt = new Point3d((double)data[ResourceConstants.ReadInt32(226676)].Value, (double)data[ResourceConstants.ReadInt32(226680)].Value, (double)data[ResourceConstants.ReadInt32(226684)].Value);
                double tinParameter = (double)data[ResourceConstants.ReadInt32(226688)].Value;

                // The same precedence as the face loop applies here: SMC first, then contours. A
                // call with neither flag set stores the value for the ramp case.
                int drawType = tin_VM.SMC
                    ? ResourceConstants.ReadInt32(226700)
                    : tin_VM.CountourDraw ? ResourceConstants.ReadInt32(226696) :
                    ResourceConstants.ReadInt32(226692);
                int storedContourCount = tin_VM.SMC ? ResourceConstants.ReadInt32(226704) : tin_VM.ContourCount;
                // The ramp index is stored only for contour drawing; every other mode stores a
                // constant in its place.
                int palette = tin_VM.CountourDraw ? TinColorRampIndexReader.GetRampIndex(tin_VM) : ResourceConstants.ReadInt32(226708);

                // ---- Write the settings back to the TIN metadata record ----
                Xrecord methodRecord = dictRecord;
                // The array length comes from ResourceConstants. Any slot that no assignment below
                // covers stays a default TypedValue.
                TypedValue[] methodData = new TypedValue[ResourceConstants.ReadInt32(226712)];
                methodData[ResourceConstants.ReadInt32(226716)] = new TypedValue(ResourceConstants.ReadInt32(226720), adjustmentId);
                methodData[ResourceConstants.ReadInt32(226724)] = new TypedValue(ResourceConstants.ReadInt32(226728), tin_VM.ColorType);
                methodData[ResourceConstants.ReadInt32(226732)] = new TypedValue(ResourceConstants.ReadInt32(226736), tin_VM.LayerName);
                methodData[ResourceConstants.ReadInt32(226740)] = new TypedValue(ResourceConstants.ReadInt32(226744), minz);
                methodData[ResourceConstants.ReadInt32(226748)] = new TypedValue(ResourceConstants.ReadInt32(226752), maxz);
                methodData[ResourceConstants.ReadInt32(226756)] = new TypedValue(ResourceConstants.ReadInt32(226760), zmin);
                methodData[ResourceConstants.ReadInt32(226764)] = new TypedValue(ResourceConstants.ReadInt32(226768), zmax);
                methodData[ResourceConstants.ReadInt32(226772)] = new TypedValue(ResourceConstants.ReadInt32(226776), startpt.X);
                methodData[ResourceConstants.ReadInt32(226780)] = new TypedValue(ResourceConstants.ReadInt32(226784), startpt.Y);
                methodData[ResourceConstants.ReadInt32(226788)] = new TypedValue(ResourceConstants.ReadInt32(226792), startpt.Z);
                methodData[ResourceConstants.ReadInt32(226796)] = new TypedValue(ResourceConstants.ReadInt32(226800), endpt.X);
                methodData[ResourceConstants.ReadInt32(226804)] = new TypedValue(ResourceConstants.ReadInt32(226808), endpt.Y);
                methodData[ResourceConstants.ReadInt32(226812)] = new TypedValue(ResourceConstants.ReadInt32(226816), endpt.Z);
                methodData[ResourceConstants.ReadInt32(226820)] = new TypedValue(ResourceConstants.ReadInt32(226824), tinParameter);
                methodData[ResourceConstants.ReadInt32(226828)] = new TypedValue(ResourceConstants.ReadInt32(226832), drawType);
                methodData[ResourceConstants.ReadInt32(226836)] = new TypedValue(ResourceConstants.ReadInt32(226840), storedContourCount);
                methodData[ResourceConstants.ReadInt32(226844)] = new TypedValue(ResourceConstants.ReadInt32(226848), palette);
                methodRecord.Data = new ResultBuffer(methodData);
                tr.Commit();

                // Regen runs after the commit so the redraw shows the new face colours.
                doc.Editor.Regen();
            }
            Application.MainWindow.Focus();
        }
    }
}
