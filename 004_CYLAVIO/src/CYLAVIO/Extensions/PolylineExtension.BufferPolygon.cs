/*
 * Builds a closed polygon around a polyline from its offset curves at +dist and -dist. The
 * four-argument overload joins two vertex chains end to end and then closes the result: the
 * positive offset and the reversed negative offset (flag 1), the positive offset and the reversed
 * source (flag 2), or the source and the reversed negative offset (flag 3). The two-argument
 * overload does not join anything. It wraps each offset call in a try/catch and returns one of the
 * two offset curves, chosen by which calls succeeded and by comparing areas.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace CYLAVIO.Extensions
{
    /// <summary>
    /// Polyline extension to assist with Offset DLL Crashes
    /// </summary>
    public static partial class PolylineExtension
    {
        /// <summary>
        /// Both offsets are computed whatever flag is, and only the first curve of each collection
        /// is cast and used. A curve that is not a Polyline makes the cast throw. A flag other than
        /// 1, 2 or 3 returns an empty closed polyline.
        /// </summary>
        public static Polyline getBufferPolygon(this Polyline pl, double dist, int flag, bool round)
        {
            Polyline plOffset = new Polyline();
            var offsetPositive = pl.GetOffsetCurves(dist);
            var offsetNegative = pl.GetOffsetCurves(-dist);

            Polyline outerPositive = (Polyline)offsetPositive[0];
            Polyline outerNegative = (Polyline)offsetNegative[0];

            // A bulge of 1 on a vertex turns the segment that starts there into a half circle, so
            // with round the two segments that link the chain ends become semicircular caps. A
            // bulge of 0 keeps those segments straight.
            int flagSqaure = 0;

            Polyline prevSegment = new Polyline();

            if (round) flagSqaure = 1;
            if (flag == 1)
            {
                prevSegment.AddVertexAt(0, outerPositive.GetPoint2dAt(0), flagSqaure, 0, 0);
                prevSegment.AddVertexAt(1, outerNegative.GetPoint2dAt(0), 0, 0, 0);
                // Every copied vertex gets bulge 0, so any arcs in the offset curves become
                // straight chords. Only the last vertex of this chain carries the cap bulge.
                for (int i = 0; i < outerPositive.NumberOfVertices; i += 1)
                {
                    if (i == outerPositive.NumberOfVertices - 1)
                    {
                        plOffset.AddVertexAt(i, new Point2d(outerPositive.GetPoint2dAt(i).X, (outerPositive.GetPoint2dAt(i).Y)), flagSqaure, 0, 0);
                    }
                    else
                    {
                        plOffset.AddVertexAt(i, new Point2d(outerPositive.GetPoint2dAt(i).X, (outerPositive.GetPoint2dAt(i).Y)), 0, 0, 0);
                    }
                }
                // j starts at the current count, so this chain is appended after the first one.
                // Walking it backwards makes the outline return along the other side. Example:
                // with three vertices on each side the order is P0 P1 P2 N2 N1 N0, with the cap
                // bulge on P2 (segment P2 to N2) and on N0 (closing segment N0 to P0).
                for (int i = outerNegative.NumberOfVertices - 1, j = plOffset.NumberOfVertices; i >= 0; i -= 1, j += 1)
                {
                    if (i == 0)
                    {
                        plOffset.AddVertexAt(j, new Point2d(outerNegative.GetPoint2dAt(i).X, (outerNegative.GetPoint2dAt(i).Y)), flagSqaure, 0, 0);
                    }
                    else
                    {
                        plOffset.AddVertexAt(j, new Point2d(outerNegative.GetPoint2dAt(i).X, (outerNegative.GetPoint2dAt(i).Y)), 0, 0, 0);
                    }
                }
            }
            // Flag 2 builds a one-sided band between the positive offset and the source itself,
            // and the negative offset is not used.
            if (flag == 2)
            {
                prevSegment.AddVertexAt(0, outerPositive.GetPoint2dAt(0), 0, 0, 0);
                prevSegment.AddVertexAt(1, pl.GetPoint2dAt(0), 0, 0, 0);
                for (int i = 0; i < outerPositive.NumberOfVertices; i += 1)
                {
                    if (i == outerPositive.NumberOfVertices - 1)
                    {
                        plOffset.AddVertexAt(i, new Point2d(outerPositive.GetPoint2dAt(i).X, (outerPositive.GetPoint2dAt(i).Y)), flagSqaure, 0, 0);
                    }
                    else
                    {
                        plOffset.AddVertexAt(i, new Point2d(outerPositive.GetPoint2dAt(i).X, (outerPositive.GetPoint2dAt(i).Y)), 0, 0, 0);
                    }
                }
                for (int i = pl.NumberOfVertices - 1, j = plOffset.NumberOfVertices; i >= 0; i -= 1, j += 1)
                {
                    if (i == 0)
                    {
                        plOffset.AddVertexAt(j, new Point2d(pl.GetPoint2dAt(i).X, (pl.GetPoint2dAt(i).Y)), flagSqaure, 0, 0);
                    }
                    else
                    {
                        plOffset.AddVertexAt(j, new Point2d(pl.GetPoint2dAt(i).X, (pl.GetPoint2dAt(i).Y)), 0, 0, 0);
                    }
                }
            }
            // Flag 3 builds the mirror band, from the source vertices followed by the negative
            // offset reversed.
            if (flag == 3)
            {
                prevSegment.AddVertexAt(0, outerPositive.GetPoint2dAt(0), 0, 0, 0);
                prevSegment.AddVertexAt(1, pl.GetPoint2dAt(0), 0, 0, 0);
                for (int i = 0; i < pl.NumberOfVertices; i += 1)
                {
                    if (i == pl.NumberOfVertices - 1)
                    {
                        plOffset.AddVertexAt(i, new Point2d(pl.GetPoint2dAt(i).X, (pl.GetPoint2dAt(i).Y)), flagSqaure, 0, 0);
                    }
                    else
                    {
                        plOffset.AddVertexAt(i, new Point2d(pl.GetPoint2dAt(i).X, (pl.GetPoint2dAt(i).Y)), 0, 0, 0);
                    }
                }
                for (int i = outerNegative.NumberOfVertices - 1, j = plOffset.NumberOfVertices; i >= 0; i -= 1, j += 1)
                {
                    if (i == 0)
                    {
                        plOffset.AddVertexAt(j, new Point2d(outerNegative.GetPoint2dAt(i).X, (outerNegative.GetPoint2dAt(i).Y)), flagSqaure, 0, 0);
                    }
                    else
                    {
                        plOffset.AddVertexAt(j, new Point2d(outerNegative.GetPoint2dAt(i).X, (outerNegative.GetPoint2dAt(i).Y)), 0, 0, 0);
                    }
                }
            }
            // Closing adds the segment from the last vertex back to vertex 0, and that segment
            // carries the second cap bulge.
            plOffset.Closed = true;
            return plOffset;
        }

        /// <summary>
        /// Takes incoming polyline and buffer distance
        /// Returns buffer polyline with the proper buffer distance length
        /// </summary>
        /// <param name="pl">incoming polyline</param>
        /// <param name="dist">distance of the buffer</param>
        /// <returns></returns>
        public static Polyline getBufferPolygon(this Polyline pl, double dist)
        {
            // These stay null when their offset call throws.
            Polyline outerPositive = null;
            Polyline outerNegative = null;

            bool inPos;
            bool inNeg;
            //outer
            try
            {
                DBObjectCollection offsetPositive = pl.GetOffsetCurves(dist);
                // An empty result becomes an empty Polyline, so the area comparison below still
                // has a value to read.
                outerPositive = (offsetPositive.Count > 0) ? ((Polyline)offsetPositive[0]) : new Polyline();
                inPos = true;
            }
            catch (Teigha.Runtime.Exception)
            {
                inPos = false;
            }

            // inner
            try
            {
                // Same handling as above, for the offset on the other side.
                DBObjectCollection offsetNegative = pl.GetOffsetCurves(-dist);
                outerNegative = (offsetNegative.Count > 0) ? ((Polyline)offsetNegative[0]) : new Polyline();
                inNeg = true;
            }
            catch (Teigha.Runtime.Exception)
            {
                inNeg = false;
            }

            // Example: with a source area of 100 and a positive offset area of 140, the negative
            // curve is returned if its call succeeded. With a positive offset area of 90, the
            // positive curve is kept.
            Polyline output;

            // out of 2 outputs give preference to the one where no exception is thrown
            if (inPos)
            {
                // When the positive offset encloses at least the area of the source and the
                // negative offset did not fail, the negative result is returned instead. Otherwise
                // the positive one is kept.
                output = (outerPositive.Area >= pl.Area && inNeg) ? outerNegative : outerPositive;
            }
            // if inPos is false the outer positive offset failed, so use the negative one
            else
            {
                // If both offset calls threw, outerNegative is still null and null is returned.
                output = outerNegative;
            }

            return output;
        }
    }
}
