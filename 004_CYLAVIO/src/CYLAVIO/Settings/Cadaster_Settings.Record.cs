using CYLAVIO.Models;
using System;
using System.Data;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace CYLAVIO.Settings
{
    // The label settings record of another version, moved here from Cadaster_Settings.cs and left
    // out of the build (see the project file): only NTS_SP (TopographyCommands2) calls readSettings.
    public static partial class Cadaster_Settings
    {
        public static void saveLabelSettings()
        {
            LanlaZa.ApplicationServices.Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            LanlaZa.EditorInput.Editor ed = doc.Editor;

            ResultBuffer XSettings = Teigha.DatabaseServices.Utils.ReturnACAD2004XDataString();

            // Order matters: three "1"/"0" label flags, then the parcel ID, area and edge text
            // style names. Anything that reads this record depends on the same positions.
            XSettings.Add(new TypedValue((int)Teigha.Runtime.NativeDxfCode.SimpleString, placeParcelIdLabels ? "1" : "0"));
            XSettings.Add(new TypedValue((int)Teigha.Runtime.NativeDxfCode.SimpleString, placeAreaLabels ? "1" : "0"));
            XSettings.Add(new TypedValue((int)Teigha.Runtime.NativeDxfCode.SimpleString, placeEdgeLabels ? "1" : "0"));
            XSettings.Add(new TypedValue((int)Teigha.Runtime.NativeDxfCode.SimpleString, TS_PARCEL));
            XSettings.Add(new TypedValue((int)Teigha.Runtime.NativeDxfCode.SimpleString, TS_AREA));
            XSettings.Add(new TypedValue((int)Teigha.Runtime.NativeDxfCode.SimpleString, TS_EDGE));

            // These values are written under CADASTER_SETTINGS_APP_NAME, while readSettings reads
            // from PARAMETERS_APP_NAME.
            Teigha.DatabaseServices.Utils.addXDataStringToDB(doc, XdataApps.CADASTER_SETTINGS_APP_NAME, "CYLAVIO Cadaster Settings", XSettings);
        }

        /// <summary>
        /// Loads layer names, text heights, offsets, decimal places, flags, suffixes and units from
        /// the drawing into the static fields, falling back to defaults where stored values are
        /// empty or match TXT_0_15.
        /// </summary>
        public static void readSettings()
        {

            // An empty stored layer name falls back to the same default used in the field
            // initialiser, so the layer fields are never set to empty here.
            LYR_AREA =
                (Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).LYR_AREA == "")
                ? "Cadaster_Areas" : Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).LYR_AREA;

            LYR_DIM =
                (Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).LYR_DIM == "")
                ? "Cadaster_Dimension" : Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).LYR_DIM;

            LYR_PLOTNUM =
                (Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).LYR_PLOTNUM == "")
                ? "Parcel_IDs" : Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).LYR_PLOTNUM;


            thEdge =
                Convert.ToDouble(Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).thEdge) ==
                Convert.ToDouble(TextStyleComboBox.TXT_0_15) ?
                Convert.ToDouble(TextStyleComboBox.TXT_0_60) :
                Convert.ToDouble(Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).thEdge);

            // An area height equal to TXT_0_15 falls back to TXT_0_45, not to TXT_0_60 as the edge
            // and parcel ID heights do.
            thPlotArea =
                Convert.ToDouble(Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).thPlotArea) ==
                Convert.ToDouble(TextStyleComboBox.TXT_0_15) ?
                Convert.ToDouble(TextStyleComboBox.TXT_0_45) :
                Convert.ToDouble(Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).thPlotArea);

            thPlotNum =
                Convert.ToDouble(Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).thPlotNum) ==
                Convert.ToDouble(TextStyleComboBox.TXT_0_15) ?
                Convert.ToDouble(TextStyleComboBox.TXT_0_60) :
                Convert.ToDouble(Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).thPlotNum);

            // Runs after thEdge is assigned, because an offset equal to TXT_0_15 falls back to
            // half the edge height, e.g. an edge height of 0.6 gives an offset of 0.3.
            EdgeOffset = Convert.ToDouble(Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).EdgeOffset) ==
                Convert.ToDouble(TextStyleComboBox.TXT_0_15) ?
                thEdge / 2.0 :
                Convert.ToDouble(Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).EdgeOffset);



            nodArea = Convert.ToInt32(Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).nodArea);

            nodEdge = Convert.ToInt32(Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).nodEdge);


            // Flags are stored as "0" or "1" text; the text must parse as an integer, and any
            // nonzero value reads as true.
            appendSuperscript = Convert.ToBoolean(Convert.ToInt32(Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).appendSuperscript));
            radiusForArcs = Convert.ToBoolean(Convert.ToInt32(Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).radiusForArcs));

            placeAreaLabels = Convert.ToBoolean(Convert.ToInt32(Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).placeAreaLabels));
            placeEdgeLabels = Convert.ToBoolean(Convert.ToInt32(Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).placeEdgeLabels));
            placeParcelIdLabels = Convert.ToBoolean(Convert.ToInt32(Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).placeParcelIdLabels));

            areaSuffix =
                Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).areaSuffix;

            edgeSuffix =
                Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).edgeSuffix;

            DataTable areaUnits = Utils.getAreaUnits();
            DataTable edgeUnits = Utils.getEdgeUnits();

            // An empty stored edge unit falls back to "m" before the unit table is searched.
            string edgeUnit =
                (Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).Unit == "")
                ? "m" : Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).Unit;

            // This index is handed to getAPU to pick a row of areaUnits, so it is expected to fall
            // within that table.
            int areaUnitIndex = Convert.ToInt32(Teigha.DatabaseServices.Utils.readXDataStringFromDB(LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database, XdataApps.PARAMETERS_APP_NAME).areaUnit);

            apu = Utils.getAPU(areaUnits, areaUnitIndex);
            edgeLANNODEX = Utils.getLANNODEX(edgeUnits, edgeUnit);

        }
    }
}
