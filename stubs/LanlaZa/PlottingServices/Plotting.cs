// Stand-in for the CAD host's API (LanlaZa.PlottingServices): the plot engine, its information
// and progress dialog. A device is not rebuilt: the stand-in engine draws nothing; plotting to a
// file named .pdf writes a PDF of blank pages of the paper's size (the callers read it back),
// other files are not written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Teigha.DatabaseServices;

namespace LanlaZa.PlottingServices
{
    public enum ProcessPlotState { NotPlotting = 0, ForegroundPlotting = 1 }

    /// <summary>Which message of the progress dialog a text is for (the callers give it as a number).</summary>
    public enum PlotMessageIndex { }

    public enum RefreshCode { All = 0 }

    public static class PlotFactory
    {
        internal static int Plotting;

        /// <summary>Plotting while an engine is between BeginPlot and EndPlot.</summary>
        public static ProcessPlotState ProcessPlotState => Plotting > 0 ? ProcessPlotState.ForegroundPlotting : ProcessPlotState.NotPlotting;

        public static PlotEngine CreatePublishEngine() => new PlotEngine();
    }

    /// <summary>The host's list of plot devices: the stand-in has no device files to read.</summary>
    public static class PlotConfigManager
    {
        public static void RefreshList(RefreshCode refreshCode) { }
    }

    public class PlotConfig
    {
        internal PlotConfig(string deviceName) { DeviceName = deviceName; }
        public string DeviceName { get; }
        public bool IsPlotToFile { get; set; }
    }

    public class PlotInfo : IDisposable
    {
        public ObjectId Layout { get; set; }
        public PlotSettings OverrideSettings { get; set; }
        public PlotConfig ValidatedConfig { get; internal set; }
        public PlotSettings ValidatedSettings { get; internal set; }
        public void Dispose() { }
    }

    public class PlotInfoValidator : IDisposable
    {
        public MatchingPolicy MediaMatchingPolicy { get; set; }

        /// <summary>Settles the settings the plot uses: the overrides, else the layout's own.</summary>
        public void Validate(PlotInfo info)
        {
            var settings = info.OverrideSettings ?? info.Layout.GetObject(OpenMode.ForRead) as PlotSettings;
            info.ValidatedSettings = settings ?? throw new Teigha.Runtime.Exception(Teigha.Runtime.ErrorStatus.InvalidInput);
            info.ValidatedConfig = new PlotConfig(settings.PlotConfigurationName);
        }

        public void Dispose() { }
    }

    public class PlotPageInfo : IDisposable
    {
        public void Dispose() { }
    }

    /// <summary>The progress dialog of a plot: the stand-in host shows no window, it keeps the state.</summary>
    public class PlotProgressDialog : IDisposable
    {
        public PlotProgressDialog(bool isPreview, int numberOfSheets, bool showCancelSheetButton) { }

        public bool IsVisible { get; set; }
        public int LowerPlotProgressRange { get; set; }
        public int UpperPlotProgressRange { get; set; }
        public int PlotProgressPos { get; set; }
        public int LowerSheetProgressRange { get; set; }
        public int UpperSheetProgressRange { get; set; }
        public int SheetProgressPos { get; set; }

        public void set_PlotMsgString(PlotMessageIndex index, string value) { }
        public void OnBeginPlot() { }
        public void OnEndPlot() { }
        public void OnBeginSheet() { }
        public void OnEndSheet() { }
        public void Dispose() { }
    }

    public class PlotEngine : IDisposable
    {
        private bool plotting;
        private string fileName;
        private readonly List<PlotSettings> pages = new List<PlotSettings>();

        public void BeginPlot(PlotProgressDialog plotProgress, object parameters)
        {
            if (!plotting) PlotFactory.Plotting++;
            plotting = true;
        }

        public void BeginDocument(PlotInfo plotInfo, string documentName, object parameters, int copies, bool plotToFile, string fileName)
        {
            this.fileName = plotToFile ? fileName : null;
            pages.Clear();
        }

        public void BeginPage(PlotPageInfo pageInfo, PlotInfo plotInfo, bool lastPage, object parameters)
        {
            pages.Add(plotInfo.ValidatedSettings ?? plotInfo.OverrideSettings ?? plotInfo.Layout.GetObject(OpenMode.ForRead) as PlotSettings);
        }

        public void BeginGenerateGraphics(object parameters) { }
        public void EndGenerateGraphics(object parameters) { }
        public void EndPage(object parameters) { }

        public void EndDocument(object parameters)
        {
            if (!string.IsNullOrEmpty(fileName) && string.Equals(Path.GetExtension(fileName), ".pdf", StringComparison.OrdinalIgnoreCase))
                File.WriteAllBytes(fileName, BlankPdf(pages));
        }

        public void EndPlot(object parameters)
        {
            if (plotting) PlotFactory.Plotting--;
            plotting = false;
        }

        public void Dispose() => EndPlot(null);

        /// <summary>A PDF with one blank page per plotted page, each the size of its paper.</summary>
        internal static byte[] BlankPdf(List<PlotSettings> pages)
        {
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null };
            var kids = new StringBuilder();
            foreach (var page in pages)
            {
                double scale = page.PlotPaperUnits == PlotPaperUnit.Millimeters ? 72 / 25.4 : page.PlotPaperUnits == PlotPaperUnit.Inches ? 72 : 1;
                kids.Append(objects.Count + 1).Append(" 0 R ");
                objects.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0:0.##} {1:0.##}] >>", page.PlotPaperSize.X * scale, page.PlotPaperSize.Y * scale));
            }
            objects[1] = "<< /Type /Pages /Kids [" + kids.ToString().Trim() + "] /Count " + pages.Count + " >>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets) pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
