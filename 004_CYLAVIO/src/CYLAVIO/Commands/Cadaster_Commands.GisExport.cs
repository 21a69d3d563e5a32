/*
 * Adds two modal commands that export cadastral lots, one to a shapefile and one to a KMZ. Both
 * stop with a message when EntryPoint.LicenseKey is zero. Otherwise they read a selection result
 * buffer whose first value carries the projection text after a '<', and whose optional second and
 * third values give an area string and a distance that pick the unit scale through
 * ConverterScaleLANNODEX. Lots come from PolylineCutter.LoadLotList and the target path from a
 * save dialog. The shapefile command hands the lots straight to PolylineCutter, while the KMZ
 * command projects each lot's vertices and centroid to latitude/longitude before calling
 * BlockAttributeExporter.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Singletons;
using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.KML;
using CYLAVIO.Extensions;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using ICADApp = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Commands
{
  public partial class Cadaster_Commands
  {
    #region Export Lot to ShapeFile

    /// <summary>
    /// Exports the lots loaded by PolylineCutter to a shapefile, passing the raw projection text
    /// and the chosen unit scale.
    /// </summary>
    [Teigha.Runtime.CommandMethod("CYLAVIO", "XLSHP_SP", null, Teigha.Runtime.CommandFlags.Modal, null, "https://help.docs-portal.example/cylavio/docs/spcadhelp/cadester/xlshp/", "Import Raster Image")]
    public static void exportLotToSHP()
    {
      Document document = ICADApp.DocumentManager.MdiActiveDocument;
      Editor editor = document.Editor;
      Database database = ICADApp.DocumentManager.MdiActiveDocument.Database;

      // A zero key only prints the not-activated message; no selection is asked for and
      // CommandFinisher.Finish is not called.
      if (EntryPoint.LicenseKey == 0)
      {
        editor.WriteMessage(MessageCodes.notActivated + SlotHolder076.FormatValue(StringTable.ReadInternedString(23907)));
      }
      else
      {
        ResultBuffer rb = document.GetSelection(MessageCodes.select_single_entity, MessageCodes.entity_select_failed);
        // A null buffer means nothing was selected; the error is reported and the flow still
        // reaches CommandFinisher.Finish below.
        if (rb == null)
        {
          SlotHolder046.ReportError(SlotHolder076.FormatValue(MessageCodes.no_entity_selected));
          RasterImportCommands.RunAcsCommand();
        }
        else
        {
          var array = rb.AsArray();
          var handle = array[0].Value.ToString();

          // Each buffer value must contain a '<', because the part after the first '<' is taken by
          // index 1, and a value without one throws.
          var handleArr = handle.Split('<');
          var handle1 = handleArr[1];


          UnitLANNODEX lannodex;
          // More than two values means an area and distance were supplied, e.g. "x<12.5" parses to
          // a distance of 12.5; double.Parse throws on non-numeric text.
          if (array.Length > 2)
          {
            var handleArr2 = array[1].Value.ToString().Split('<');
            var area = handleArr2[1];
            var lannodexDistArr = array[2].Value.ToString().Split('<');
            var dist = double.Parse(lannodexDistArr[1]);

            ConverterScaleLANNODEX(out lannodex, area, dist);
          }
          else
          {
            // With two or fewer values the scale comes from the parameterless overload.
            ConverterScaleLANNODEX(out lannodex);
          }

          Projection coordinateSys = BlockExporter.ParseProjection(handle1);

          List<Lot> listLot = PolylineCutter.LoadLotList();

          // An empty lot list returns early, so CommandFinisher.Finish is skipped on this path.
          if (listLot.Count == 0)
          {
            SlotHolder046.ReportError(SlotHolder076.FormatValue(MessageCodes.select_entities));
            return;
          }

          SaveFileDialog saveFile = new SaveFileDialog();
          saveFile.Title = SlotHolder076.FormatValue(StringTable.ReadInternedString(180842));
          saveFile.Filter = (FileTypes.shpfile);
          saveFile.FileName = ("Lot for Email.shp");
          DialogResult d = saveFile.ShowDialog();

          // Cancelling the dialog also returns without reaching CommandFinisher.Finish.
          if (d == DialogResult.Cancel)
          {
            return;
          }

          string exportPath = saveFile.FileName;

          // The projection is passed as the string after '<', not as the parsed Projection.
          PolylineCutter.ExportLotsToShapeFile(exportPath, listLot, handle1, lannodex);
        }

        CommandFinisher.Finish();
      }
    }

    #endregion

    #region Export Lot to KMZ
    /// <summary>
    ///  This command exports the Lots into a KMZ summary file.
    /// </summary>

    [Teigha.Runtime.CommandMethod("CYLAVIO", "XLKML_SP", null, Teigha.Runtime.CommandFlags.Modal, null, "https://help.docs-portal.example/cylavio/docs/spcadhelp/cadester/xlkml/", "Import Raster Image")]
    public static void exportLotToKML()
    {
      Document document = ICADApp.DocumentManager.MdiActiveDocument;
      Editor editor = document.Editor;
      Database database = ICADApp.DocumentManager.MdiActiveDocument.Database;


      if (EntryPoint.LicenseKey == 0)
      {
        editor.WriteMessage(MessageCodes.notActivated + SlotHolder076.FormatValue(StringTable.ReadInternedString(23907)));
      }
      else
      {
        // This scale is used only for the unit label text; conversions below use scaleLannodex from the
        // selection.
        var (coordinateSys, lannodex) = ConverterScaleLANNODEX(document);

        // The label uses the unit name from the document-derived scale, so it can differ from
        // scaleLannodex when the selection supplies area and distance.
        var lannodexText = StringTable.ReadInternedString(67880) + lannodex.unitname;

        ResultBuffer rb = document.GetSelection(MessageCodes.select_single_entity, MessageCodes.entity_select_failed);
        if (rb == null)
        {
          SlotHolder046.ReportError(SlotHolder076.FormatValue(MessageCodes.no_entity_selected));
          RasterImportCommands.RunAcsCommand();
        }
        else
        {
          var array = rb.AsArray();
          var handle = array[0].Value.ToString();

          var handleArr = handle.Split('<');
          var handle1 = handleArr[1];

          UnitLANNODEX scaleLannodex;
          // Same parsing as the shapefile command: index 1 of each '<' split, with a distance
          // parse that throws on bad text.
          if (array.Length > 2)
          {
            var handleArr2 = array[1].Value.ToString().Split('<');
            var area = handleArr2[1];
            var lannodexDistArr = array[2].Value.ToString().Split('<');
            var dist = double.Parse(lannodexDistArr[1]);

            ConverterScaleLANNODEX(out scaleLannodex, area, dist);
          }
          else
          {
            ConverterScaleLANNODEX(out scaleLannodex);
          }

          Projection coordinSys = BlockExporter.ParseProjection(handle1);
          List<Lot> allLot = PolylineCutter.LoadLotList();

          if (allLot.Count == 0)
          {
            SlotHolder046.ReportError(SlotHolder076.FormatValue(MessageCodes.select_entities));
            return;
          }

          SaveFileDialog saveFile = new SaveFileDialog();
          saveFile.Title = SlotHolder076.FormatValue(StringTable.ReadInternedString(180941));
          saveFile.Filter = (FileTypes.kmlfile);
          saveFile.FileName = ("Deposit_Plan.kmz");
          DialogResult d = saveFile.ShowDialog();

          if (d == DialogResult.Cancel)
          {
            return;
          }

          string exportPath = saveFile.FileName;
          string pathProj = executablePath;
          string logo = logoName;
          string logoSource = Path.Combine(pathProj, logo);

          // The logo is copied from executablePath beside the output file only when it is not
          // already there; File.Copy throws if the source logo is missing.
          if (File.Exists(Path.Combine(Path.GetDirectoryName(exportPath), logo)) == false)
          {
            File.Copy(logoSource, Path.Combine(Path.GetDirectoryName(exportPath), logo));
          }

          List<KMLLot> kmlLots = new List<KMLLot>();
          // The document lock and transaction stay open while every lot polyline is read.
          using (DocumentLock docLk = document.LockDocument())
          using (Transaction tr = database.TransactionManager.StartTransaction())
          {
            foreach (Lot singleLot in allLot)
            {
              // Each lot's polyline is opened read-only and cloned, and the using block disposes
              // only the clone.
              Polyline pl = (Polyline)tr.GetObject(singleLot.oid, OpenMode.ForRead);
              using (Polyline lotPolyline = pl.Clone() as Polyline)
              {
                #region Polyline
                List<LatLon> lotpoints = new List<LatLon>();

                Polyline extractedEnt = lotPolyline;
                // Closed polylines go through ExtractEnt first, and the vertex loop then works on
                // its result.
                if (extractedEnt.Closed)
                {
                  extractedEnt = ExtractEnt(extractedEnt);
                }

                // Each 2D vertex is projected with the selection scale, giving one LatLon per
                // vertex.
                for (int i = 0; i < extractedEnt.NumberOfVertices; i += 1)
                {
                  double easting = extractedEnt.GetPoint2dAt(i).X;
                  projXY coordTest1 = new projXY(easting, extractedEnt.GetPoint2dAt(i).Y);

                  LatLon midPt = coordTest1.projectPoint(coordinSys, scaleLannodex);
                  lotpoints.Add(midPt);

                }
                // The first vertex is projected again and appended to close the ring, so 4
                // vertices yield 5 points with the last equal to the first.
                double firstEasting = extractedEnt.GetPoint2dAt(0).X;
                projXY firstGrid = new projXY(firstEasting, extractedEnt.GetPoint2dAt(0).Y);

                LatLon firstPt = firstGrid.projectPoint(coordinSys, scaleLannodex);
                lotpoints.Add(firstPt);
                KMLLot kmlLot = new KMLLot(lotpoints, singleLot.lotID, singleLot.area, lannodexText);
                // The centroid is projected the same way and stored as the placemark position for
                // the lot.
                Point3d midPts = extractedEnt.Centroid();
                projXY midGrid = new projXY(midPts.X, midPts.Y, 0);
                LatLon latlonggg = midGrid.projectPoint(coordinSys, scaleLannodex);
                kmlLot.centroid = latlonggg;

                kmlLots.Add(kmlLot);
                #endregion
              }
            }
            // Commit only ends the transaction, since nothing was opened for write.
            tr.Commit();
          }


          // The exporter receives the projected lots together with the parsed projection and the
          // selection scale.
          BlockAttributeExporter.ExportLotsToKmz(exportPath, kmlLots, coordinSys, scaleLannodex);
        }

        CommandFinisher.Finish();
      }
    }
    #endregion
  }
}
