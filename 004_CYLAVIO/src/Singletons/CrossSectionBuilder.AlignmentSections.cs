/*
 * Redraws every cross-section block reference that FindReferencesByXdataValue returns for the
 * chosen alignment. For each one, the code reads numeric settings and a subtype string from the
 * reference's XData and turns the block's polyline vertices into a profile list. It draws a new
 * section with DrawCrossSection and replaces the old reference and its block definition with a
 * newly named block holding the drawn entities. All database edits share one transaction,
 * committed after the loop. The new XData is written in the same slash layout the reader parses,
 * so output from here can be exported again.
 */
namespace Singletons {
    using LanlaZa.EditorInput;
    using Teigha.DatabaseServices;
    using Teigha.Geometry;
    using Teigha.Runtime;
    using CYLAVIO.Settings;
    using CYLAVIO.Models.Topography;
    using CYLAVIO.Other;
    using System;
    using System.Collections.Generic;
    using IC = LanlaZa.ApplicationServices.Application;

    internal partial class CrossSectionBuilder
    {
        /// <summary>
        /// Needs an active document. If the loop throws, the transaction is disposed without
        /// Commit, so none of the erasures or new blocks are kept.
        /// </summary>
        public static void ExportCrossSections(ProfileViewModel viewModel)
        {
            // Get the current document and database
            var doc = IC.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;
            List<ObjectId> allAlignments = FindReferencesByXdataValue(viewModel.AlignmentName);
            List<XSection> xSectionList = new List<XSection>();
            ProgressMeter progMeter = new ProgressMeter();
            string key = Localization.Translate("prog");
            int total = allAlignments.Count;
            int counter = 0;
            double per = 0;
            // The limit is the reference count, so the meter advances once per processed
            // reference.
            progMeter.SetLimit(allAlignments.Count);
            progMeter.Start(Localization.Translate("prog"));
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable blkTbl = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord MS = trans.GetObject(blkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                foreach (ObjectId alignmentId in allAlignments)
                {
                    var blockrefrence = (BlockReference)trans.GetObject(alignmentId, OpenMode.ForRead);
                    var btr = trans.GetObject(blockrefrence.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;

                    Point3d alignInsertionPoint = blockrefrence.Position;
                    ResultBuffer rb = blockrefrence.GetXDataForApplication(XdataApps.xdataXLSECapp);
                    TypedValue[] tpval = rb.AsArray();
                    double ch_start, ch_end, DYU, GRD;
                    string SL;
                    Object ty = tpval[10].Value;
                    if (ty.ToString().Contains("/"))
                    {
                        string[] data = tpval[10].Value.ToString().Split('/');
                        ch_end = double.Parse(data[0]);
                        ch_start = double.Parse(data[1]);
                        DYU = double.Parse(data[2]);
                        GRD = double.Parse(data[3]);
                        SL = data[4];
                    }
                    else
                    {
                        ch_start = double.Parse(tpval[2].Value.ToString());
                        ch_end = double.Parse(tpval[3].Value.ToString());
                        DYU = double.Parse(tpval[6].Value.ToString());
                        GRD = double.Parse(tpval[5].Value.ToString());
                        SL = tpval[4].Value.ToString();
                    }
                    DBObjectCollection alignmentPoints = new DBObjectCollection();
                    blockrefrence.Explode(alignmentPoints);

                    //find design horizontal profile
                    Polyline designElev = new Polyline();
                    // Keeps the first polyline on the profile layer. Failing that, it keeps the
                    // last polyline found, or an empty polyline with no vertices, which leaves
                    // c_profile empty.
                    foreach (DBObject item in alignmentPoints)
                    {
                        if (item is Polyline)
                        {
                            designElev = item as Polyline;
                            if (designElev.Layer == Layers.xSec_Profile_Layer) break;
                        }
                    }

                    List<offElv> c_profile = new List<offElv>();
                    double end_start_vert_Profile;
                    double sta_net;
                    for (int i = 0; i < designElev.NumberOfVertices; i += 1)
                    {
                        // Vertices are converted relative to the insertion point. Y is divided by
                        // ch_end and shifted by ch_start; X is shifted by DYU. Example: insertion
                        // Y 200, vertex Y 250, ch_end 10, ch_start 100 gives (250-200)/10+100 =
                        // 105.
                        sta_net = (designElev.GetPoint2dAt(i).Y - alignInsertionPoint.Y) / ch_end + ch_start;
                        end_start_vert_Profile = designElev.GetPoint2dAt(i).X - alignInsertionPoint.X + DYU;
                        c_profile.Add(new offElv(end_start_vert_Profile, sta_net));
                    }
                    //end profile -------------------------------------------------------------------------------------------------

                    XSection gggg = c_profile.RangeOf(DYU);

                    // Example: end_start 120, ch_start 100 and Scale 10 give a height of 200,
                    // which is then multiplied by maxZ_CoverageRatio.
                    double height = (gggg.end_start - ch_start) * viewModel.Scale;
                    double maxZ_Coverage = height * defaultConstants.maxZ_CoverageRatio;
                    double ground = gggg.ground;
                    double gggg_x = ch_start;

                    gggg.subType = SL;
                    gggg.gradient = GRD;
                    gggg.title = viewModel.Title;
                    gggg.description = viewModel.Description;

                    List<Entity> sectionEntities = DrawCrossSection(gggg, maxZ_Coverage, ground, alignInsertionPoint, gggg_x, viewModel.UnCheck, viewModel.GridInterval, viewModel.UpCheck, viewModel.Scale);

                    Entity entity = (Entity)trans.GetObject(alignmentId, OpenMode.ForRead);
                    entity.UpgradeOpen();
                    entity.Erase();

                    //create new block that xsection will be collect.
                    BlockTableRecord blkRec = new BlockTableRecord();
                    bool searching = true;
                    string newBlkName = "";
                    // The name joins the station with the current millisecond times 1000. If that
                    // name already exists, the loop spins until the millisecond changes and gives
                    // an unused name.
                    while (searching)
                    {
                        int stamp = DateTime.Now.Millisecond * 1000;
                        newBlkName = "DSEG_NET_" + gggg.station.ToString() + ", " + stamp.ToString();
                        if (blkTbl.Has(newBlkName) == false)
                        {
                            searching = false;
                        }
                    }
                    blkRec.Name = newBlkName;
                    blkTbl.UpgradeOpen();
                    ObjectId blkId = blkTbl.Add(blkRec);
                    trans.AddNewlyCreatedDBObject(blkRec, true);

                    foreach (Entity ent in sectionEntities)
                    {
                        ent.TransformBy(Matrix3d.Displacement(Point3d.Origin - alignInsertionPoint));
                        blkRec.AppendEntity(ent);
                        trans.AddNewlyCreatedDBObject(ent, true);
                    }

                    BlockReference PC = new BlockReference(alignInsertionPoint, blkId);
                    ResultBuffer RB = new ResultBuffer();
                    RB.Add(new TypedValue(1001, XdataApps.xdataXLSECapp));
                    RB.Add(new TypedValue(1000, gggg.chainage));
                    RB.Add(new TypedValue(1000, viewModel.Scale.ToString()));
                    RB.Add(new TypedValue(1000, gggg_x.ToString()));
                    RB.Add(new TypedValue(1000, viewModel.GridInterval.ToString()));
                    RB.Add(new TypedValue(1000, viewModel.UpCheck ? "Up" : "NotUp"));
                    RB.Add(new TypedValue(1000, viewModel.UnCheck ? "Un" : "NotUn"));
                    RB.Add(new TypedValue(1000, gggg.baseLevel.ToString()));
                    RB.Add(new TypedValue(1000, viewModel.AlignmentName));
                    RB.Add(new TypedValue(1000, gggg.station.ToString()));
                    RB.Add(new TypedValue(1000, viewModel.Scale.ToString() + "/" + gggg_x.ToString() + "/" + DYU.ToString() + "/" + GRD.ToString() + "/" + SL));
                    MS.AppendEntity(PC);
                    PC.XData = RB;
                    trans.AddNewlyCreatedDBObject(PC, true);

                    btr.UpgradeOpen();
                    btr.Erase(true);

                    xSectionList.Add(gggg);
                    // The percentage is counter/total*100. With 4 references, the first pass
                    // reports 25. DoEvents and UpdateScreen let the UI repaint during a long loop.
                    progMeter.MeterProgress();
                    counter += 1;
                    per = (double)counter / (double)total * 100;
                    ProgressHelper.SetProgressMeterValue(key, per);
                    System.Windows.Forms.Application.DoEvents();
                    IC.UpdateScreen();
                }
                // A single commit covers every section, and Regen then redraws the model space.
                trans.Commit();
                ed.Regen();
            }
            progMeter.Stop();
            if (viewModel.ExportReport)
            {
                // The report receives the sections collected in loop order. It is written only
                // after the commit, so it reflects saved results.
                WriteElevationReportWithOption(viewModel.ReportPath, xSectionList, true);
            }
        }
    }
}
