// Commands of CYLAVIO/Commands run through the host runner, with CYLAVIO.dll as the plug-in.
using System;
using System.Diagnostics;
using System.IO;
using CYLAVIO.BRIVOBEX;
using Xunit;

namespace CYLAVIO.Tests.Commands
{
    public class CommandRunTests
    {
        [Fact]
        public void BulgeAndHighlightCommandsRunFromTheHostRunner()
        {
            string listing = RunHost("--list ", "");
            Assert.Contains("TestBulge\t", listing);
            Assert.Contains("HighlightOverruleOnOff\t", listing);
            // Two vertices, each with bulge 1: on an open polyline only the first arc counts, a half
            // circle of radius 1.
            Assert.Contains("vertices (2,2,0) bulge 1 (2,4,0) bulge 1 length 3.1416", RunHost("", "TestBulge\nLIST\n"));
            string output = RunHost("", "HighlightOverruleOnOff\nHighlightOverruleOnOff\n");
            int on = output.IndexOf("Highlight overrule 'ON'"), off = output.IndexOf("Highlight overrule 'OFF'");
            Assert.True(on >= 0 && off > on, output);
        }

        private static string RunHost(string args, string script)
        {
            string plugin = new Uri(typeof(SCLKEY).Assembly.CodeBase).LocalPath;
            string root = Path.GetDirectoryName(plugin);
            while (!File.Exists(Path.Combine(root, "CYLAVIO.sln"))) root = Path.GetDirectoryName(root);
            string config = new DirectoryInfo(Path.GetDirectoryName(plugin)).Parent.Name;
            string exe = Path.Combine(root, "stubs", "HostRunner", "bin", config, "net48", "HostRunner.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + args + "\"" + plugin + "\"")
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
    }
}
