/*
 * Builds drawing entities for a triangulated surface from a list of TriFace faces. It reads the
 * surface name, surface type id and contour id from the xdata in rbFrom, and can keep only the
 * faces whose midpoint lies inside a boundary polygon. It then creates a new xdata buffer holding
 * the name, the centroid and the type fields, and hands the faces, layer, flag table and buffer to
 * TinObjWriter.ImportTinObj. A second helper opens the block table and current space inside a
 * transaction.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;
using System.Collections.Generic;
using CYLAVIO;
using LanlaZa.ApplicationServices;
using System.Windows.Forms;
using CYLAVIO.Models.Topography;
using TriangleNet;
using TriangleNet.Geometry;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal partial class TinCommands2
    {
        /// <summary>
        /// Which ImportTinObj overload is used depends on surfid compared with the
        /// TypeOfTin_Clockwise setting, and a non-empty tinName replaces any name read from xdata.
        /// </summary>
        public static void BuildSurfaceEntities(List<TriFace> tfList, ResultBuffer rbFrom, string layerName, string tinName = "", Point3dCollection polygon = null)
        {
            Document doc = Acaux.TxDoc(AcadDatabase.Active!);

            TypedValue[] values = rbFrom.AsArray();
            // The defaults come from settings and are replaced only when rbFrom carries the longer
            // layout.
            int surfid = (int)CYLAVIO.Settings.SetXdataApps.TypeOfTin_Clockwise;
            bool useContours = (int)CYLAVIO.Settings.SetXdataApps.ProductionContourContours == 1;
            int iD = (int)CYLAVIO.Settings.SetXdataApps.IdContours;
            string surfName = "";

            // In the long layout, the entry at SurfNameXdataIndex is split on the pipe character.
            // The contour id is read only when enough pipe fields exist; otherwise iD keeps its
            // settings default.
            if (values.Length > (int)CYLAVIO.Settings.Etc.SurfNameXdataIndex)
            {
                string[] pipes = CYLAVIO.Utils.UnWrapXdata(values[(int)CYLAVIO.Settings.Etc.SurfNameXdataIndex]).Split(new[] { (char)CYLAVIO.Settings.Etc.XDataPipe }); // pipes[0] == raw name |  pipes[1] == surfID | pipes[2] = IDc
                surfid = Utils.SafeParseToInt(Utils.UnWrapXdata(pipes[(int)Settings.Etc.XdataSurfIdIndexPipe]));
                if (pipes.Length > (int)CYLAVIO.Settings.Etc.XdataIdcContourIndexPipe) iD = Utils.SafeParseToInt(Utils.UnWrapXdata(pipes[(int)Settings.Etc.XdataIdcContourIndexPipe]));
                // surfName receives the whole unwrapped entry, not only the first pipe field.
                surfName = Utils.UnWrapXdata(values[(int)CYLAVIO.Settings.Etc.SurfNameXdataIndex]);
            }
            else
            {
                surfid = (int)CYLAVIO.Settings.SetXdataApps.TypeOfTin_Clockwise;
                // The short layout needs at least three entries in rbFrom, because values[2] is
                // read directly.
                string[] pipes = Utils.UnWrapXdata(values[2]).Split(new[] { (char)CYLAVIO.Settings.Etc.XDataPipe });
                surfName = Utils.UnWrapXdata(pipes[(int)CYLAVIO.Settings.Etc.XdataTinTypeIndexInclConts]);
            }

            // anticw starts true and is never cleared, so the dispatch below has to test both and
            // dtmcw first. For example, a surfid above the clockwise constant sets both; an equal
            // one sets dtmcw.
            bool anticw = true, dtmcw = false, both = false;
            if (surfid < (int)CYLAVIO.Settings.SetXdataApps.TypeOfTin_Clockwise) anticw = true;
            else if (surfid == (int)CYLAVIO.Settings.SetXdataApps.TypeOfTin_Clockwise) dtmcw = true;
            else if (surfid > (int)CYLAVIO.Settings.SetXdataApps.TypeOfTin_Clockwise) both = true;

            // An explicit tinName takes priority over any name found in the xdata.
            if (tinName != "") surfName = tinName;

            // Fixed table of five rows with ten 0/1 entries each. It is passed unchanged to every
            // ImportTinObj call.
            List<List<int>> boxSet = new List<List<int>>();
            boxSet.Add(new List<int>());
            boxSet[0].Add(1);
            boxSet[0].Add(1);
            boxSet[0].Add(1);
            boxSet[0].Add(1);
            boxSet[0].Add(1);
            boxSet[0].Add(1);
            boxSet[0].Add(0);
            boxSet[0].Add(1);
            boxSet[0].Add(0);
            boxSet[0].Add(0);
            boxSet.Add(new List<int>());
            boxSet[1].Add(1);
            boxSet[1].Add(0);
            boxSet[1].Add(0);
            boxSet[1].Add(0);
            boxSet[1].Add(1);
            boxSet[1].Add(0);
            boxSet[1].Add(1);
            boxSet[1].Add(1);
            boxSet[1].Add(0);
            boxSet[1].Add(0);
            boxSet.Add(new List<int>());
            boxSet[2].Add(1);
            boxSet[2].Add(0);
            boxSet[2].Add(1);
            boxSet[2].Add(1);
            boxSet[2].Add(1);
            boxSet[2].Add(1);
            boxSet[2].Add(0);
            boxSet[2].Add(0);
            boxSet[2].Add(1);
            boxSet[2].Add(1);
            boxSet.Add(new List<int>());
            boxSet[3].Add(1);
            boxSet[3].Add(0);
            boxSet[3].Add(0);
            boxSet[3].Add(1);
            boxSet[3].Add(0);
            boxSet[3].Add(1);
            boxSet[3].Add(0);
            boxSet[3].Add(1);
            boxSet[3].Add(0);
            boxSet[3].Add(0);
            boxSet.Add(new List<int>());
            boxSet[4].Add(1);
            boxSet[4].Add(0);
            boxSet[4].Add(1);
            boxSet[4].Add(0);
            boxSet[4].Add(1);
            boxSet[4].Add(0);
            boxSet[4].Add(0);
            boxSet[4].Add(1);
            boxSet[4].Add(0);
            boxSet[4].Add(1);

            // With no polygon, the filtered list is the same list instance as tfList, not a copy.
            List<TriFace> filteredTfList = tfList;
            if (polygon != null && polygon != null)
            {
                // The polygon is converted to a polyline once and reused for every face test.
                Polyline polyline = polygon.AsPolyline();
                List<TriFace> polyFilteredTfList = new List<TriFace>();

                foreach (TriFace tf in tfList)
                {
                    if (polygon != null)
                    {
                        Point3d midPoint = tf.MidPoint();
                        // A face is kept or dropped based on its midpoint alone, so a face that
                        // straddles the boundary follows whichever side its midpoint falls on.
                        if (midPoint.IsInside(polyline))
                        {
                            polyFilteredTfList.Add(tf);
                        }
                    }
                }

                filteredTfList = polyFilteredTfList;
            }

            // The centroid is taken over the filtered faces, so it describes the clipped surface.
            double centX = filteredTfList.CenterX();
            double centY = filteredTfList.CenterY();

            ResultBuffer rbForTin = Acaux.NEWRB();
            // The first entry is the application name itself, followed by the name, the centroid X
            // and Y as strings, and the type fields.
            rbForTin.Add(new TypedValue((int)CYLAVIO.Settings.XdataApps.xDataTinApp, CYLAVIO.Settings.XdataApps.xDataTinApp));
            rbForTin.Add(new TypedValue((int)CYLAVIO.Settings.XdataApps.xDataTinApp, surfName));
            rbForTin.Add(new TypedValue((int)CYLAVIO.Settings.XdataApps.xDataTinApp, centX.ToString()));
            rbForTin.Add(new TypedValue((int)CYLAVIO.Settings.XdataApps.xDataTinApp, centY.ToString()));
            // Joins surfid, the bool (printed as True or False) and iD with pipes. For example, 3,
            // false and 7 give "3|False|7".
            rbForTin.Add(new TypedValue((int)CYLAVIO.Settings.XdataApps.xDataTinApp, $"{surfid.ToString()}|{useContours}|{iD.ToString()}"));
            ResultBuffer zbb = rbForTin;

            ObjectIdCollection retCol = new ObjectIdCollection();

            // both receives the extra flag and surfid. The dtmcw and anticw branches make the same
            // call.
            if (both)
            {
                retCol = TinObjWriter.ImportTinObj(filteredTfList, layerName, boxSet, zbb, true, surfid);
            }
            else if (dtmcw)
            {
                retCol = TinObjWriter.ImportTinObj(filteredTfList, layerName, boxSet, zbb);
            }
            else if (anticw)
            {
                retCol = TinObjWriter.ImportTinObj(filteredTfList, layerName, boxSet, zbb);
            }
        }


        /// <summary>
        /// Opens the block table and the current space for read only, then commits, leaving the
        /// database contents unchanged.
        /// </summary>
        public void UseModelSpace()
        {
            Document doc = Acaux.TxDoc(AcadDatabase.Active!);
            Database db = doc.Database;
            using (Transaction t = db.TransactionManager.StartTransaction())
            {
                BlockTable blktab = (BlockTable)t.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord blk = (BlockTableRecord)t.GetObject(db.CurrentSpaceId, OpenMode.ForRead);
                t.Commit();
            }
        }
    }

}
