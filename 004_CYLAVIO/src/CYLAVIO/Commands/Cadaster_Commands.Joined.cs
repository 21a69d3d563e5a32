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
            internal string ecpUnit => Properties.Settings.Default.apuIndex.ToString();
        }
        private static readonly ClaimsData claims = new ClaimsData();
        private static ClaimsData GetClaimsData() => claims;

        /// <summary>The area unit of the table's row at the index (name, square metres); the
        /// chosen cadaster unit when the table has no such row.</summary>
        private static UnitAPU GetUnitBy(System.Data.DataTable table, int index) => LotTable.GetUnitAPU(table, index);

        /// <summary>Opens the folder the reports are written to.</summary>
        private static void OpenCSVExplorer() => System.Diagnostics.Process.Start(CadasterProject.ExportsFolder);

        // The lot table export's helpers.
        private static int isDRANENIAJobActive(string job) => (int)ATL.CustomerModule;
        /// <summary>The demo is over unless a licence is confirmed.</summary>
        private static bool isDRANENIADemoExpired() => !EntryPoint.LicenseKey;
        private static (Projection, UnitLANNODEX) defineProjection(Document doc) => ConverterScaleLANNODEX(doc);

        /// <summary>The drawing's extended data of the application, kept on its model space, when
        /// it holds a value of the code; null otherwise.</summary>
        private static ResultBuffer getXData(Document doc, string appName, DxfCode code)
        {
            ResultBuffer data = LandInfo.getKmzSelection(appName);
            return data != null && System.Linq.Enumerable.Any(data.AsArray(), v => v.TypeCode == (short)code) ? data : null;
        }
    }
}
