/*
 * Exports picked drawing entities to a KML file. ExportEntitiesToKml opens one transaction on the
 * active drawing and keeps only the ids that are entities. It passes each one to
 * ExportEntityToKml, which works on a clone and sorts the result into two lists: placemarks for
 * points and texts, and KMLPoly outlines for curves and hatches. After the commit, each outline's
 * vertices are projected and linked to one shared style per colour, and every feature is
 * serialized under a single Kml root. FindFirstExistingPath is a separate helper that picks the
 * first template file name found on disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using SharpKml.Base;
using SharpKml.Dom;
using SharpKml.Engine;
using CYLAVIO.Models;
using CYLAVIO.Models.KML;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Geodetic;
using Teigha.Runtime;
using Teigha.DatabaseServices;
using Teigha.Colors;
using Teigha.Geometry;
using ApplicationServices = Teigha.ApplicationServices.Application;
using Application = LanlaZa.ApplicationServices.Application;
using Document = LanlaZa.ApplicationServices.Document;

namespace Singletons
{
    internal partial class BlockAttributeExporter
    {
        /// <summary>
        /// Looks for two template names in the given order and returns the first that exists, or
        /// null if neither does. The names carry no folder, so they are resolved against the
        /// process's current directory.
        /// </summary>
        public static string FindFirstExistingPath()
        {
            string[] paths = new string[]
            {
            "_cylavio.dwt",
            "_3dspcad.dwt",
            };
            foreach (string path in paths)
            {
                if (File.Exists(path))
                {
                    return path;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the picked entities to a KML file: points and texts as placemarks, curves and
        /// hatch outlines as rings or lines in their entity's colour. Drawing X and Y are projected
        /// to latitude and longitude; Z is kept as the altitude.
        /// </summary>
        public static void ExportEntitiesToKml(string fileName, ObjectId[] objectIds, Projection projection, UnitLANNODEX unit)
        {
            List<Placemark> placemarks = new List<Placemark>();
            List<KMLPoly> polygons = new List<KMLPoly>();
            // The ids are read from the active document's database, so they must come from that
            // drawing.
            Database database = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction transaction = database.TransactionManager.StartTransaction())
            {
                // Ids whose class does not derive from Entity are dropped first, so the cast after
                // GetObject only sees entities.
                foreach (ObjectId id in FilterObjectIdsByClass(objectIds, RXObject.GetClass(typeof(Entity))))
                {
                    // An identity transform is passed, so the clone keeps its drawing coordinates.
                    // Both lists are filled in place across all entities.
                    ExportEntityToKml((Entity)transaction.GetObject(id, OpenMode.ForRead), transaction, ref placemarks, ref polygons, projection, unit, Matrix3d.Identity);
                }
                // Objects are only opened for reading. The commit just closes the transaction; the
                // KML is built from the lists afterwards.
                transaction.Commit();
            }
            var document = new SharpKml.Dom.Document();
            // Holds the style ids already added to the document, so repeated colours do not
            // produce duplicate Style elements.
            var styleIds = new HashSet<string>();
            foreach (Placemark placemark in placemarks)
            {
                document.AddFeature(placemark);
            }
            foreach (KMLPoly polygon in polygons)
            {
                var coordinates = new CoordinateCollection();
                foreach (Point3d point in polygon.points)
                {
                    // Outline vertices are projected here, after the transaction ends. Points and
                    // texts are projected earlier, inside ExportEntityToKml.
                    LatLon geo = new projXY(point.X, point.Y).ToLatLon(projection, unit);
                    coordinates.Add(new Vector(geo.lat, geo.lon, point.Z));
                }
                // One style per colour, named after its RGB value.
                string styleId = polygon.acColor.Rgb.ToString("x6");
                // HashSet.Add returns false for an id already present. Two outlines of the same
                // colour therefore share the first style.
                if (styleIds.Add(styleId))
                {
                    // KML colours are ordered alpha, blue, green, red, so the RGB parts are passed
                    // in reverse with alpha 255 for a fully opaque line.
                    document.AddStyle(new Style { Id = styleId, Line = new LineStyle { Color = new Color32(255, polygon.acColor.Blue, polygon.acColor.Green, polygon.acColor.Red) } });
                }
                // A closed outline becomes a Polygon with a single outer ring, and an open one
                // becomes a LineString. Each refers to its style through a relative "#id" link.
                document.AddFeature(new Placemark
                {
                    Geometry = polygon.isClosed
                        ? new Polygon { OuterBoundary = new OuterBoundary { LinearRing = new LinearRing { Coordinates = coordinates } } }
                        : (Geometry)new LineString { Coordinates = coordinates },
                    StyleUrl = new Uri("#" + styleId, UriKind.Relative)
                });
            }
            var serializer = new Serializer();
            // The serializer puts the XML text in its Xml property. WriteAllText then replaces any
            // existing file with that name.
            serializer.Serialize(new Kml { Feature = document });
            File.WriteAllText(fileName, serializer.Xml);
        }

        private static ObjectId[] FilterObjectIdsByClass(ObjectId[] objectIds, RXClass objectClass)
        {
            // Keeps ids whose runtime class is the given class or derives from it, in their
            // original order.
            return (from id in objectIds
                    where id.ObjectClass.IsDerivedFrom(objectClass)
                    select id).ToArray();
        }

        /// <summary>
        /// A ByLayer colour is replaced by the colour of the entity's layer, which is read through
        /// the caller's transaction. Any other colour method is returned unchanged.
        /// </summary>
        private static Color GetEntityColor(Entity entity, Transaction transaction)
        {
            if (entity.Color.ColorMethod == ColorMethod.ByLayer)
            {
                Color Color = entity.Color;
                if (entity.Color.ColorMethod == ColorMethod.ByLayer)
                {
                    LayerTableRecord Layer = (LayerTableRecord)transaction.GetObject(entity.LayerId, OpenMode.ForRead);
                    Color = Layer.Color;
                }
                return Color;
            }
            return entity.Color;
        }

        /// <summary>
        /// Handles a single entity: points, texts, polylines, lines, circles, ellipses, splines and
        /// hatches. Any other type adds nothing. Any exception is printed to the command line and
        /// swallowed, so one failing entity does not stop the rest of the export.
        /// </summary>
        private static void ExportEntityToKml(Entity entity, Transaction transaction, ref List<Placemark> placemarks, ref List<KMLPoly> polygons, Projection projection, UnitLANNODEX unit, Matrix3d transform)
        {
            if (entity == null)
            {
                return;
            }
            try
            {
                // A clone is transformed and read, not the object from the transaction. A clone
                // that is not an Entity is skipped.
                Entity MapEnt = entity.Clone() as Entity;
                if (MapEnt == null)
                {
                    return;
                }
                // If the uniform-axes check fails, the transform is still tried. A
                // CannotScaleNonUniformly error drops the entity, while other Teigha errors leave
                // the clone as it is and processing goes on.
                if (HasUniformAxes(transform))
                {
                    MapEnt.TransformBy(transform);
                }
                else
                {
                    try
                    {
                        MapEnt.TransformBy(transform);
                    }
                    catch (Teigha.Runtime.Exception ex)
                    {
                        if (ex.ErrorStatus == ErrorStatus.CannotScaleNonUniformly)
                        {
                            MapEnt.Dispose();
                            return;
                        }
                    }
                }
                DBPoint Pt = MapEnt as DBPoint;
                if (Pt != null)
                {
                    Point3d Point = Pt.Position;
                    projXY Proj = new projXY(Point.X, Point.Y);
                    LatLon Geo = Proj.ToLatLon(projection, unit);
                    placemarks.Add(new Placemark
                    {
                        Geometry = new SharpKml.Dom.Point
                        {
                            Coordinate = new Vector(Geo.lat, Geo.lon, Point.Z)
                        }
                    });
                    return;
                }
                DBText Text = MapEnt as DBText;
                if (Text != null)
                {
                    // Texts are placed at their AlignmentPoint, not their Position, and are named
                    // with their string.
                    Point3d Point = Text.AlignmentPoint;
                    projXY Proj = new projXY(Point.X, Point.Y);
                    LatLon Geo = Proj.ToLatLon(projection, unit);
                    placemarks.Add(new Placemark
                    {
                        Name = Text.TextString,
                        Geometry = new SharpKml.Dom.Point
                        {
                            Coordinate = new Vector(Geo.lat, Geo.lon, Point.Z)
                        },
                        StyleUrl = new Uri("", UriKind.Relative)
                    });
                    return;
                }
                Polyline Pline = MapEnt as Polyline;
                if (Pline != null)
                {
                    // Bulged segments are replaced with the result of ReduceBulge before vertices
                    // are read, because KML coordinates only describe straight segments.
                    if (Pline.HasBulges)
                    {
                        Pline = Pline.ReduceBulge();
                    }
                    Point3dCollection PointList = Pline.getPoint3dCollection();
                    // The first vertex is repeated so the ring ends where it starts. For example,
                    // a closed four-vertex rectangle yields five coordinates.
                    if (Pline.Closed)
                    {
                        PointList.Add(Pline.GetPoint3dAt(0));
                    }
                    polygons.Add(new KMLPoly(PointList)
                    {
                        acColor = GetEntityColor(Pline, transaction),
                        isClosed = Pline.Closed,
                    });
                    return;
                }
                else if (MapEnt is Line || MapEnt is Circle || MapEnt is Ellipse || MapEnt is Spline)
                {
                    // Lines, circles, ellipses and splines are converted to a temporary polyline.
                    // The finally block below disposes it.
                    Polyline Polyln = MapEnt.ConvertToPOlyline();
                    try
                    {
                        // A conversion with no vertices adds no outline.
                        if (Polyln.NumberOfVertices == 0)
                        {
                            return;
                        }
                        Color fc = GetEntityColor(MapEnt, transaction);
                        Point3dCollection PointList = Polyln.getPoint3dCollection();
                        // Only circles and ellipses are closed, by repeating their first point
                        // when there is more than one. Lines and splines stay open LineStrings.
                        if ((MapEnt is Circle || MapEnt is Ellipse) && PointList.Count > 1)
                        {
                            PointList.Add(Polyln.GetPoint3dAt(0));
                        }
                        polygons.Add(new KMLPoly(PointList)
                        {
                            acColor = fc,
                            isClosed = MapEnt is Circle || MapEnt is Ellipse,
                        });
                        return;
                    }
                    finally
                    {
                        if (Polyln != null)
                        {
                            Polyln.Dispose();
                        }
                    }
                }
                else if (MapEnt is Hatch)
                {
                    Hatch hatch = MapEnt as Hatch;
                    try
                    {
                        // The hatch's boundary curves are combined into regions. Only the first
                        // region is used, and its outline becomes the exported ring.
                        List<Curve> c2r = hatch.GetBoundary();
                        DBObjectCollection c2rCollection = new DBObjectCollection();
                        foreach (Curve cur in c2r)
                        {
                            c2rCollection.Add(cur);
                        }
                        try
                        {
                            // Region creation can throw a Teigha exception for boundaries it
                            // cannot build. The catch below then drops the hatch.
                            DBObjectCollection regionArea = Teigha.DatabaseServices.Region.CreateFromCurves(c2rCollection);
                            if (regionArea.Count > 0)
                            {
                                Teigha.DatabaseServices.Region region = regionArea[0] as Teigha.DatabaseServices.Region;
                                if (region == null)
                                {
                                    return;
                                }
                                Polyline PolylnFrmRegn = region.toPolyline(false);
                                if (PolylnFrmRegn == null)
                                {
                                    return;
                                }
                                if (PolylnFrmRegn.HasBulges)
                                {
                                    PolylnFrmRegn = PolylnFrmRegn.ReduceBulge();
                                }
                                // The hatch's normal is copied onto the outline before its
                                // vertices are read.
                                PolylnFrmRegn.Normal = hatch.Normal;
                                Point3dCollection PointList = PolylnFrmRegn.getPoint3dCollection();
                                // A hatch outline is always closed, so its first point is appended
                                // unconditionally.
                                PointList.Add(PolylnFrmRegn.GetPoint3dAt(0));
                                KMLPoly Shape = new KMLPoly(PointList);
                                // Resolves a ByLayer colour the same way GetEntityColor does.
                                Color fc = hatch.Color;
                                if (fc.ColorMethod == ColorMethod.ByLayer)
                                {
                                    LayerTableRecord layr = (LayerTableRecord)transaction.GetObject(hatch.LayerId, OpenMode.ForRead);
                                    fc = layr.Color;
                                }
                                Shape.acColor = fc;
                                Shape.isClosed = true;
                                Shape.isHatch = true;
                                polygons.Add(Shape);
                                region.Dispose();
                            }
                            // Disposes the boundary curves once the region has been handled.
                            foreach (Curve curve in c2r)
                            {
                                curve.Dispose();
                            }
                        }
                        catch (Teigha.Runtime.Exception)
                        {
                            return;
                        }
                    }
                    finally
                    {
                        // Here hatch is the clone itself, so the clone is disposed whether the
                        // export succeeded or not.
                        if (hatch != null) hatch.Dispose();
                    }
                }
                return;
            }
            catch (System.Exception e)
            {
                // The message is written to the active document's command line.
                Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(string.Concat("", e.Message));
                return;
            }
        }
    }
}
