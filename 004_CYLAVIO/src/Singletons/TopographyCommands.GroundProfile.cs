/*
 * Builds a ground profile from selected drawing points and a baseline polyline. The command stops
 * early on a licence value other than 1, on a database Dimlfac of 96, or on a cancelled prompt. It
 * then registers two xdata apps with their dictionary records and collects points and block
 * inserts. The user picks a polyline or draws one on layer BASELINE, each point's elevation is
 * paired with its distance along that polyline, and the pairs are sorted, saved as a profile and
 * drawn where the user clicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Teigha.Runtime;
using LanlaZa.EditorInput;
using CYLAVIO;
using CYLAVIO.Models;
using CYLAVIO.Settings;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal partial class TopographyCommands
    {
        [CommandMethod("AQPF_SP")]
        public static void CreateProfileFromSelection()
        {
            var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            // Any licence value other than 1 prints a message and returns before anything is
            // registered, selected or drawn.
            if (CYLAVIO.EntryPoint.LicenseKey != 1)
            {

                ed.WriteMessage("\nBASELINE SELECTED...");

                return;
            }
            if (db.Dimlfac == 96)
            {
                ed.WriteMessage("\nPROFILE ALREADY CREATED...");
                return;
            }

            // App registration and dictionary records come before any prompt, so they are written
            // even when the user cancels a later selection.
            CYLAVIO.Utils.checkRegApp(CYLAVIO.Settings.XdataApps.xdataXLSECapp);
            db.AddXrecordsToNOD("XLSEC_INDEX", 3);

            CYLAVIO.Utils.checkRegApp(CYLAVIO.Settings.XdataApps.xDataTinApp);
            db.AddXrecordsToNOD("TINCONNECT", 4);

            // The filter admits only POINT and INSERT entities, which lets the loop below treat
            // every entity that is not a DBPoint as a BlockReference.
            TypedValue[] filList = new TypedValue[1] { new TypedValue((int)DxfCode.Start, "POINT,INSERT") };
            SelectionFilter filter = new SelectionFilter(filList);

            PromptSelectionOptions pso = new PromptSelectionOptions();
            PromptSelectionResult selRes = ed.GetSelection(pso, filter);
            if (selRes.Status != PromptStatus.OK)
                return;

            SelectionSet ss = selRes.Value;

            ObjectId objId;
            PromptEntityOptions Opts = new PromptEntityOptions("INPUT BASELINE.");
            Opts.SetRejectMessage("\n SELECT A POLYLINE!");
            Opts.AddAllowedClass(typeof(Polyline), true);
            Opts.Keywords.Add("Draw");
            Opts.Keywords.Default = "Draw";
            Opts.AllowObjectOnLockedLayer = true;
            PromptEntityResult Res1 = ed.GetEntity(Opts);
            // Cancel ends the command, OK uses the picked polyline, and any other status, such as
            // the Draw keyword, draws a new polyline on layer BASELINE.
            if (Res1.Status == PromptStatus.Cancel) return;
            if (Res1.Status == PromptStatus.OK)
            {
                objId = Res1.ObjectId;
            }
            else
            {
                objId = PolylineCommands2.DrawPolylineOnLayerAlt("BASELINE", null);
            }
            // A null id from the drawing routine also ends the command before any transaction
            // starts.
            if (objId == ObjectId.Null)
            {
                return;
            }

            // The polyline is read in its own transaction and copied for use after it ends; its
            // start and end define the baseline used for the coefficients.
            Polyline _poly;
            using (Transaction polyTrans = db.TransactionManager.StartTransaction())
            {
                _poly = (polyTrans.GetObject(objId, OpenMode.ForRead) as Polyline)?.Clone() as Polyline;
                polyTrans.Commit();
            }
            BaselineCheck.CheckBaselineClosure(_poly);
            ModelPoint firstPoint = new ModelPoint(_poly.StartPoint.X, _poly.StartPoint.Y);
            ModelPoint lastPoint = new ModelPoint(_poly.EndPoint.X, _poly.EndPoint.Y);

            // The baseline is built from the polyline's start and end points only, so intermediate
            // vertices do not affect it.
            baseline _profBase = new CYLAVIO.Models.baseline(firstPoint, lastPoint);
            var pntList = new List<ModelPoint>();

            //add array pnts from dbpoints
            Transaction trans = db.TransactionManager.StartTransaction();
            using (trans)
            {
                BlockTable blkTable = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord blkTableRec = trans.GetObject(blkTable[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;
                foreach (SelectedObject sObj in ss)
                {
                    // Block references contribute their insertion point, so their elevation is the
                    // insert's Z.
                    Entity ent = (Entity)trans.GetObject(sObj.ObjectId, OpenMode.ForRead);
                    if (ent is DBPoint)
                    {
                        #region DEAL WITH AUTOCAD POINT ENTITY
                        DBPoint dbP = ent as DBPoint;
                        pntList.Add(new ModelPoint(dbP.Position.X, dbP.Position.Y, dbP.Position.Z));
                        #endregion DEAL WITH AUTOCAD POINT ENTITY
                    }
                    else
                    {
                        #region GET POINT OFF OF A BLOCK
                        BlockReference blkRef = ent as BlockReference;
                        pntList.Add(new ModelPoint(blkRef.Position.X, blkRef.Position.Y, blkRef.Position.Z));
                        #endregion GET POINT OFF OF A BLOCK
                    }
                }
                trans.Commit();
            }

            foreach (ModelPoint pt in pntList)
            {
                double x = pt.x;
                double y = pt.y;

                pt.Distance = ((_profBase.CoeffA * x) + (_profBase.CoeffB * y) + _profBase.CoeffC) / Math.Sqrt(_profBase.CoeffA * _profBase.CoeffA + _profBase.CoeffB * _profBase.CoeffB);
                // The point is flattened to Z 0 and snapped to the polyline without extension, so
                // points beyond an end map onto that end. For example, on a polyline
                // (0,0)-(10,0)-(10,10), point (12,4,5) snaps to (10,4) and gets a distance of 14.
                Point3d testPt = _poly.GetClosestPointTo(new Point3d(pt.x, pt.y, 0), false);
                pt.Distance = _poly.GetDistAtPoint(testPt);
            }
            // OrderBy is a stable sort, so points at equal distance keep their selection order.
            pntList = pntList.OrderBy(o => o.Distance).ToList();

            List<RdElev> pnts = new List<RdElev>();
            Point2dCollection pnts2D = new Point2dCollection();
            foreach (ModelPoint rp2 in pntList)
            {
                // Each profile entry is the distance along the baseline paired with the point's
                // elevation, so the example point becomes (14, 5).
                RdElev newDxPnt = new RdElev(rp2.Distance, rp2.ZCoordinate);
                pnts2D.Add(new Point2d(rp2.Distance, rp2.ZCoordinate));
                pnts.Add(newDxPnt);
            }

            #region inserting profile points collection on a baseline
            PromptPointOptions ptOpts4 = new PromptPointOptions("INSERT PROFILE AT --->");
            PromptPointResult ptRes4 = ed.GetPoint(ptOpts4);
            // Declining the insertion point returns before the profile is created, so nothing is
            // saved or drawn.
            if (ptRes4.Status != PromptStatus.OK) return;
            // The profile is created and tagged with its xdata values and baseline property before
            // it is drawn at the picked point.
            Profile _profil = ConvertAndSaveProfile2D("X-SECTION", pnts);
            _profil.SetXData(15);
            _profil.SetXData("X-SECTION");
            _profil.PopulateBaselineProperty(0, 0);
            CrossSectionBuilder2.DrawProfile(_profil, ptRes4.Value, true, 0, false, 15);
            #endregion inserting profile points collection on a baseline
        }

    }
}
