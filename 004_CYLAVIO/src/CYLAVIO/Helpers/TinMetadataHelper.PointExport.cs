/*
 * Writes a TIN dataset's points to a user-chosen text file and renames a TIN by editing its stored
 * metadata record. The export checks for a dataset and points, asks for a path, then picks a
 * separator and header from the chosen extension. It writes one line per point while updating a
 * progress window that the user can cancel. The rename opens a per-GUID Xrecord under a named
 * dictionary and rewrites its third value in a single transaction.
 */
namespace CYLAVIO.Helpers
{
    public static partial class TinMetadataHelper
    {
        public static void ExportTinPointsToFile(CYLAVIO.Models.Topography.TinDataset tds)
        {
            if (tds == null)
            {
                System.Windows.MessageBox.Show("No TIN dataset found.", "Export TIN Points",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return; 
            }
            System.Collections.Generic.List<Teigha.Geometry.Point3d> pts = ExtractPoints(tds);
            // A dataset can exist yet yield no points, so this is checked before any dialog opens.
            if (pts == null || pts.Count == 0)
            {
                System.Windows.MessageBox.Show("No source points available for export.", "Export TIN Points",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return; 
            }
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.Title = "Export TIN Points";
            sfd.Filter = "XYZ Point Cloud (*.xyz)|*.xyz|CSV Text (*.csv)|*.csv|All files (*.*)|*.*";
            // With AddExtension set, a name typed without an extension gets ".xyz", so it takes
            // the space-separated branch below.
            sfd.DefaultExt = ".xyz";
            sfd.AddExtension = true;
            if (sfd.ShowDialog() != System.Windows.Forms.DialogResult.OK) return; 
            string path = sfd.FileName;
            string ext = System.IO.Path.GetExtension(path).ToLowerInvariant();
            string sep;
            bool writeHeader = false;
            // The extension, not the chosen filter, decides the format. ".txt" and ".dat" are not
            // listed in the filter but can be reached through "All files". Any other extension
            // stops the export before a file is created.
            switch (ext)
            {
                case ".xyz":
                    sep = " ";
                    writeHeader = false;
                    break;
                case ".csv":
                    sep = ",";
                    writeHeader = true;
                    break;
                case ".txt":
                case ".dat":
                    sep = "\t";
                    writeHeader = true;
                    break;
                default:
                    System.Windows.MessageBox.Show("Unsupported file type for TIN point export.", "Export TIN Points",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    return;
            }
            try
            {
                ProgressWindowService progress = ProgressWindowService.Instance;
                try
                {
                    progress.Show("Exporting TIN Points...");
                    int total = pts.Count;
                    // Progress is reported every dot points, with at least 5 between reports. For
                    // example, 1000 points give 1000/100 = 10, so an update every 10 points, while
                    // 200 points give max(5, 2) = 5.
                    int dot = System.Convert.ToInt32(System.Math.Max(5, total / 100));
                    int done = 0;
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(path);
                    try
                    {
                        // Values are formatted with the invariant culture, so decimals always use
                        // a dot and stay apart from the comma separator in CSV output.
                        if (writeHeader) sw.WriteLine(string.Concat(new[] { "X", sep, "Y", sep, "Z" }));
                        foreach (Teigha.Geometry.Point3d p in pts)
                        {
                            string line = string.Concat(new[]
                            {
                                p.X.ToString(System.Globalization.CultureInfo.InvariantCulture), sep,
                                p.Y.ToString(System.Globalization.CultureInfo.InvariantCulture), sep,
                                p.Z.ToString(System.Globalization.CultureInfo.InvariantCulture)
                            });
                            sw.WriteLine(line.TrimEnd(sep.ToCharArray()));
                            done += 1;
                            // The done == total check makes sure the last partial step still
                            // reports, even when total is not a multiple of dot.
                            if (done % dot == 0 || done == total)
                            {
                                int pct = (int)((double)done / (double)total * 100.0);
                                progress.UpdateProgress(pct);
                                if (progress.IsCancelled)
                                {
                                    System.Windows.MessageBox.Show("Export cancelled by user.", "Export TIN Points",
                                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                                    // Returning here runs both finally blocks, which close the
                                    // writer and the progress window. The rows written so far stay
                                    // in the file, and no success message is shown.
                                    return; 
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (sw != null) sw.Dispose();
                    }
                    progress.UpdateProgress(100);
                }
                finally
                {
                    if (progress != null) progress.Dispose();
                }
                System.Windows.MessageBox.Show("TIN points exported successfully.", "Export TIN Points",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
            catch (System.Exception ex)
            {
                // This also catches I/O failures, such as a locked path. By the time it runs, the
                // finally blocks have already disposed the writer and the progress window.
                System.Windows.MessageBox.Show("Error exporting TIN points: " + ex.Message, "Export TIN Points",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
        public static bool RenameTin(string guid, string newName)
        {
            Teigha.DatabaseServices.Database db = Teigha.DatabaseServices.HostApplicationServices.WorkingDatabase;
            using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
            {
                Teigha.DatabaseServices.DBDictionary nod = (Teigha.DatabaseServices.DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, Teigha.DatabaseServices.OpenMode.ForRead);
                // Every false return leaves the transaction uncommitted, so disposing it discards
                // all changes.
                if (!nod.Contains("DTM_METADATA")) return false; 
                Teigha.DatabaseServices.DBDictionary md = (Teigha.DatabaseServices.DBDictionary)tr.GetObject(nod.GetAt("DTM_METADATA"), Teigha.DatabaseServices.OpenMode.ForRead);
                if (!md.Contains(guid)) return false; 
                Teigha.DatabaseServices.Xrecord xr = (Teigha.DatabaseServices.Xrecord)tr.GetObject(md.GetAt(guid), Teigha.DatabaseServices.OpenMode.ForWrite);
                Teigha.DatabaseServices.TypedValue[] vals = xr.Data?.AsArray();
                // The name is taken to be the third value, so records with fewer than three values
                // are refused rather than extended.
                if (vals == null || vals.Length < 3) return false; 
                vals[2] = new Teigha.DatabaseServices.TypedValue((int)Teigha.DatabaseServices.DxfCode.Text, newName);
                // The whole array is written back so that the other values keep their order and
                // contents, with only index 2 replaced by the new text.
                xr.Data = new Teigha.DatabaseServices.ResultBuffer(vals);
                tr.Commit();
                return true; 
            }
        }
    }
}
