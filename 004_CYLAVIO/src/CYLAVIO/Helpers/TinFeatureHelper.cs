/*
 * Provides three terrain commands that take a TIN surface and work on the active drawing: a cross
 * section along a line, a profile along a polyline, and draping chosen entities onto the
 * triangles. Each command runs the same guards in the same order. It stops when the license key is
 * empty, then stops when the database holds no xdata entities, and then registers the xdata
 * application names before any entity is created. After that, each command hands the user's input
 * to a builder or, for draping, works out elevations itself inside one locked transaction. The
 * only state shared between calls is the keyword index kept in TopographyCommands.LastResultIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using Singletons;
using CYLAVIO.Extensions;
using ResMgr = CYLAVIO.Views.LanguageManager;
namespace CYLAVIO.Helpers
{
    public static class TinFeatureHelper
    {
        /// <summary>
        /// Perform a quick cross section to the selected line.
        /// </summary>
        /// <param name="tds">TinDataset is the DTM selected for operation.</param>
        public static void QuickCrossSection(TinDataset tds)
        {
            // Everything works on the active document, so with no open drawing there is nothing to
            // act on.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // An empty or null key ends the command with a message on the command line, before the
            // database is touched.
            if (string.IsNullOrEmpty(EntryPoint.LicenseKey))
            {
                ed.WriteMessage("\n" + ResMgr.GetString("This feature is not available in CADopia-V custom."));
                return;
            }

            // A count of zero shows a modal alert and returns, so no app name is registered and no
            // jig starts.
            long entCount = XLSE_DT_Service.CountXdataEntities(db);
            if (entCount == 0)
            {
                Application.ShowAlertDialog(ResMgr.GetString("XData entity not found."));
                return;
            }

            //add regapp
            Utils.AssureRegApp(XdataApps.xdataXLSECapp);

            //get Line
            Line line = CYLAVIO.JIGS.LineJigger.Jig();
            if (line == null) return;
            // A zero-length line has no direction to cut along, so it is rejected before the
            // builder is called.
            if (line.Length == 0.0)
            {
                ed.WriteMessage("\n" + ResMgr.GetString("The length of the line is zero."));
                return;
            }

            // The builder only gets the copy's two endpoints, so the section follows the jigged
            // line from start to end.
            Line clone = line.Clone() as Line;
            CrossSectionBuilder.CreateCrossSectionFromTin(clone.StartPoint, clone.EndPoint, tds);
        }

        /// <summary>
        /// Perform a quick profile line to the selected polyline.
        /// </summary>
        /// <param name="tds">TinDataset is the DTM selected for operation.</param>
        public static void QuickProfile(TinDataset tds)
        {
            // Runs the same guard sequence as the cross-section command, but takes a polyline
            // instead of a line.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            if (string.IsNullOrEmpty(EntryPoint.LicenseKey))
            {
                ed.WriteMessage("\n" + ResMgr.GetString("This feature is not available in CADopia-V custom."));
                return;
            }

            long entCount = XLSE_DT_Service.CountXdataEntities(db);
            if (entCount == 0)
            {
                Application.ShowAlertDialog(ResMgr.GetString("XData entity not found."));
                return;
            }

            //add regapp
            Utils.AssureRegApp(XdataApps.xdataXLSECapp);

            //get Polyline
            ObjectId targetPolyline = ObjectId.Null;
            // Only Polyline entities can be picked, and the Draw keyword is the default, so
            // pressing Enter takes the drawing path.
            PromptEntityOptions peo = new PromptEntityOptions("\n" + ResMgr.GetString("Please select a polyline."));
            peo.SetRejectMessage("\n" + ResMgr.GetString("Only a polyline can be selected."));
            peo.AddAllowedClass(typeof(Polyline), true);
            peo.Keywords.Add("Draw");
            peo.Keywords.Default = "Draw";
            peo.AllowNone = false;

            PromptEntityResult per = ed.GetEntity(peo);
            // A cancel ends the command without drawing or building anything.
            if (per.Status == PromptStatus.Cancel) return;
            if (per.Status == PromptStatus.OK)
            {
                targetPolyline = per.ObjectId;
            }
            else //PromptStatus.Other
            {
                // Any status other than OK or Cancel, such as the Draw keyword, lets the user draw
                // a new open polyline in model space instead.
                targetPolyline = PolylineCommands2.AddOpenPolylineToModelSpace(true);
            }
            // If no polyline id came back, for example because drawing was abandoned, no profile
            // is built.
            if (targetPolyline != ObjectId.Null)
            {
                //Extract Profile
                CrossSectionBuilder2.CreateProfileFromTin(targetPolyline, tds);
            }
        }

        /// <summary>
        /// コマンドの机能：
        /// 三次元ポリライン、三次元スプライン、二次元ポリライン、二次元スプライン、円、楕円、点、
        /// ブロック参照、文字オブジェクトを選択して、
        /// 地形の三角形内の任意のポイントに投影された標高値を生成する。
        /// </summary>
        public static void ProjectPolylineFromTin(TinDataset tds)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            if (string.IsNullOrEmpty(EntryPoint.LicenseKey))
            {
                ed.WriteMessage("\n" + ResMgr.GetString("This feature is not available in CADopia-V custom."));
                return;
            }

            long entCount = XLSE_DT_Service.CountXdataEntities(db);
            if (entCount == 0)
            {
                Application.ShowAlertDialog(ResMgr.GetString("XData entity not found."));
                return;
            }

            //add regapp
            Utils.AssureRegApp(XdataApps.xdataXLSECapp);
            // The TIN application name is registered as well, which the other two commands do not
            // do.
            Utils.AssureRegApp(XdataApps.xDataTinApp);

            // The DXF start filter limits the pick to these eight entity types; on a cancelled or
            // empty pick, Value is null and the command returns.
            SelectionSet ss = ed.GetSelection(new SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, "LWPOLYLINE,LINE,SPLINE,CIRCLE,ELLIPSE,TEXT,INSERT,POINT") })).Value; //プロジェクション解析対象の図形の選択
            if (ss == null) return;
            ObjectId[] idarray = ss.GetObjectIds();

            //引数設定
            bool erase = false; //投影完了後に、元の図形を消去するか否か

            List<string> kwl = new List<string>();
            kwl.Add(ResMgr.GetString("Half way."));
            kwl.Add(ResMgr.GetString("Top."));

            string prompt = "\n" + ResMgr.GetString("How to use input polyline ?");
            // The prompt's default comes from the index saved by the last run, so a repeated
            // command offers the previous choice.
            string kw = ed.getKeywordSelection(prompt, kwl, TopographyCommands.LastResultIndex);
            if (kw == null) return;
            // Choosing "Half way." sets erase, so each original that is processed without a skip
            // is erased after its draped copy is added; "Top." keeps the originals.
            erase = kw == ResMgr.GetString("Half way.");
            // Saves the chosen index so it can be the default next time; a null keyword has
            // already returned above.
            TopographyCommands.LastResultIndex = kwl.IndexOf(kw);

            // Triangles are read by the dataset's drawing file before the lock and the
            // transaction, and they are used for every selected entity.
            ObjectIdCollection tinIds = TinMetadataHelper.getTriangleIdsByGUIDNoLock(tds.drawingFile);
            List<TriFace> faceList = tinIds.getListOfTRIs(0.0);
            // The lock wraps the write transaction, so model space can be changed while the
            // command runs.
            using (DocumentLock docLock = doc.LockDocument())
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    BlockTableRecord btr = tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite) as BlockTableRecord;
                    // 選択された全ての図形を処理
                    foreach (ObjectId objID in idarray)
                    {
                        //エンティティ情報を取得
                        Entity ent = tr.GetObject(objID, OpenMode.ForRead) as Entity;

                        if (ent is Polyline || ent is Spline || ent is Line || ent is Circle || ent is Ellipse) //投影対象２次元３次元線分, 投影対象円
                        {
                            // This empty polyline is replaced in each branch below; it only stays
                            // empty if none of the five type checks matches.
                            Polyline curPoly = new Polyline();
                            if (ent is Polyline)
                            {
                                // Cloning leaves the original unchanged, so erasing it later does
                                // not touch the curve being profiled.
                                curPoly = ent.Clone() as Polyline; //ポリライン取得
                            }
                            else if (ent is Line)
                            {
                                curPoly = ent.ConvertToPOlyline(); //直線をポリラインに変換取得
                            }
                            else if (ent is Spline)
                            {
                                Spline spline = (Spline)ent;
                                if (spline.Closed == true) continue; //閉曲線は解析対象としない
                                curPoly = ent.ConvertToPOlyline(); //スプラインをポリラインに変換
                            }
                            else if (ent is Circle)
                            {
                                Circle circle = (Circle)ent;
                                // For example, a circle of radius 10 becomes 64 chords of about
                                // 0.98 each (2·10·sin(π/64)).
                                curPoly = circle.ToPolyline(64); //64多角形で近似
                            }
                            else if (ent is Ellipse)
                            {
                                Ellipse ellipse = (Ellipse)ent;
                                curPoly = ellipse.ConvertToPOlyline(); //楕円をポリラインに変換
                            }

                            Point3dCollection pts = new Point3dCollection();
                            // Only triangles that meet the curve are passed on, so the profile is
                            // not evaluated against the whole surface.
                            List<TriFace> pmlnList = faceList.Where(f => f.doesIntersect(curPoly)).ToList();

                            // The profile is named from the dataset, so a dataset named A gives
                            // "XLS_A_PROF".
                            LPROFILE lpf = new LPROFILE("XLS_" + tds.Name + "_PROF", curPoly); //縦断平面線形データ作成
                            lpf.evaluateOffElevPairsFromTin(pmlnList);//縦断平面に接触する三角形群取得

                            pts = lpf.toPoint3DCollection(); //ポリライン図形の三次元座標配列生成
                            // At least two points are needed to build a 3D polyline, and skipping
                            // here also keeps the original from being erased.
                            if (pts.Count <= 1) continue; //線分で無い場合は投影しない

                            Polyline3d poly3d = pts.get3dPolyline();
                            // Color index 1 marks every draped result, as do the point, text and
                            // block branches below.
                            poly3d.ColorIndex = 1;
                            btr.AppendEntity(poly3d);
                            tr.AddNewlyCreatedDBObject(poly3d, true);
                        }
                        else if (ent is DBText || ent is BlockReference || ent is DBPoint) //投影対象文字、 投影対象ブロック参照
                        {
                            // Each of the three branches below sets this from the entity's own
                            // position before looking up a face.
                            Point2d point0 = new Point2d();
                            if (ent is DBPoint)
                            {
                                DBPoint dbPoint = ent as DBPoint;
                                Point3d offset = dbPoint.Position;
                                point0 = new Point2d(offset.X, offset.Y); //オフセット位置を設定
                                TriFace face = faceList.getPointTriFace(point0); //原点 (origin) を含む三角形を探す
                                // A point outside every triangle is skipped and, like a curve
                                // with no profile, not erased; the others are still draped.
                                if (face == null) continue;
                                // The new elevation is the face's Z at the point's XY, and X and Y
                                // are kept unchanged.
                                double h = face.getZ(point0); // Ｚ座標を計算する。

                                Point3d p = new Point3d(dbPoint.Position.X, dbPoint.Position.Y, h); // 投影後の点位置

                                DBPoint point = new DBPoint(p);
                                point.ColorIndex = 1;
                                btr.AppendEntity(point);
                                tr.AddNewlyCreatedDBObject(point, true);
                            }
                            else if (ent is DBText)
                            {
                                // The text is cloned, moved and appended as a new entity, so the
                                // original stays unless erase removes it.
                                DBText dbText = ent.Clone() as DBText;
                                Point3d offset = dbText.Position;
                                point0 = new Point2d(offset.X, offset.Y); //オフセット位置を取得
                                TriFace face = faceList.getPointTriFace(point0); //原点 (origin) を含む三角形を探す
                                // As with points, a text outside the surface is skipped.
                                if (face == null) continue;
                                double h = face.getZ(point0); // Ｚ座標を計算する。

                                Point3d p = new Point3d(dbText.Position.X, dbText.Position.Y, h); // 投影後の点位置

                                dbText.Position = p; //投影位置へ移動
                                dbText.ColorIndex = 1;
                                btr.AppendEntity(dbText);
                                tr.AddNewlyCreatedDBObject(dbText, true);
                            }
                            else if (ent is BlockReference)
                            {
                                BlockReference brf = ent.Clone() as BlockReference;
                                // Unlike curves, the block search uses the full face list without
                                // filtering.
                                List<TriFace> pmlnList = faceList;
                                Point3d offset = brf.Position; // オフセット位置
                                Point2d point2d = new Point2d(offset.X, offset.Y);

                                TriFace face = pmlnList.getPointTriFace(point2d); //原点 (origin) を含む三角形を探す
                                // As with points, a block outside the surface is skipped.
                                if (face == null) continue;

                                double h = face.getZ(point2d); // Z 座標を計算する。
                                Point3d p = new Point3d(brf.Position.X, brf.Position.Y, h); // 投影後の点位置
                                // Only the insertion point gets the surface elevation, and the
                                // block is not scaled or rotated.
                                brf.Position = p; //移動
                                brf.ColorIndex = 1;
                                btr.AppendEntity(brf);
                                tr.AddNewlyCreatedDBObject(brf, true);

                            }
                        }
                        // 投影後の入力された図形データを削除するか否かの動作モード
                        if (erase)
                        {
                            // The entity was opened for read, so it has to be upgraded before
                            // Erase can be called.
                            ent.UpgradeOpen();
                            ent.Erase();//図形データ消去
                        }
                    }
                    // Commit writes all draped copies and erasures together, and an exception
                    // before this point leaves the drawing unchanged.
                    tr.Commit();
                }
            }
        }
    }
}
