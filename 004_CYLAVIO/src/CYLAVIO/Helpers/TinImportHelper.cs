/*
 * Lets the user pick one DEM raster, runs the dem2tin.exe that sits beside this assembly on it,
 * and reads the tool's standard output as a JSON object. The parsed dictionary and a layer name
 * built from the TinLayer setting and the file name go to a view model whose dialog is shown
 * modally. Any failure while running the tool, parsing or showing the dialog ends in a message
 * box.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using LanlaZa.EditorInput;
using LanlaZa.ApplicationServices;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.Helpers
{
    public static partial class TinImportHelper
    {
        /// <summary>
        /// Runs synchronously on the calling thread and blocks until both the tool and the dialog
        /// finish.
        /// </summary>
        public static void importTinFromDEM()
        {
            // Step 1: Pick DEM file(s)
            string layerName = "";

            // Define and configure OpenFileDialog
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "DEM Files (*.tif;*.img;*.tiff)|*.tif;*.img;*.tiff",
                Title = "Select DEM File(s)",
                Multiselect = false, // set to true if you want to pick multiple files
                CheckFileExists = true,
                CheckPathExists = true,
                FilterIndex = 1
            };

            // Show the dialog and check if the user clicked OK
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Get the selected file name
                layerName = openFileDialog.SafeFileName;
            }
            else
            {
                return; // user cancelled
            }

            // Step 2: Run dem2tin
            try
            {
                string assemblyPath = Assembly.GetExecutingAssembly().Location;
                string assemblyFolder = Path.GetDirectoryName(assemblyPath);
                // The tool is found only in the folder of the executing assembly, not on PATH.
                string dem2tinPath = Path.Combine(assemblyFolder, "dem2tin.exe");

                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = dem2tinPath;
                // The path is quoted so file names with spaces stay one argument.
                psi.Arguments = $"\"{openFileDialog.FileName}\" -outformat=json5 -export";
                psi.RedirectStandardOutput = true;
                // Shell execution must be off for standard output to be redirected.
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                Process p = new Process();
                p.StartInfo = psi;
                p.Start();
                // ReadToEnd returns only once the tool closes its output.
                string jsonRaw = p.StandardOutput.ReadToEnd();
                p.Close();

                // Step 3: Load inline TIN JSON
                // Parse JSON from dem2tin output (stdout from process)
                var tinDict = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonRaw);
                // For a file named site.tif, the layer is the TinLayer setting followed by
                // "-site".
                string layer = $"{Settings.Layers.TinLayer}-{Path.GetFileNameWithoutExtension(layerName)}";
                // Null when the output is empty; malformed JSON throws instead and is reported
                // below.
                if (tinDict != null)
                {
                    var vm = new ViewModels.PG_VMs.IDEM_PG_VM(tinDict, layer);
                    var view = new Views.PG_Views.IDEM_PG_View(vm);
                    view.ShowDialog();
                }
                return;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return;
            }
        }
    }
}
