/*
 * Replaces a cross-section block reference in model space with a freshly drawn one rebuilt from
 * its profile polyline. Numeric parameters come from the old reference's Xdata, and each polyline
 * vertex becomes a distance and elevation pair. DrawCrossSection turns these pairs, held in an
 * XSection, back into entities. The entities go into a new, uniquely named block, the old
 * reference is erased and the new reference gets Xdata. All of this happens in one transaction
 * that is committed before an optional elevation report is written and the database is
 * regenerated.
 */
using LanlaZa.ApplicationServices;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Collections.Generic;
using System;

namespace Singletons
{
    /// <summary>
    /// Rebuilds cross-section blocks from their 2D profile polylines and stores
    /// the section parameters on the new block reference as Xdata.
    /// </summary>
    internal partial class CrossSectionBuilder
    {
        public static void run2DPolylineXsection(ProfileViewModel vm)
        {
            Document curDoc = Application.DocumentManager.MdiActiveDocument;
            Database db = curDoc.Database;
            Point3d insertPoint = vm.InsertionPoint;
            // Nothing opened or created below reaches the drawing unless Commit runs, and the
            // finally block disposes the transaction either way.
            var tr = db.TransactionManager.StartTransaction();
            try
            {
                BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                BlockReference xsec_instance = (BlockReference)tr.GetObject(vm.SectionId, OpenMode.ForRead);

                // Xdata values are taken by position, and index 0 holds the application name, so
                // real values start at index 1.
                ResultBuffer xsecXdata = xsec_instance.GetXDataForApplication(XdataApps.xdataXLSECapp);
                var param = xsecXdata.AsArray();
                double horizontalCoverageDist;
                double verticalExaggerationFactor;
                double maxZCoverageRatio;
                // Two layouts are accepted. When param[1] contains a space, each value is the
                // second space-separated token of entries 3, 5 and 7, so "H 10" gives 10.
                // Otherwise entries 1, 3 and 5 are converted directly.
                if (param[1].Value.ToString().Contains(" "))
                {
                    string[] tempHor = param[3].Value.ToString().Split(new char[] { ' ' });
                    horizontalCoverageDist = Convert.ToDouble(tempHor[1]);
                    string[] tempVer = param[5].Value.ToString().Split(new char[] { ' ' });
                    verticalExaggerationFactor = Convert.ToDouble(tempVer[1]);
                    string[] tempMaxz = param[7].Value.ToString().Split(new char[] { ' ' });
                    maxZCoverageRatio = Convert.ToDouble(tempMaxz[1]);
                }
                else
                {
                    horizontalCoverageDist = Convert.ToDouble(param[1].Value);
                    verticalExaggerationFactor = Convert.ToDouble(param[3].Value);
                    maxZCoverageRatio = Convert.ToDouble(param[5].Value);
                }

                DBObjectCollection ents = new DBObjectCollection();
                xsec_instance.Explode(ents);
                Polyline baseSectionLine = new Polyline();

                // Explode the blockreference and take a copy of the polyline that lies on the profile layer
                foreach (DBObject ent in ents)
                {
                    // The break keeps a clone of the first polyline found on the profile layer.
                    if (ent is Polyline)
                    {
                        baseSectionLine = ent as Polyline;
                        if (baseSectionLine.Layer == Layers.xSec_Profile_Layer)
                        {
                            baseSectionLine = ent.Clone() as Polyline;
                            break;
                        }
                    }
                }
                ents.Dispose();

                // Convert each polyline vertex into a (running distance, elevation) pair
                List<offElv> offElevList = new List<offElv>();
                for (int cntr = 0; cntr < baseSectionLine.NumberOfVertices; cntr++)
                {
                    Point2d vertex = baseSectionLine.GetPoint2dAt(cntr);
                    // Example: with insertion Y 1000, a vertex at Y 1020, a first value of 10 and
                    // a second value of 100, elevation is 20 / 10 + 100 = 102.
                    double elevation = (vertex.Y - vm.InsertionPoint.Y) / horizontalCoverageDist + verticalExaggerationFactor;
                    // Example: insertion X 200, vertex X 235 and StartDistance 500 give a distance
                    // of 535.
                    double distance = vertex.X - vm.InsertionPoint.X + vm.StartDistance;
                    offElevList.Add(new offElv(distance, elevation));
                }
                baseSectionLine.Dispose();

                XSection xSec = new XSection(offElevList, vm.StartDistance);

                // The span above vm.BaseElevation is scaled by vm.VerticalScale and then
                // multiplied by the fixed defaultConstants ratio, not the ratio parsed from Xdata,
                // which is only stored on xSec. Example: MaxZ 110, base 100 and scale 2 give 20
                // before the ratio.
                double sectionHeight = (xSec.MaxZ - vm.BaseElevation) * vm.VerticalScale;
                double drawHeight = sectionHeight * defaultConstants.maxZ_CoverageRatio;
                double drawLength = xSec.Length;
                double baseElevation = vm.BaseElevation;
                xSec.Name = vm.SectionName;
                xSec.Chainage = vm.Chainage;
                xSec.MaxZCoverageRatio = maxZCoverageRatio;

                // The new entities are built before the old reference is erased, and they only
                // enter the database when appended to the block below.
                List<Entity> sectionEntities = DrawCrossSection(xSec, drawHeight, drawLength, insertPoint, baseElevation,
                    vm.IsWidthPreservation, vm.DecimalPlaces, vm.IsLengthPreservation, vm.VerticalScale);

                // Remove the previous cross-section
                Entity oldSection = (Entity)tr.GetObject(vm.SectionId, OpenMode.ForRead);
                // Erase needs write access, so the reference opened for read is upgraded first.
                oldSection.UpgradeOpen();
                oldSection.Erase();

                // Find a block name that is not in use yet
                BlockTableRecord sectionBlock = new BlockTableRecord();
                bool nameTaken = true;
                string blockName = "";
                // The loop retries until the block table lacks the name. The suffix only changes
                // when the clock's millisecond does, so the loop spins while a name is taken.
                // Example: MinZ 12.5 at millisecond 347 gives "XSEC_12.5_347000".
                while (nameTaken)
                {
                    blockName = string.Concat("XSEC_", xSec.MinZ.ToString(), "_", (DateTime.Now.Millisecond * 1000).ToString());
                    if (!bt.Has(blockName))
                        nameTaken = false;
                }
                sectionBlock.Name = blockName;
                // The block table was opened for read, and adding a record requires write access.
                bt.UpgradeOpen();
                ObjectId blockId = bt.Add(sectionBlock);
                tr.AddNewlyCreatedDBObject(sectionBlock, true);

                foreach (Entity ent in sectionEntities)
                {
                    // Shifting each entity by the negative of the insertion point stores block
                    // geometry relative to the origin. Inserting the block at insertPoint then
                    // puts it back where it was drawn.
                    ent.TransformBy(Matrix3d.Displacement(Point3d.Origin - insertPoint));
                    sectionBlock.AppendEntity(ent);
                    tr.AddNewlyCreatedDBObject(ent, true);
                }

                BlockReference newInstance = new BlockReference(insertPoint, blockId);

                // The entries are the application name followed by nine strings. Readers of this
                // Xdata, like the parsing above, take values by position, so the order matters.
                ResultBuffer rb = new ResultBuffer();
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.xdataXLSECapp));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, xSec.Label));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, vm.VerticalScale.ToString()));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, baseElevation.ToString()));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, vm.DecimalPlaces.ToString()));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, vm.IsLengthPreservation ? "true" : "false"));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, vm.IsWidthPreservation ? "true" : "false"));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, xSec.Datum.ToString()));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, vm.Description));
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, xSec.MinZ.ToString()));

                btr.AppendEntity(newInstance);
                newInstance.XData = rb;
                tr.AddNewlyCreatedDBObject(newInstance, true);

                // Committing before the report means a failure while writing it leaves the redrawn
                // section in place.
                tr.Commit();

                // The report receives a one-element list holding only this section.
                if (vm.ExportElevationReport)
                {
                    string reportPath = vm.ReportPath;
                    List<XSection> sections = new List<XSection>();
                    sections.Add(xSec);
                    WriteElevationReportWithOption(reportPath, sections, true);
                }
            }
            finally
            {
                // Disposing without Commit, as after an exception, discards every change made
                // above.
                if (tr != null)
                {
                    tr.Dispose();
                }
            }
            // This line is reached only when no exception escaped, and it regenerates the database
            // so the new block shows.
            Utils.RegenDatabase(db);
        }
    }
}
