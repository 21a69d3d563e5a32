// Tests of the host runner: a script run through HostRunner.exe with this test assembly as the plug-in.
using System;
using System.Diagnostics;
using System.IO;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Xunit;

namespace CYLAVIO.Tests.Host
{
    /// <summary>A plug-in command for the runner to find and run.</summary>
    public class RunnerTestCommands
    {
        [CommandMethod("TESTS", "LENGTHOF", CommandFlags.Modal)]
        public void LengthOf()
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptSelectionResult r = ed.GetSelection(new SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, "LINE") }));
            using (Transaction tr = ed.Document.Database.TransactionManager.StartTransaction())
                foreach (ObjectId id in r.Value.GetObjectIds())
                    ed.WriteMessage("\nLength: {0}\n", ((Line)tr.GetObject(id, OpenMode.ForRead)).Length);
        }

        [CommandMethod("FAILS")]
        public static void Fails() => throw new InvalidOperationException("no drawing to fail on");
    }

    public class RunnerTests
    {
        private static string Run(string args, string script)
        {
            string plugin = new Uri(typeof(RunnerTests).Assembly.CodeBase).LocalPath;
            string here = Path.GetDirectoryName(plugin);
            string root = here;
            while (!File.Exists(Path.Combine(root, "CYLAVIO.sln"))) root = Path.GetDirectoryName(root);
            string config = new DirectoryInfo(here).Parent.Name;
            string exe = Path.Combine(root, "stubs", "HostRunner", "bin", config, "net48", "HostRunner.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + args + " \"" + plugin + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process p = Process.Start(start))
            {
                p.StandardInput.Write(script);
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void ScriptDrawsRunsPluginCommandsAndLists()
        {
            string output = Run("", "LINE\n0,0\n3,4\n\nPLINE\n0,0\n10,0 1\n10,10\nC\nLENGTHOF\nall\nFAILS\nLIST\nNOSUCH\n");
            Assert.Contains("LINE\t0\tfrom (0,0,0) to (3,4,0) length 5", output);
            Assert.Contains("closed vertices (0,0,0) (10,0,0) bulge 1 (10,10,0) length ", output);
            Assert.Contains("Length: 5", output);
            Assert.Contains("FAILS: System.InvalidOperationException: no drawing to fail on", output);
            Assert.Contains("Unknown command \"NOSUCH\".", output);

            string listing = Run("--list", "");
            Assert.Contains("LENGTHOF\tCYLAVIO.Tests.Host.RunnerTestCommands\tLengthOf", listing);
        }
    }
}
