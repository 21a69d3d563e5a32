/*
 * Turns a collection of drawing objects into geometry the rest of the program uses, either as one
 * polyline or as a list of pEdge records. Both methods go through the collection in its own order
 * and handle only lines and arcs. joinDbObjects ignores other object types, while getAllEdges
 * still adds a default edge for them. Widths come from Constants.global_Width, and getAllEdges
 * also reads Constants.unitTest to decide how edges are oriented.
 */
using Teigha.Geometry;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using BricsNet.Helpers;

using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.API.SP;
using Teigha.DatabaseServices;

namespace CYLAVIO.Extensions
{
    public static class DbObjectCollectionExtensions
    {
        /// <summary>
        /// Builds a new polyline that is not added to any database here. Each entity appends its
        /// own two vertices, so an endpoint shared by two neighbouring segments appears twice.
        /// </summary>
        public static Polyline joinDbObjects(this DBObjectCollection entities)
        {
            var joined = new Polyline();

            foreach (Entity entity in entities)
            {
                if (entity is Line e)
                {
                    // The first vertex of each pair has bulge 0, so the segment from it to the
                    // next vertex is a straight line.
                    joined.AddVertexAt(joined.NumberOfVertices, e.StartPoint.toPoint2D(), 0, Constants.global_Width, Constants.global_Width);
                    joined.AddVertexAt(joined.NumberOfVertices, e.EndPoint.toPoint2D(), 0, Constants.global_Width, Constants.global_Width);
                }
                else if (entity is Arc e1)
                {
                    // A bulge belongs to the segment that starts at its vertex. The arc is
                    // therefore added end-first with its bulge, or start-first with the negated
                    // bulge. In both cases the second vertex has bulge 0, so the joining segment
                    // to the next entity is straight.
                    if (e1.getRotationDirection())
                    {
                        joined.AddVertexAt(joined.NumberOfVertices, e1.EndPoint.toPoint2D(), e1.getBulge(), Constants.global_Width, Constants.global_Width);
                        joined.AddVertexAt(joined.NumberOfVertices, e1.StartPoint.toPoint2D(), 0, Constants.global_Width, Constants.global_Width);
                    }
                    else
                    {
                        joined.AddVertexAt(joined.NumberOfVertices, e1.StartPoint.toPoint2D(), -e1.getBulge(), Constants.global_Width, Constants.global_Width);
                        joined.AddVertexAt(joined.NumberOfVertices, e1.EndPoint.toPoint2D(), 0, Constants.global_Width, Constants.global_Width);
                    }
                }

            }

            return joined;
        }

        public static List<pEdge> getAllEdges(this DBObjectCollection objs)
        {
            var edges = new List<pEdge>();

            foreach (DBObject o in objs)
            {
                // Throws InvalidCastException if an object is not an Entity.
                var e = (Entity)o;
                Point3d start;
                Point3d end;
                // Objects that are neither Line nor Arc still add this default edge, so the edge
                // count always equals the object count.
                pEdge edge = new pEdge();

                // Lines are reversed except when Constants.unitTest is set.
                var reverse = Constants.unitTest ? false : true;

                if (e is Line) {
                    // The using block disposes the entity taken from the caller's collection, so
                    // it cannot be used after this call.
                    using (var l = (Line)e)
                    {
                        start = l.StartPoint;
                        end = l.EndPoint;
                        edge = new pEdge(start, end, reverse,
                                (int)Constants.global_Width,
                                (int)Constants.global_Width);
                    }
                }

                if (e is Arc)
                {
                    using (var arc = (Arc)e)
                    {
                        start = arc.StartPoint;
                        end = arc.EndPoint;
                        // Arcs get reverse false in both modes and keep their start and end order.
                        reverse = Constants.unitTest ? false : false;
                        edge = new pEdge(start, end, reverse,
                                (int)Constants.global_Width,
                                (int)Constants.global_Width);

                        edge.radius = arc.Radius;
                        edge.setAngle(arc.StartAngle);
                        edge.setAngleTotal(arc.TotalAngle);
                        edge.setCenter(arc.Center);

                    }
                }

                edges.Add(edge);
            }

            return edges;
        }
    }
}
