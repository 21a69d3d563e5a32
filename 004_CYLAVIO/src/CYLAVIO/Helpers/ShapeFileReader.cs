/*
 * Reads ESRI shapefiles with NetTopologySuite and turns their features into the program's own
 * topography and raster point objects. Line features become ContourPolyline objects whose vertices
 * are Teigha 3D points. Each vertex is lifted to the elevation stored in the feature's "Elevation"
 * attribute. Point features become TiffPoint objects whose height comes from the "Z7" attribute.
 * Each method reads the whole file at once, and features of any other geometry type are skipped.
 */
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NetTopologySuite.IO.Esri;
using CYLAVIO.Models.Raster;
using CYLAVIO.Models.Topography;
using System;
using System.Collections.Generic;

namespace CYLAVIO.Helpers
{
    public class ShapeFileReader
    {
        public ShapeFileReader() { }

        /// <summary>
        /// A null or empty path returns an empty list, so callers need no separate check. Features
        /// that are neither a LineString nor a MultiLineString add nothing to the result.
        /// </summary>
        public static List<ContourPolyline> readContourShapefile(string shapefilePath)
        {
            List<ContourPolyline> polylineList = new List<ContourPolyline>();

            if (string.IsNullOrEmpty(shapefilePath)) return polylineList;

            var features = Shapefile.ReadAllFeatures(shapefilePath);

            for (int fId = 0; fId < features.Length; fId += 1)
            {
                Feature ft = features[fId];
                Geometry geom = ft.Geometry;

                if (geom is LineString line)
                {
                    ContourPolyline polyline = new ContourPolyline();
                    Teigha.Geometry.Point3dCollection vertices = new Teigha.Geometry.Point3dCollection();
                    // Elevation is set before the vertex loop because every vertex takes its Z
                    // from it. Any Z stored in the shapefile coordinates is ignored, so each
                    // contour lies flat at its attribute height.
                    polyline.Elevation = Convert.ToDouble(ft.Attributes["Elevation"]);
                    for (int coordId = 0; coordId < line.NumPoints; coordId += 1)
                    {
                        Coordinate point = line.GetCoordinateN(coordId);
                        vertices.Add(new Teigha.Geometry.Point3d(point.X, point.Y, polyline.Elevation));
                    }
                    // The polyline is built only after the whole vertex collection is filled.
                    polyline.createContourPolylineFromPointCollection(vertices);
                    polylineList.Add(polyline);
                }
                else if (geom is MultiLineString multiLine)
                {
                    // Each member of the multi-line becomes its own ContourPolyline, and all of
                    // them share the feature's elevation. For example, a feature with two parts at
                    // elevation 120 yields two polylines, both at Z 120.
                    foreach (Geometry g in multiLine)
                    {
                        // When a member is a LineString, NumGeometries is 1 and GetGeometryN(0)
                        // returns the line itself, so this loop runs once per member.
                        for (int partId = 0; partId < g.NumGeometries; partId += 1)
                        {
                            ContourPolyline polyline = new ContourPolyline();
                            Teigha.Geometry.Point3dCollection vertices = new Teigha.Geometry.Point3dCollection();
                            polyline.Elevation = Convert.ToDouble(ft.Attributes["Elevation"]);
                            LineString subLine = (LineString)g.GetGeometryN(partId);
                            Teigha.DatabaseServices.Polyline lwp = new Teigha.DatabaseServices.Polyline();
                            for (int pointId = 0; pointId < subLine.NumPoints; pointId += 1)
                            {
                                Coordinate point = subLine.GetCoordinateN(pointId);
                                vertices.Add(new Teigha.Geometry.Point3d(point.X, point.Y, polyline.Elevation));
                            }
                            polyline.createContourPolylineFromPointCollection(vertices);
                            polylineList.Add(polyline);
                        }
                    }
                }
            }

            return polylineList;
        }

        /// <summary>
        /// Unlike the contour reader, this method does not check the path first. Only Point
        /// features are kept, and each height comes from the "Z7" attribute rather than the point's
        /// Z coordinate.
        /// </summary>
        public static List<TiffPoint> readPointShapefile(string shapefilePath)
        {
            List<TiffPoint> tiffPoints = new List<TiffPoint>();

            var features = Shapefile.ReadAllFeatures(shapefilePath);

            for (int fId = 0; fId < features.Length; fId += 1)
            {
                Feature ft = features[fId];
                Geometry geom = ft.Geometry;

                if (geom is Point point)
                {
                    double height = Convert.ToDouble(ft.Attributes["Z7"]);
                    TiffPoint tp = new TiffPoint(point.X, point.Y, height);
                    tiffPoints.Add(tp);
                }
            }

            return tiffPoints;
        }
    }
}
