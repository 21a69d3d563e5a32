/*
 * Builds cross-section objects from block references in the drawing, redraws an edited section and
 * writes section labels to text files. CreateXSection explodes a block, takes the polyline on the
 * style's layer, converts its vertices to offset/elevation pairs and passes them to
 * XSection.buildSection. ModifyXSection applies view-model edits to a section, erases the old
 * reference, redraws it and can call ExportLabels. Both export methods deduplicate and re-sort a
 * section's LabelPairs in place before writing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.Helpers;
using CYLAVIO.ViewModels.Topography_VMs;
using Teigha.Geometry;
using static CYLAVIO.Settings.XdataApps;
using TD = Teigha.DatabaseServices;
using TG = Teigha.Geometry;

namespace Singletons
{
    internal partial class CrossSectionBuilder
    {

        public static XSection CreateXSection(TD.ObjectId bRef, TG.Point3d minima, ProfileStyle pStyle, string name, double scale, double minElev, double inplaceElev, string numFormat = "", double eStep = -1)
        {
            var xsect = new XSection();

            var docDatabase = IC.At().datab();
            // The transaction is disposed in the finally block even if reading throws, and Commit
            // runs only when every step before it succeeds.
            var myTrans = docDatabase.TransactionManager.StartTransaction();

            try
            {
                var bt_Defs = myTrans.GetObject(docDatabase.BlockTableId, TD.OpenMode.ForRead) as TD.BlockTable;
                var ms = myTrans.GetObject(bt_Defs[TD.BlockTableRecord.ModelSpace], TD.OpenMode.ForRead) as TD.BlockTableRecord;

                var bRef2 = (TD.BlockReference)myTrans.GetObject(bRef, TD.OpenMode.ForRead);
                var resb = bRef2.GetXDataForApplication(xdataXLSECapp);
                var t = resb.AsArray();
                var yScale = ResourceConstants.ReadDouble(142776);

                var val = new TD.DBObjectCollection();
                bRef2.Explode(val);

                var polyLine = new TD.Polyline();
                // Only a polyline on the layer named by the profile style is used; a polyline on
                // another layer is skipped and the loop moves on.
                foreach (TD.DBObject entity in val)
                {
                    if (entity is TD.Polyline)
                    {
                        if (((TD.Polyline)entity).Layer != pStyle.Name) continue;
                        polyLine = entity.Clone() as TD.Polyline;
                        break;
                    }
                }
                val.Dispose(); //Clean up When you're don't need it anymore.
                var offElvs = new List<offElv>();

                // The start index and step come from ResourceConstants. When no polyline matched
                // the layer, polyLine is still the empty Polyline created above.
                for (var i = ResourceConstants.ReadInt32(142792); i < polyLine.NumberOfVertices; i = i + ResourceConstants.ReadInt32(142796))
                {
                    var pois = polyLine.GetPoint2dAt(i);
                    // Horizontal distance is divided by scale and shifted by minElev; for example
                    // X 120, minima.X 100, scale 2 and minElev 50 give 60.
                    var eR = (pois.X - minima.X) / scale + minElev;
                    pois = polyLine.GetPoint2dAt(i);
                    // Y is taken relative to minima.Y, raised by inplaceElev and lowered by the
                    // style's onTop; for example Y 15, minima.Y 10, inplaceElev 100 and onTop 3
                    // give 102.
                    var nR = pois.Y - minima.Y + inplaceElev - pStyle.onTop;
                    offElvs.Add(new offElv(nR, eR));
                }

                polyLine.Dispose();

                xsect = XSection.buildSection(offElvs, inplaceElev);

                xsect.Name = name;
                xsect.Yscale = yScale;
                xsect.Xscale = scale;
                xsect.FontStyle = pStyle;
                xsect.DynamicVerticalOffset = ResourceConstants.ReadDouble(142800);
                myTrans.Commit();
            }
            finally
            {
                myTrans.Dispose(); //Clean up When you're don't need it anymore.
            }

            return xsect;
        }

        public static void ModifyXSection(Profile_Modify_VM profileVm)
        {
            var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var docDatabase = doc.Database;
            var xsect = profileVm.Section;
            var fontSize = profileVm.FontSize;
            var insertionPoint = profileVm.InsertionPoint;

            // The profile is assigned before the old reference is erased and redrawn, so
            // DrawProfile works from the updated section.
            xsect.AssignProfile(profileVm.ProfileStyle.Profile, profileVm.ProfileOffset);
            xsect.FontStyle = profileVm.ProfileStyle;
            xsect.FontStyle.FontSize = fontSize;
            EntityHelper.Erase(profileVm.ProfileRef);
            xsect.Name = profileVm.Name;
            xsect.NumberFormat = profileVm.NumberFormat;
            xsect.Yscale = profileVm.VerticalScale;

            DrawProfile(xsect, insertionPoint, profileVm.Layer, profileVm.VerticalScale);
            if (profileVm.DrawLabels)
            {
                // LabelText is passed as the output file path.
                ExportLabels(xsect, profileVm.LabelText);
            }

            // Regenerates the display after the erase and redraw.
            EntityHelper.Regen(docDatabase);
        }

        public static void ExportLabels(XSection exPortSection, string filepath)
        {
            try
            {
                var pipeObject = exPortSection;
                // Keeps the first pair for each LeftElevRange, then orders by LeftOffSet from high
                // to low; for example (2, 5), (4, 5) and (1, 7) become (2, 5) then (1, 7). The
                // section's own LabelPairs list is replaced.
                pipeObject.LabelPairs = pipeObject.LabelPairs.GroupBy(pr => pr.LeftElevRange).Select(lp => lp.First()).ToList();
                pipeObject.LabelPairs = pipeObject.LabelPairs.OrderByDescending(o => o.LeftOffSet).ToList();
                var alongOffset = pipeObject.AlongOffset.ToString();
                using (var streamWriter = new StreamWriter(filepath))
                {
                    foreach (var label in exPortSection.LabelPairs)
                    {
                        // Writes lines such as "12.5 - 2.0000, 5.0000", with four decimals
                        // formatted in the current culture.
                        var item = string.Format("{0} - {1}, {2}", alongOffset, label.LeftOffSet.ToString("F4"), label.LeftElevRange.ToString("F4"));
                        streamWriter.WriteLine(item);
                    }
                    streamWriter.Close();
                }
            }
            catch (IOException ex)
            {
                Logger.Log("IOException, " + "\n" + ex.Message);
            }
        }

        /// <summary>
        /// Writes the labels of every section into one file, in list order, with no separator
        /// between sections and no along-offset prefix.
        /// </summary>
        public static void ExportAllLabels(List<XSection> exPortSections, string filepath)
        {
            try
            {
                using (var streamWriter = new StreamWriter(filepath))
                {
                    foreach (var item4 in exPortSections)
                    {
                        // Each section's LabelPairs is deduplicated and sorted just as in
                        // ExportLabels, changing the sections passed in.
                        item4.LabelPairs = item4.LabelPairs.GroupBy(pr => pr.LeftElevRange).Select(lp => lp.First()).ToList();
                        item4.LabelPairs = item4.LabelPairs.OrderByDescending(o => o.LeftOffSet).ToList();
                        foreach (var item5 in item4.LabelPairs)
                        {
                            var item6 = string.Format("- {0}, {1}", item5.LeftOffSet.ToString("F4"), item5.LeftElevRange.ToString("F4"));
                            streamWriter.WriteLine(item6);
                        }
                    }
                    streamWriter.Close();
                }
            }
            catch (IOException ex)
            {
                Logger.Log("IOException, " + "\n" + ex.Message);
            }
        }
    }
}
