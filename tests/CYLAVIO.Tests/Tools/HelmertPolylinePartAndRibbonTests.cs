// The Helmert fit, the part of a polyline between two points,
// and the ExCui ribbon commands through the host runner.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using bestfitlib;
using SplitPolyline;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;

namespace CYLAVIO.Tests.Tools
{
    public class HelmertPolylinePartAndRibbonTests
    {
        [Fact]
        public void HelmertFitFindsShiftRotationScaleAndHeightOffset()
        {
            double tx = 1000, ty = 2000, a = 0.1, b = 1.5;
            double[,] source = { { 0, 0, 10 }, { 100, 0, 12 }, { 0, 100, 11 }, { 100, 100, 13 } };
            double[,] target = new double[4, 3];
            for (int i = 0; i < 4; i++)
            {
                target[i, 0] = tx + b * (Math.Cos(a) * source[i, 0] + Math.Sin(a) * source[i, 1]);
                target[i, 1] = ty + b * (-Math.Sin(a) * source[i, 0] + Math.Cos(a) * source[i, 1]);
                target[i, 2] = source[i, 2] - 1;
            }
            var p = new helmert2D.helmertParam();
            helmert2D.helmert2DResutls fit = new helmert2D().Executehelmert2D(source, target, ref p);

            Assert.Equal(tx, p.Tx, 6);
            Assert.Equal(ty, p.Ty, 6);
            Assert.Equal(a, p.rotation, 9);
            Assert.Equal(b, p.scale, 9);
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(0, fit.Results[i, 0], 6);
                Assert.Equal(0, fit.Results[i, 1], 6);
                Assert.Equal(0, fit.Results[i, 2], 9);
                Assert.Equal(target[i, 0], fit.Results[i, 3], 6);
                Assert.Equal(target[i, 2], fit.Results[i, 5], 9);
            }
        }

        [Fact]
        public void PartOfPolylineRunsBetweenTwoPointsInEitherOrder()
        {
            var pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
            pl.AddVertexAt(1, new Point2d(10, 0), 0, 0, 0);
            pl.AddVertexAt(2, new Point2d(10, 10), 0, 0, 0);

            Polyline part = pl.getPartOfPolyline(new Point3d(5, 0.2, 0), new Point3d(10, 5, 0));
            Assert.Equal(3, part.NumberOfVertices);
            Assert.Equal(new Point2d(5, 0), part.GetPoint2dAt(0));
            Assert.Equal(new Point2d(10, 0), part.GetPoint2dAt(1));
            Assert.Equal(new Point2d(10, 5), part.GetPoint2dAt(2));

            part = pl.getPartOfPolyline(new Point3d(10, 5, 0), new Point3d(5, 0, 0));
            Assert.Equal(new Point2d(10, 5), part.GetPoint2dAt(0));
            Assert.Equal(new Point2d(5, 0), part.GetPoint2dAt(2));
            Assert.Equal(new Point2d(10, 10), pl.GetPoint2dAt(2));

            // Half of a half circle is a quarter circle, whose bulge is tan(90°/4).
            var arc = new Polyline();
            arc.AddVertexAt(0, new Point2d(0, 0), 1, 0, 0);
            arc.AddVertexAt(1, new Point2d(10, 0), 0, 0, 0);
            Point3d top = arc.GetPointAtParameter(0.5);
            part = arc.getPartOfPolyline(new Point3d(0, 0, 0), top);
            Assert.Equal(Math.Tan(Math.PI / 8), part.GetBulgeAt(0), 9);
            Assert.Equal(Math.PI * 5 / 2, part.Length, 6);
        }

        [Fact]
        public void ExCuiRibbonTabIsMadeAndRemovedFromTheHostRunner()
        {
            string output = RunHost("ExCuiToggleRibbonTab\nExCuiCreateRibbonTab\nExCuiToggleRibbonTab\nExCuiDeleteRibbonTab\nExCuiToggleRibbonTab\n");
            int create1 = output.IndexOf("To create The_Tab");
            int remove = output.IndexOf("To remove The_Tab");
            int create2 = output.LastIndexOf("To create The_Tab");
            Assert.True(create1 >= 0 && remove > create1 && create2 > remove, output);
        }

        private static string RunHost(string script)
        {
            string plugin = new Uri(typeof(helmert2D).Assembly.CodeBase).LocalPath;
            string root = Path.GetDirectoryName(plugin);
            while (!File.Exists(Path.Combine(root, "CYLAVIO.sln"))) root = Path.GetDirectoryName(root);
            string config = new DirectoryInfo(Path.GetDirectoryName(plugin)).Parent.Name;
            string exe = Path.Combine(root, "stubs", "HostRunner", "bin", config, "net48", "HostRunner.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + "\"" + plugin + "\"")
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
