/*
 * Exports a list of COGO points from the active drawing to a file the user picks, either as a
 * shapefile or as KML. Both exports stop with a message when the list is null or empty or when the
 * "myunits" LISP variable is unset. They then read the drawing's projection and unit info through
 * UnitsService and show a save dialog, and cancelling the dialog ends the export without writing
 * anything. The shapefile export rebuilds the unit from the "myunits" entries, edits the unit and
 * false-origin clauses of the projection WKT, and passes the result to OGR2 while a progress
 * window is shown. The KML export passes the projection and unit info to KMLService unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Teigha.DatabaseServices;
using LanlaZa.ApplicationServices;

namespace CYLAVIO.Helpers
{
    public static partial class PointGroupHelper
    {
        public static void ExportPointsToShapeFileUsingDialog(List<Models.PointGroup.CogoPoint> points)
        {
            Document acadDoc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database acadDocDB = acadDoc.Database;

            if (points is null || points.Count == 0)
            {
                MessageBoxResult results = MessageBox.Show("Nothing to Export!", "No Points", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                // A null buffer means the basemap units have not been set, so no dialog is shown
                // and nothing is written.
                ResultBuffer unitBuffer = LispData.AcedGetVar(acadDoc, "myunits", "defaultValue");

                if (unitBuffer == null)
                {
                    MessageBox.Show("Run Create Basemap: myUnits not found");
                }
                else
                {
                    (Models.Projection proj, Models.UnitLANNODEX unitLannodex) = Helpers.UnitsService.GetUnitInfo(acadDoc);

                    // With AddExtension and DefaultExt set, a name typed without an extension gets
                    // ".shp" appended.
                    System.Windows.Forms.SaveFileDialog saveFileDialog = new();
                    saveFileDialog.Title = "Export Points to Shape File";
                    saveFileDialog.Filter = "Shape Files (*.shp)|*.shp";
                    saveFileDialog.DefaultExt = "shp";
                    saveFileDialog.AddExtension = true;
                    System.Windows.Forms.DialogResult dialogResult = saveFileDialog.ShowDialog();
                    if (dialogResult != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                    string exportShpFileName = saveFileDialog.FileName;
                    TypedValue[] units = unitBuffer.AsArray();

                    // The unit name is the text before the first '/' of the first entry, e.g.
                    // "Foot/x" gives "Foot".
                    string unitName = ((string)units[0].Value).Split('/')[0];
                    if (units.Length > 1)
                    {
                        string lannodexName = ((string)units[1].Value).Split('/')[0];
                        string[] convertFactorArr = ((string)units[1].Value).Split('/').Last().Split('<');
                        double mt = Convert.ToDouble(convertFactorArr[0]);
                        unitLannodex = new Models.UnitLANNODEX(lannodexName, mt);
                    }
                    else
                    {
                        // With a single "myunits" entry the factor comes from the drawing's
                        // unit info.
                        unitLannodex = new Models.UnitLANNODEX(unitName, unitLannodex.LANNODEX);
                    }

                    // This projection, built from the "myunits" name, only supplies MetersPerUnit
                    // and the false origins used below. The WKT being edited still comes from
                    // proj.
                    Models.Projection start2d = Models.Projection.CreateProjection(unitName);

                    string oldWkt = "UNIT[\"Meter\",1.0]";
                    string[] extendedArr = {
                        "UNIT[\"",
                        unitLannodex.Name,
                        "\",",
                        unitLannodex.LANNODEX.ToString(),
                        "]"
                    };
                    string newWkt = String.Concat(extendedArr);
                    // The unit clause is replaced in the WKT of the drawing's projection, the
                    // projection the unit info gives, not in the "myunits" unit name; only the
                    // exact text UNIT["Meter",1.0] is matched, and any other spelling leaves the
                    // clause unchanged.
                    string wktString = proj.getCRSWkt().Replace(oldWkt, newWkt);

                    oldWkt = "PARAMETER[\"False_Easting\",0.0]";
                    // False origins are rescaled from the projection's units to the drawing's
                    // units, e.g. 500000 with MetersPerUnit 1 and LANNODEX 0.3048 gives 1640419.948.
                    double falseEasting = start2d.MetersPerUnit / unitLannodex.LANNODEX * start2d.FalseEasting;
                    double falseNorthing = start2d.MetersPerUnit / unitLannodex.LANNODEX * start2d.FalseNorthing;
                    // The value is rounded to three decimals and formatted with the current
                    // culture. Only a false easting written exactly as 0.0 is replaced, so any
                    // other value already in the WKT stays as it is.
                    newWkt = String.Concat("PARAMETER[\"False_Easting\",", Math.Round(falseEasting, 3).ToString(), "]");
                    wktString = wktString.Replace(oldWkt, newWkt);

                    oldWkt = "PARAMETER[\"False_Northing\",0.0]";
                    newWkt = String.Concat("PARAMETER[\"False_Northing\",", Math.Round(falseNorthing, 3).ToString(), "]");
                    wktString = wktString.Replace(oldWkt, newWkt);

                    // Close runs in finally, so the window is shut even when the export throws.
                    // The exception still propagates, and the window is disposed when the using
                    // block ends.
                    using (ProgressWindowService progressWindowService = new())
                    {
                        progressWindowService.Show("Exporting points to shape file...");
                        try
                        {
                            OGR2.ManipulateData.ExportShapeWithPoints(exportShpFileName, points, wktString, progressWindowService);
                        }
                        finally
                        {
                            progressWindowService.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes the same checks as the shapefile export, but leaves through early returns instead
        /// of nested branches.
        /// </summary>
        public static void ExportPointsToKMLUsingDialog(List<Models.PointGroup.CogoPoint> points)
        {
            Document acadDoc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database acadDocDB = acadDoc.Database;

            if (points is null || points.Count == 0)
            {
                MessageBoxResult results = MessageBox.Show("Nothing to Export!", "No Points", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // The buffer only decides whether the export may continue. Its entries are not read
            // here.
            ResultBuffer unitBuffer = LispData.AcedGetVar(acadDoc, "myunits", "defaultValue");

            if (unitBuffer == null)
            {
                MessageBox.Show("Run Create Basemap: myUnits not found");
                return;
            }

            (Models.Projection proj, Models.UnitLANNODEX unitLannodex) = Helpers.UnitsService.GetUnitInfo(acadDoc);

            System.Windows.Forms.SaveFileDialog saveFileDialog = new();
            saveFileDialog.Title = "Export Points to KeyHole Markup File";
            saveFileDialog.Filter = "KML Files (*.kml)|*.kml";
            saveFileDialog.DefaultExt = "kml";
            saveFileDialog.AddExtension = true;
            System.Windows.Forms.DialogResult dialogResult = saveFileDialog.ShowDialog();
            if (dialogResult != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            string exportKmlFileName = saveFileDialog.FileName;
            // The unit comes straight from GetUnitInfo, not from the "myunits" entries as in the
            // shapefile export, so both exports use the same unit only when these two sources
            // agree.
            Services.KMLService.WriteKMLForPoints(exportKmlFileName, points, proj, unitLannodex);
        }
    }
}
