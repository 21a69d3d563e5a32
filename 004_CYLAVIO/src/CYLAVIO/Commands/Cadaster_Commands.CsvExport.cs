/*
 * Exports the drawing's lots to a CSV report in one command. After a license check it loads the
 * lot list, requires a non-null selection, and resolves two units: the projection's linear unit
 * for lengths and coordinates, and an area unit from a point-table row chosen by the claims data.
 * The user then picks one of three modes. Each mode builds rows in memory with the header first:
 * area per lot sorted by lot number; area plus segment lengths and vertex coordinates per lot; or
 * each distinct area with how many lots share it. The rows are written to the chosen file and an
 * explorer is opened.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using System.Collections.Generic;
using System;
using System.Linq;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Models;
using CYLAVIO.Settings;
using CYLAVIO.Helpers;
using CYLAVIO.Extensions;
using System.Windows.Forms;
using Singletons;
using Application = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Commands
{

    public partial class Cadaster_Commands
    {

        [CommandMethod("CYLAVIO", "XLCSV_SP", null, CommandFlags.Modal, null, "https://help.dranenia.com/cylavio/docs/spcadhelp/cadester/xlcsv/", "Import Raster Image")]
        public static void exportLotToCSV()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;
            var db = doc.Database;

            // An empty or null license key ends the command before any lot is loaded or any prompt
            // is shown.
            if (string.IsNullOrEmpty(EntryPoint.LicenseKey))
            {
                ed.WriteMessage("\n" + GetLocalizedMessage("This feature only avaliable at Sketcher Pro."));
                return;
            }

            var drMainPanel = PolylineCutter.LoadLotList();

            // With no lots there is nothing to export, so the user is alerted and no dialog or
            // file is produced.
            if (drMainPanel.Count == 0)
            {
                Alert(GetLocalizedMessage("No lot found.\nEnsure you have at least one closed polyline or rectangle on LOT layer."));
                return;
            }

            ResultBuffer rtbLotCSVError0 = EditorInputHelper.GetSelection(doc, "", "");

            // A null selection alerts the user, runs the other command, and skips the whole export
            // branch.
            if (rtbLotCSVError0 == null)
            {
                Alert(GetLocalizedMessage("Please select only lot, pelan lot or pelan lot number polyline."));
                RasterImportCommands.RunAcsCommand();
            }
            else
            {


                var (proj, unit) = GetCurrentProjection(doc);

                var init0 = "LANNODEX" + GetUnitNamePlural(ref unit);

                // Int32.Parse throws if ecpUnit is not numeric text. The parsed index picks the
                // point-table row that supplies the area unit's label and its square-metre factor.
                var index = Int32.Parse(GetClaimsData().ecpUnit);
                System.Data.DataTable datatable0 = BlockExporter.LoadPointTableLenient();
                UnitAPU drUnitBy = GetUnitBy(datatable0, index);
                // This plural unit name becomes the unit label in every area column header.
                init0 = GetUnitNamePlural(ref drUnitBy);

                var pk1 = new PromptKeywordOptions("\n" + GetLocalizedMessage("Entities Mode"));

                var keywords = new List<string>();

                keywords.Add(GetLocalizedMessage("ecp"));
                keywords.Add(GetLocalizedMessage("pba"));
                keywords.Add(GetLocalizedMessage("ecp_single"));

                // A null result means the prompt was dismissed, so the command stops before the
                // save dialog.
                var keywordsResult = PromptForKeywords(ed, GetLocalizedMessage("Entities Mode"), keywords, xltKeywordIndex);

                if (keywordsResult == null)
                {
                    return;
                }

                var prSaveFile = new SaveFileDialog();
                prSaveFile.Title = GetLocalizedMessage("Save Cadaster Report As");
                prSaveFile.Filter = "Excel CSV file|*.csv";
                prSaveFile.FileName = "Pelan Ukur - Dranenia";

                var dialogResult = prSaveFile.ShowDialog();

                // Only Cancel aborts; any other dialog result goes on with the chosen FileName.
                if (dialogResult == DialogResult.Cancel) return;

                var savePath = prSaveFile.FileName;

                // Each inner list is one CSV row. The header row is added first in every mode.
                List<List<string>> csv_cadaster = new List<List<string>>();

                // csv append LOT details

                if (keywordsResult == GetLocalizedMessage("ecp"))
                {
                    List<string> append_head = new List<string> { GetLocalizedMessage("LOT NO") };
                    
                    append_head.Add(GetLocalizedMessage("LUAS LOT") + " (" + init0 + ")" );
                    
                    csv_cadaster.Add(append_head);

                    // Lot numbers are compared as text, so "10" sorts before "2".
                    var dra_lot0 = drMainPanel.OrderBy(d => GetLot(d)).ToList();

                    foreach (var drlot in dra_lot0)
                    {
                        // Area grows with the square of the linear scale, so the linear factor is
                        // applied twice before dividing by the target unit's square-metre factor.
                        // For example, area 100 with a factor of 2 and a divisor of 4 gives 100 *
                        // 4 / 4 = 100.
                        double areaPelanLOT = Area(drlot) * (ExtractUMUnitConversion(ref unit) * ExtractUMUnitConversion(ref unit)) / GetUAToSqmUnitConversion(ref drUnitBy);

                        List<string> append_body = new List<string>
                        {
                            // LOT NO
                            GetLot(drlot)
                        };
                        
                        // LUAS LOT SELECTED UNIT                      
                        append_body.Add(Math.Round(areaPelanLOT, Cadaster_Settings.nodArea).ToString("F3"));

                        csv_cadaster.Add(append_body);
                    }
                }
                else if (keywordsResult == GetLocalizedMessage("ecp_single"))
                {
                    List<string> append_head = new List<string> { GetLocalizedMessage("LOT NO") };

                    append_head.Add(GetLocalizedMessage("LUAS LOT") + " (" + init0 + ")");
                    append_head.Add(GetLocalizedMessage("SEGMENT LENGTH") + " (" + GetUnitNamePlural(ref unit) + ")");
                    append_head.Add(GetLocalizedMessage("COORDINATES") + " (" + GetUnitNamePlural(ref unit) + ")");

                    csv_cadaster.Add(append_head);

                    // Lots are written in their loaded order, without sorting.
                    foreach (var drlot in drMainPanel)
                    {
                        string tempvalue = "";
                        string temp_a = "";
                        using (var lot0 = drlot.oid.getEntity() as Polyline)
                        {
                            for (int i = 0; i < lot0.NumberOfVertices; i += 1)
                            {
                                var p0 = lot0.GetPoint2dAt(i);
                                // Each vertex appends X, the separator token, Y, and the token
                                // again. The coordinate string therefore ends with a separator
                                // token.
                                string[] arraytemp = new string[] { tempvalue,
                                    Math.Round(p0.X, 3).ToString("F3"), "Field Seperator",
                                    Math.Round(p0.Y, 3).ToString("F3"), "Field Seperator"
                                };
                                tempvalue = string.Concat(arraytemp);
                            }
                            // A closed polyline has one segment per vertex, with the last segment
                            // wrapping back to the start. An open one has one segment fewer. For
                            // example, four vertices give four segments when closed and three when
                            // open.
                            for (int i = 0; i < (lot0.Closed ? lot0.NumberOfVertices : lot0.NumberOfVertices - 1); i += 1)
                            {
                                var segType = lot0.GetSegmentType(i);

                                // Only line and arc segments add a length. Any other segment type
                                // adds nothing, so the list can hold fewer lengths than there are
                                // segments.
                                if (segType == SegmentType.Line)
                                {
                                    var ls = lot0.GetLineSegment2dAt(i);
                                    var temp_b = temp_a;
                                    temp_a = string.Concat(temp_b, Math.Round(ls.Length, 3).ToString("F3"), "Field Seperator");
                                }
                                else if (segType == SegmentType.Arc)
                                {
                                    var ca = lot0.GetArcSegment2dAt(i);
                                    // The arc length is measured between the parameters of its own
                                    // start and end points. This gives the curved distance, not
                                    // the chord.
                                    double arcLength = ca.GetLength(ca.GetParameterOf(ca.StartPoint), ca.GetParameterOf(ca.EndPoint));
                                    var temp_a1 = temp_a;
                                    temp_a = string.Concat(temp_a1, Math.Round(arcLength, 3).ToString("F3"), "Field Seperator");

                                }
                            }

                            double areaPelanLOT = Area(drlot) * (ExtractUMUnitConversion(ref unit) * ExtractUMUnitConversion(ref unit)) / GetUAToSqmUnitConversion(ref drUnitBy);

                            List<string> append_body = new List<string>
                                {
                                    GetLot(drlot)
                                };

                            // This mode rounds to three places regardless of nodArea and uses
                            // default formatting. So 12.5 prints as "12.5", not "12.500".
                            append_body.Add((Math.Round(areaPelanLOT, 3)).ToString());
                            append_body.Add(temp_a);
                            append_body.Add(tempvalue);
                            csv_cadaster.Add(append_body);
                        }

                    }

                }
                else
                {
                    List<string> append_head = new List<string> { GetLocalizedMessage("LUAS LOT") + " (" + init0 + ")" };

                    append_head.Add(GetLocalizedMessage("COUNT"));

                    csv_cadaster.Add(append_head);

                    // Lots are grouped by exact floating-point area, keeping one lot per group.
                    // Areas that differ only in tiny fractions become separate rows.
                    var drMainPanelSorted = drMainPanel.GroupBy(d => Area(d)).Select(g => g.First()).ToList();
                    drMainPanelSorted = drMainPanelSorted.OrderByDescending(d => Area(d)).ToList();

                    foreach (var drlot in drMainPanelSorted) 
                    {
                        var curDRlot = drlot;
                        // Counts every lot whose area equals this group's exactly. For example,
                        // three lots of 500 and one of 300 give rows 500 with 3, then 300 with 1,
                        // because of the descending sort.
                        var drLotSorted = drMainPanel.Where(d => Area(d) == Area(curDRlot)).ToList();
                        
                        double areaPelanLOT = Area(drlot) * (ExtractUMUnitConversion(ref unit) * ExtractUMUnitConversion(ref unit)) / GetUAToSqmUnitConversion(ref drUnitBy);

                        List<string> append_body = new List<string>();

                        append_body.Add((Math.Round(areaPelanLOT, 3)).ToString("F3"));
                        append_body.Add(drLotSorted.Count().ToString());

                        csv_cadaster.Add(append_body);
                    }
                }

                //Create CSV file
                
                PolylineCutter.ExportRowsToCsv(savePath, csv_cadaster, keywordsResult);

                // Runs only after the rows have been handed to the CSV writer.
                OpenCSVExplorer();
            }
        }
    }
}
