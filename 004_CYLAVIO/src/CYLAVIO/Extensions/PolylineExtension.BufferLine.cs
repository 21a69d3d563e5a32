/*
 * Builds closed outline polylines around an open polyline and converts a closed polyline into a
 * Region. getBufferLine offsets the source polyline to both sides, stitches one offset with the
 * other offset or with the reversed source, and joins the ends with straight or semicircular caps.
 * toRegion hands a clone to Region.CreateFromCurves. Both methods turn any exception into a null
 * result.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace CYLAVIO.Extensions
{
    public static partial class PolylineExtension
    {
        /// <summary>
        /// flag selects the band: 1 spans both offsets, 2 spans the source and the
        /// negative-distance offset, 3 spans the positive-distance offset and the source; round
        /// turns the end joins into semicircles.
        /// </summary>
        public static Polyline getBufferLine(this Polyline pl, double dist, int flag, bool round)
        {
            Polyline buffer2 = new Polyline();
            DBObjectCollection outline_in = new DBObjectCollection(), outline_out = new DBObjectCollection();
            try
            {
                // Both offsets are computed even for flags 2 and 3, and only the first curve of
                // each collection is used.
                outline_in = pl.GetOffsetCurves(-dist);
                outline_out = pl.GetOffsetCurves(dist);
                if (outline_in.Count == 0 || outline_out.Count == 0)
                    return null;

                Polyline outline = outline_in.Count > 0 ? (Polyline)outline_in[0] : new Polyline();
                Polyline outline2 = outline_out.Count > 0 ? (Polyline)outline_out[0] : new Polyline();
                // r is a bulge value, and a bulge of 1 draws a semicircle on the segment leaving
                // that vertex. With flag 1 and dist 5, the cap spans the 10-unit gap between the
                // offsets as a radius-5 half circle.
                int r = 0;
                if (round)
                    r = 1;

                if (flag == 1)
                {
                    if (outline.NumberOfVertices > 0)
                        buffer2.AddVertexAt(buffer2.NumberOfVertices, outline.GetPoint2dAt(0), outline.GetBulgeAt(0), 0, 0);
                    // Inserting at index i appends, because buffer2 already holds exactly i
                    // vertices at that point.
                    for (int i = 1; i < outline.NumberOfVertices; i++)
                    {
                        if (i == outline.NumberOfVertices - 1)
                        {
                            buffer2.AddVertexAt(i, outline.GetPoint2dAt(i), r, 0, 0);
                        }
                        else
                        {
                            buffer2.AddVertexAt(i, outline.GetPoint2dAt(i), outline.GetBulgeAt(i), 0, 0);
                        }
                    }
                    // 外边界
                    if (outline2.NumberOfVertices > 0)
                    {
                        // Reversing makes the outer offset run back toward the start, so the
                        // vertices form one continuous loop without crossing over.
                        outline2.ReverseCurve();
                        buffer2.AddVertexAt(buffer2.NumberOfVertices, outline2.GetPoint2dAt(0), outline2.GetBulgeAt(0), 0, 0);

                        for (int i = 1; i < outline2.NumberOfVertices - 1; i++)
                        {
                            buffer2.AddVertexAt(buffer2.NumberOfVertices, outline2.GetPoint2dAt(i), outline2.GetBulgeAt(i), 0, 0);
                        }
                        // This bulge shapes the closing segment back to the first inner vertex,
                        // which exists once Closed is set.
                        buffer2.AddVertexAt(buffer2.NumberOfVertices, outline2.GetPoint2dAt(outline2.NumberOfVertices - 1), r, 0, 0);
                    }
                }
                // With dist 5, each cap here joins points 5 apart, so round gives radius-2.5
                // semicircles.
                if (flag == 2)
                {
                    if (outline.NumberOfVertices > 0)
                        buffer2.AddVertexAt(buffer2.NumberOfVertices, outline.GetPoint2dAt(0), outline.GetBulgeAt(0), 0, 0);

                    for (int i = 1; i < outline.NumberOfVertices; i++)
                    {
                        if (i == outline.NumberOfVertices - 1)
                        {
                            buffer2.AddVertexAt(i, outline.GetPoint2dAt(i), r, 0, 0);
                        }
                        else
                        {
                            buffer2.AddVertexAt(i, outline.GetPoint2dAt(i), outline.GetBulgeAt(i), 0, 0);
                        }
                    }

                    // 外边界
                    outline2 = pl.Clone() as Polyline;
                    // The source is cloned before reversal so the caller's polyline keeps its
                    // direction.
                    outline2.ReverseCurve();
                    buffer2.AddVertexAt(buffer2.NumberOfVertices, outline2.GetPoint2dAt(0), outline2.GetBulgeAt(0), 0, 0);

                    for (int i = 1; i < outline2.NumberOfVertices - 1; i++)
                    {
                        buffer2.AddVertexAt(buffer2.NumberOfVertices, outline2.GetPoint2dAt(i), outline2.GetBulgeAt(i), 0, 0);
                    }
                    buffer2.AddVertexAt(buffer2.NumberOfVertices, outline2.GetPoint2dAt(outline2.NumberOfVertices - 1), r, 0, 0);
                }
                // The traversal order is mirrored relative to flags 1 and 2, so negative bulges
                // make the caps bend the other way.
                if (flag == 3)
                {
                    if (outline2.NumberOfVertices > 0)
                        buffer2.AddVertexAt(buffer2.NumberOfVertices, outline2.GetPoint2dAt(0), outline2.GetBulgeAt(0), 0, 0);

                    for (int i = 1; i < outline2.NumberOfVertices - 1; i++)
                    {
                        buffer2.AddVertexAt(buffer2.NumberOfVertices, outline2.GetPoint2dAt(i), outline2.GetBulgeAt(i), 0, 0);
                    }
                    buffer2.AddVertexAt(buffer2.NumberOfVertices, outline2.GetPoint2dAt(outline2.NumberOfVertices - 1), -r, 0, 0);

                    // The clone is reversed so the band returns along the source from its end back
                    // to its start.
                    outline = pl.Clone() as Polyline;
                    outline.ReverseCurve();
                    for (int i = 0; i < outline.NumberOfVertices; i++)
                    {
                        if (i == outline.NumberOfVertices - 1)
                        {
                            buffer2.AddVertexAt(buffer2.NumberOfVertices, outline.GetPoint2dAt(i), -r, 0, 0);
                        }
                        else
                        {
                            buffer2.AddVertexAt(buffer2.NumberOfVertices, outline.GetPoint2dAt(i), outline.GetBulgeAt(i), 0, 0);
                        }
                    }
                }

                // Closing adds the segment from the last vertex to the first. Any other flag value
                // leaves buffer2 without vertices.
                buffer2.Closed = true;
            }
            catch (Exception)
            {
                // Any failure, such as an offset curve that is not a Polyline, yields null.
                return null;
            }
            return buffer2;
        }

        /// <summary>
        /// Takes the signed cross product of pt1→pt2 and pt1→pt3, which is twice the signed
        /// triangle area, and compares it against the global point tolerance.
        /// </summary>
        private static bool IsCollinear(Point2d pt1, Point2d pt2, Point2d pt3)
        {
            return (pt2.X - pt1.X) * (pt3.Y - pt1.Y) - (pt2.Y - pt1.Y) * (pt3.X - pt1.X) < Tolerance.Global.EqualPoint;
        }
        /// <summary>
        /// 将闭合的Polyline转换为Region
        /// </summary>
        public static Region toRegion(this Polyline pl)
        {
            try
            {
                Polyline newPl = (pl.Clone() as Polyline);
                // The using block disposes the clone after CreateFromCurves has read it.
                using (Polyline copyPl = newPl)
                {
                    DBObjectCollection curves = new DBObjectCollection();
                    curves.Add(newPl);
                    DBObjectCollection regions = Region.CreateFromCurves(curves);
                    // If no region was produced, indexing throws, and the catch returns null.
                    return (Region)regions[0];
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
