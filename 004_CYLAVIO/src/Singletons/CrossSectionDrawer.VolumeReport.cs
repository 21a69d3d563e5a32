/*
 * Writes topography results to text files: per-station section volumes and per-point cut/fill
 * records as one formatted line per item, and a cut/fill volume summary as a header followed by
 * label/value lines. The two list writers take their data and target path as arguments and report
 * I/O failures only to the console. The summary writer reads surface names and its output path
 * from the view model and reports success or failure in a message box. The methods share no state,
 * and each one opens, overwrites and closes its own file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal partial class CrossSectionDrawer
    {
        /// <summary>
        /// Each volume becomes one line from a single format string filled with station, area and
        /// volume in that order, and an empty list produces an empty file.
        /// </summary>
        public static void WriteVolumeRows(
            List<SectionVolume> volumes,
            string filePath)
        {
            try
            {
                var path = filePath;
                // A StreamWriter opened on a path creates or truncates the file, and using closes
                // it even if the loop throws, so a failure midway leaves the lines already
                // written.
                using (StreamWriter writer = new StreamWriter(path))
                {
                    var items = volumes;
                    foreach (var volume in items)
                    {
                        double station = volume.Station;
                        double area = volume.Area;
                        double total = volume.Volume;
                        string line = string.Format(StringTable.ReadInternedString(138296), station, area, total);
                        writer.WriteLine(line);
                    }
                }
            }
            catch (IOException ex)
            {
                // Only IOException and its subclasses are caught, so other failures such as
                // UnauthorizedAccessException reach the caller.
                Console.WriteLine(string.Concat(StringTable.ReadInternedString(125577), ex.Message));
            }
        }
        /// <summary>
        /// Works like WriteVolumeRows, but each record supplies five values in the order X, Y,
        /// ExistingZ, DesignZ, Difference, passed to the format call as an object array.
        /// </summary>
        public static void WriteCutFillRecords(
            System.Collections.ObjectModel.ObservableCollection<CYLAVIO.Models.Topography.CutFillRecord> records,
            string filePath)
        {
            try
            {
                var path = filePath;
                using (StreamWriter writer = new StreamWriter(path))
                {
                    foreach (var record in records)
                    {
                        double x = record.X;
                        double y = record.Y;
                        double existingZ = record.ExistingZ;
                        double designZ = record.DesignZ;
                        double difference = record.Difference;
                        string format = StringTable.ReadInternedString(152091);
                        object[] args = new object[] { x, y, existingZ, designZ, difference };
                        string line = string.Format(format, args);
                        writer.WriteLine(line);
                    }
                }
            }
            catch (IOException ex)
            {
                // As in WriteVolumeRows, the message goes only to the console and the caller is
                // not told that the write failed.
                Console.WriteLine(string.Concat(StringTable.ReadInternedString(125577), ex.Message));
            }
        }
        /// <summary>
        /// The whole summary is built in memory before the file is opened, so an exception during
        /// assembly escapes this method and no file is written, for example ArgumentException from
        /// Dictionary.Add when two formatted labels are equal.
        /// </summary>
        public static void ExportVolumeReport(
            CYLAVIO.Models.Topography.CutFillVolumeRecord volumeRecord,
            CYLAVIO.ViewModels.Topography_VMs.CompareTIN_VM viewModel)
        {
            string header = StringTable.ReadInternedString(160880);
            var report = new Dictionary<string, string>();
            report.Add(SlotHolder076.FormatValue(StringTable.ReadInternedString(33929)), viewModel.ExistingSurface.ToString());
            report.Add(SlotHolder076.FormatValue(StringTable.ReadInternedString(33948)), viewModel.DesignSurface.ToString());
            // cutRows, fillRows, netRows, areaRows and rows are all the same dictionary, so every
            // row lands in the one report.
            var cutRows = report;
            string cutLabel = SlotHolder076.FormatValue(StringTable.ReadInternedString(161016));
            // Each quantity is rounded to its own digit count from ResourceConstants before
            // ToString, which formats with the current culture.
            cutRows.Add(cutLabel, Math.Round(volumeRecord.CutVolume, ResourceConstants.ReadInt32(133232)).ToString());
            var fillRows = report;
            string fillLabel = SlotHolder076.FormatValue(StringTable.ReadInternedString(161039));
            fillRows.Add(fillLabel, Math.Round(volumeRecord.FillVolume, ResourceConstants.ReadInt32(133236)).ToString());
            var netRows = report;
            string netLabel = SlotHolder076.FormatValue(StringTable.ReadInternedString(161062));
            netRows.Add(netLabel, Math.Round(volumeRecord.NetVolume, ResourceConstants.ReadInt32(133240)).ToString());
            var areaRows = report;
            string areaLabel = SlotHolder076.FormatValue(StringTable.ReadInternedString(161085));
            areaRows.Add(areaLabel, Math.Round(volumeRecord.Area, ResourceConstants.ReadInt32(133244)).ToString());
            var rows = report;
            // ReportFilePath is read once and used both to open the file and in the success
            // message.
            string outputPath = viewModel.ReportFilePath;
            try
            {
                var path = outputPath;
                using (StreamWriter writer = new StreamWriter(path))
                {
                    writer.WriteLine(header);
                    var entries = rows;
                    foreach (var entry in entries)
                    {
                        writer.WriteLine(string.Concat(entry.Key, StringTable.ReadInternedString(161108), entry.Value));
                    }
                }
                // The success message appears only after the writer is disposed, when the file has
                // been flushed and closed.
                MessageBox.Show(string.Concat(StringTable.ReadInternedString(161115), outputPath));
            }
            catch (Exception ex)
            {
                // Any exception from writing is caught and shown to the user, so the caller cannot
                // tell success from failure.
                MessageBox.Show(string.Concat(StringTable.ReadInternedString(2888), ex.Message));
            }
        }
    }
}
