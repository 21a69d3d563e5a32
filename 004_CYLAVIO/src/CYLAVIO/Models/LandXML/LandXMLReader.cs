/*
 * Loads a LandXML file through Loader in the constructor and, when Loader returns a result, turns
 * the first surface's faces into Triangle objects stored in Faces. Each face names three points,
 * whose coordinate strings are looked up by name and parsed into LandXmlPoint values on worker
 * threads via Parallel.ForEach. Meanwhile a background task polls the shared processed counter to
 * update a progress window. Cancelling that window cancels the shared token, which stops the loop
 * and leaves Faces empty. If Loader returns null, ReadBuilder never runs and Faces stays null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;

namespace CYLAVIO.Models.LandXML
{
    public class LandXMLReader
    {
        public LandXMLReader(string filepath)
        {
            Loader loader = new Loader();
            result = loader.Load(filepath);
            if (result != null)
            {
                ReadBuilder();
            }
        }

        public LandXML result { get; set; }
        public List<Triangle> Faces { get; set; }
        void ReadBuilder()
        {
            var pntFaces = result.Surfaces.Surface[0].Definition.Faces.Items;
            // Point names must be unique, since ToDictionary throws on a duplicate key; the bag
            // collects triangles from all worker threads.
            var context = new
            {
                pointsByName = result.Surfaces.Surface[0].Definition.Pnts.P.ToDictionary(p => p.name),
                triangles    = new ConcurrentBag<Triangle>(),
                total        = pntFaces.Count
            };
            int processed = 0;

            using (var progress = new ProgressWindowService())
            {
                progress.SetMessage("Reading LandXML data");
                var cts = new CancellationTokenSource();
                var token = cts.Token;

                // 1) UI updater
                var uiTask = Task.Run(() =>
                {
                    // Polls every 200 ms until cancelled or all faces are counted; with zero faces
                    // the body never runs. For example, 50 of 200 processed gives 25 percent.
                    while (!token.IsCancellationRequested && processed < context.total)
                    {
                        int percent = (int)((double)processed / context.total * 100);
                        progress.UpdateProgress(percent);
                        // Cancelling in the window cancels the token, which makes Parallel.ForEach
                        // throw OperationCanceledException below.
                        if (progress.IsCancelled) cts.Cancel();
                        Thread.Sleep(200);
                    }
                });

                // 2) Parallel triangle building
                try
                {
                    try
                    {
                        var opts = new ParallelOptions { CancellationToken = token };
                        Parallel.ForEach(pntFaces, opts, pf =>
                        {
                            if (token.IsCancellationRequested) return;

                            // A face value such as "3 7 12" splits into three point names; a name
                            // absent from pointsByName throws KeyNotFoundException.
                            var parts = pf.Value.Split(' ');
                            var P1    = context.pointsByName[parts[0]];
                            // Coordinates are three space-separated numbers, northing, easting and
                            // elevation as LandXML orders them, so the first is Y and the second X.
                            // double.Parse reads them with the current culture's number format.
                            var coords1 = P1.Coordinates.Split(' ');
                            var a = new LandXmlPoint(
                                double.Parse(coords1[1]),
                                double.Parse(coords1[0]),
                                double.Parse(coords1[2])
                            );

                            var P2    = context.pointsByName[parts[1]];
                            var coords2 = P2.Coordinates.Split(' ');
                            var b = new LandXmlPoint(
                                double.Parse(coords2[1]),
                                double.Parse(coords2[0]),
                                double.Parse(coords2[2])
                            );

                            var P3    = context.pointsByName[parts[2]];
                            var coords3 = P3.Coordinates.Split(' ');
                            var c = new LandXmlPoint(
                                double.Parse(coords3[1]),
                                double.Parse(coords3[0]),
                                double.Parse(coords3[2])
                            );

                            Triangle tri;
                            if (pf.desc != null)
                            {
                                tri = new Triangle(a, b, c);
                                tri.ID = 1;
                                // A desc such as "4;9" adds 4 and 9 to nIDs; int.Parse throws on
                                // any part that is not an integer.
                                foreach (var id in pf.desc.Split(new[] { ';' }))
                                    tri.nIDs.Add(int.Parse(id));
                            }
                            else
                            {
                                tri = new Triangle(a, b, c);
                            }

                            context.triangles.Add(tri);
                            // Incremented atomically because many workers update it at once; the
                            // progress task reads it for the percentage.
                            Interlocked.Increment(ref processed);
                        });

                        // ConcurrentBag does not keep insertion order, so Faces need not follow
                        // the file's face order.
                        Faces = context.triangles.ToList();
                    }
                    catch (OperationCanceledException)
                    {
                        // Triangles built before cancellation are discarded.
                        Faces = new List<Triangle>();
                    }
                }
                finally
                {
                    // Closes the window on success, on cancellation or on any other exception.
                    progress.Close();
                }
            }
        }
    }
}
