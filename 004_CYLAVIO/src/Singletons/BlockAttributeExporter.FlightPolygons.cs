/*
 * Reads the selected polylines inside one transaction, turns each into a FlightPolygon with its
 * vertex list and extents, and appends it to the application-wide flight polygon list. That whole
 * list is then ranked, and each entry is written as its own KML file holding a single styled
 * polygon placemark. Vertices are converted from drawing coordinates to latitude and longitude
 * with the given projection and unit before they are written. A polygon's rank sets both its
 * description number and its file name, so the sort order decides the numbering.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanlaZa.ApplicationServices;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Kml = SharpKml.Dom;
using KmlBase = SharpKml.Base;

using CYLAVIO.Models;
using CYLAVIO.Services;
using CYLAVIO.Models.UserControls;
using CYLAVIO.Models.Documents;
using CYLAVIO.Models.Documents.Blocks;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.KML;
using Polyline = Teigha.DatabaseServices.Polyline;
using Teigha.GraphicsSystem;

namespace Singletons
{
    internal partial class BlockAttributeExporter
    {
        public static void ExportFlightPolygons(string projectName, ObjectId[] pIds,
            Projection projection, UnitLANNODEX inputUnitLANNODEX)
        {
            Document doc = DocumentExtension.DocumentManager.MdiActiveDocument;
            Database db = HostApplicationServices.WorkingDatabase;
            String styleHref = "";

            // This is the shared list in AppData, not a copy, so polygons added below stay in it,
            // and every polygon already in it is exported too.
            List<FlightPolygon> flightPolygons = AppData.Instance._.FlightPolygons;
            List<FlightPolygon> sortedFlightPolygons;
            using (Transaction tm = db.TransactionManager.StartTransaction())
            {
                Int32 numEquals = 0;

                foreach (ObjectId pId in pIds)
                {
                    Entity entity = (Entity)tm.GetObject(pId, OpenMode.ForRead);
                    // Entities that are not polylines are skipped without notice; if no id is a
                    // polyline, only the existing list is exported.
                    if (entity is Polyline)
                    {
                        var polylineO = entity as Polyline;
                        if(polylineO.Closed) polylineO = closedPoly(polylineO);
                        var polyline = polylineO;
                        try
                        {
                            Color c = entity.Color;
                            if (c.IsByLayer)
                            {
                                var layerTR = (LayerTableRecord)tm.GetObject(entity.LayerId, OpenMode.ForRead);
                                c = layerTR.Color;
                            }

                            var polyExtent = polyline.GeometricExtents;
                            var distinctPoints = polylinePointsDistinct(polyline);

                            // When the polyline ends where it starts, the repeated closing vertex
                            // is dropped; numEquals stays 0 here, so exactly one point is removed,
                            // e.g. 5 points become 4.
                            if (polyline.EndPoint == polyline.StartPoint)
                            {
                                distinctPoints = distinctPoints.Take(distinctPoints.Count - 1 - numEquals).ToList();
                            }

                            var newPolygon = new FlightPolygon(distinctPoints);

                            newPolygon.setPolygonExtent(polyExtent);
                            flightPolygons.Add(newPolygon);
                        }
                        finally
                        {
                            if (polyline != null)
                                polyline.Dispose();
                        }
                    }
                }
                tm.Commit();
            }

            // A larger flightAreaTerritory comes first, and ties go to the smaller
            // flightAreaTotal; rank 1 is therefore the polygon with the largest territory value.
            sortedFlightPolygons = flightPolygons.OrderByDescending(fp => fp.flightAreaTerritory).ThenBy(fp => fp.flightAreaTotal).ToList();

            for (int index = 0; index < sortedFlightPolygons.Count; index += 1)
            {
                CYLAVIO.Models.KML.FlightPolygon fp = sortedFlightPolygons[index];

                // The 1-based rank is stored on the polygon itself, so later users of the shared
                // list can see it.
                fp.polylineDesc = (index + 1).ToString();

                Kml.Kml kml = new Kml.Kml();
                Kml.Document kmlDoc = new Kml.Document();
                kml.Feature = kmlDoc;

                string name = projectName;
                // The path is the project name as a folder plus the rank followed by the style
                // tag, e.g. index 0 gives "1" plus the tag; a relative project name resolves
                // against the current directory.
                styleHref = Path.Combine(name, (index + 1).ToString() + Manager.Instance.config().TEMPLATES_FLIGHT_POLYGON_STYLE_TAG);
                Kml.Style footprintStyle = new Kml.Style();
                footprintStyle.Id = Manager.Instance.config().TEMPLATES_FLIGHT_POLYGON_STYLE_TAG;
                footprintStyle.Polygon = new Kml.PolygonStyle();
                // Color32 takes alpha, blue, green, red, so the fill is half-transparent red and
                // the outline below is opaque red.
                footprintStyle.Polygon.Color = new KmlBase.Color32(127, 0, 0, 255);
                footprintStyle.Polygon.Fill = true;
                footprintStyle.Polygon.Outline = true;
                footprintStyle.Line = new Kml.LineStyle();
                footprintStyle.Line.Color = new KmlBase.Color32(255, 0, 0, 255);
                footprintStyle.Line.Width = 2.0;
                kmlDoc.AddStyle(footprintStyle);
                Kml.Polygon polygon = new Kml.Polygon();
                polygon.OuterBoundary = new Kml.OuterBoundary();
                polygon.OuterBoundary.LinearRing = new Kml.LinearRing();
                polygon.OuterBoundary.LinearRing.Coordinates = new Kml.CoordinateCollection();
                // Each vertex is projected to geographic coordinates; Vector takes latitude,
                // longitude and altitude, and the altitude is the vertex Z unchanged.
                foreach (Point3d vert in fp.polyline3d)
                {
                    projXY projection_xy = new projXY(vert.X, vert.Y);
                    LatLon polyline = projection_xy.ProjXY_LonLat(projection, inputUnitLANNODEX);

                    polygon.OuterBoundary.LinearRing.Coordinates.Add(new KmlBase.Vector(polyline.lat, polyline.lon,
                        vert.Z));
                }
                Kml.Placemark footprintPlacemark = new Kml.Placemark();
                footprintPlacemark.Name = "";
                footprintPlacemark.Geometry = polygon;
                // The style URL is the style id as a fragment, which resolves to the style added
                // to this same document.
                footprintPlacemark.StyleUrl = new Uri("#" + footprintStyle.Id, UriKind.Relative);
                kmlDoc.AddFeature(footprintPlacemark);
                KmlBase.Serializer serializer = new KmlBase.Serializer();
                serializer.Serialize(kml);
                string body = serializer.Xml;
                // The file is written only when the tag is itself the path's extension, as with a
                // tag that is a single dot-led extension; otherwise no polygon is written.
                // WriteAllText overwrites an existing file and throws if the project folder does
                // not exist.
                if (string.Equals(Path.GetExtension(styleHref), Manager.Instance.config().TEMPLATES_FLIGHT_POLYGON_STYLE_TAG))
                {
                    File.WriteAllText(styleHref, body);
                }
            }
        }
    }
}
