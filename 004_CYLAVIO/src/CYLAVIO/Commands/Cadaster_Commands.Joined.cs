// Members the cadaster export commands call on their own class, which no file of the project
// holds; written from their calls.
using System.Collections.Generic;
using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace CYLAVIO.Commands
{
    public partial class Cadaster_Commands
    {
        /// <summary>The map unit of the name and factor the selection carries.</summary>
        private static void ConverterScaleLANNODEX(out UnitLANNODEX lannodex, string name, double factor) => lannodex = new UnitLANNODEX(name, factor);

        /// <summary>The map unit the user chose for the cadaster commands.</summary>
        private static void ConverterScaleLANNODEX(out UnitLANNODEX lannodex) => lannodex = Settings.Cadaster_Settings.lannodex;

        /// <summary>The drawing's projection and map unit.</summary>
        private static (Projection, UnitLANNODEX) ConverterScaleLANNODEX(Document doc)
        {
            var (projection, lannodex, _) = doc.getCurrentCRSFullData();
            return (projection, lannodex);
        }

        /// <summary>A copy of the closed outline without a last vertex that repeats the first.</summary>
        private static Polyline ExtractEnt(Polyline outline)
        {
            var ring = (Polyline)outline.Clone();
            int last = ring.NumberOfVertices - 1;
            if (last > 0 && ring.GetPoint2dAt(last).IsEqualTo(ring.GetPoint2dAt(0))) ring.RemoveVertexAt(last);
            return ring;
        }

        // The CSV export's helpers.
        private static string GetLocalizedMessage(string text) => EntryPoint.readLangValue(text);
        private static void Alert(string message) => Application.ShowAlertDialog(message);
        private static (Projection, UnitLANNODEX) GetCurrentProjection(Document doc) => ConverterScaleLANNODEX(doc);
        private static string GetUnitNamePlural(ref UnitLANNODEX unit) => unit.unitname;
        private static string GetUnitNamePlural(ref UnitAPU unit) => unit.unitname;
        private static double ExtractUMUnitConversion(ref UnitLANNODEX unit) => unit.LANNODEX;
        private static double GetUAToSqmUnitConversion(ref UnitAPU unit) => unit.APU;
        private static double Area(Lot lot) => lot.area;
        private static string GetLot(Lot lot) => lot.lotID;
        private static string PromptForKeywords(LanlaZa.EditorInput.Editor ed, string message, List<string> keywords, int defaultIndex) => ed.getKeywordSelection(message, keywords, defaultIndex);

        /// <summary>The cadaster claim settings: the index of the area unit the reports use.</summary>
        private sealed class ClaimsData
        {
            internal string ecpUnit = "0";
        }
        private static readonly ClaimsData claims = new ClaimsData();
        private static ClaimsData GetClaimsData() => claims;

        /// <summary>The area unit of the table's row at the index (name, square metres); the
        /// chosen cadaster unit when the table has no such row.</summary>
        private static UnitAPU GetUnitBy(System.Data.DataTable table, int index) =>
            table != null && index < table.Rows.Count && table.Columns.Count > 1
                ? new UnitAPU(table.Rows[index][0].ToString(), System.Convert.ToDouble(table.Rows[index][1]))
                : Settings.Cadaster_Settings.apu;

        /// <summary>Opens the folder the reports are written to.</summary>
        private static void OpenCSVExplorer() => System.Diagnostics.Process.Start(CadasterProject.ExportsFolder);
    }
}
