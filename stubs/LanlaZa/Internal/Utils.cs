// Stand-in for the CAD host's API (LanlaZa.Internal): the host's preview image of a block. The
// stand-in host draws the block's curves, each sampled along its length, in black on the
// background colour, scaled to fit the image.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace LanlaZa.Internal
{
    public static class Utils
    {
        /// <summary>A bitmap handle of the block definition's preview of the given size.</summary>
        public static IntPtr GetBlockImage(ObjectId blockId, int width, int height, Teigha.Colors.Color background)
        {
            var strokes = new List<Point3d[]>();
            using (Transaction tr = blockId.Database.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in (BlockTableRecord)tr.GetObject(blockId, OpenMode.ForRead))
                    if (tr.GetObject(id, OpenMode.ForRead) is Curve c)
                        strokes.Add(Enumerable.Range(0, 33).Select(i => c.GetPointAtParameter(c.StartParam + (c.EndParam - c.StartParam) * i / 32)).ToArray());
                tr.Commit();
            }
            using (var bitmap = new Bitmap(width, height))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
                {
                    g.Clear(background.ColorValue);
                    var all = strokes.SelectMany(s => s).ToList();
                    if (all.Count > 0)
                    {
                        double minX = all.Min(p => p.X), minY = all.Min(p => p.Y);
                        double size = Math.Max(Math.Max(all.Max(p => p.X) - minX, all.Max(p => p.Y) - minY), 1e-9);
                        double scale = (Math.Min(width, height) - 2) / size;
                        foreach (Point3d[] s in strokes)
                            g.DrawLines(Pens.Black, s.Select(p => new PointF((float)(1 + (p.X - minX) * scale), (float)(height - 1 - (p.Y - minY) * scale))).ToArray());
                    }
                }
                return bitmap.GetHbitmap();
            }
        }
    }
}
