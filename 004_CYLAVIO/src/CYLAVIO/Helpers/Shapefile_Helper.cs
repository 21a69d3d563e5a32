/*
 * Maps OGR WKB geometry type codes to plain base type names, and defines a small record for
 * summary details of a shapefile. The 2D, 25D, M and ZM variants of six geometry kinds each
 * collapse to one name, and any other code gives "Unknown".
 */
using OSGeo.OGR;
using System.Collections.Generic;

namespace CYLAVIO.Helpers
{
    public class Shapefile_Helper
    {
        /// <summary>
        /// The class has no state, and GetGeometryTypeName is static, so no instance is needed to
        /// call it.
        /// </summary>
        public Shapefile_Helper() { }

        /// <summary>
        /// For example, wkbPoint25D and wkbPointZM both give "Point", while wkbGeometryCollection
        /// matches no case.
        /// </summary>
        public static string GetGeometryTypeName(wkbGeometryType geomType)
        {
            switch (geomType)
            {
                case wkbGeometryType.wkbPoint:
                case wkbGeometryType.wkbPoint25D:
                case wkbGeometryType.wkbPointM:
                case wkbGeometryType.wkbPointZM:
                    return "Point";
                case wkbGeometryType.wkbLineString:
                case wkbGeometryType.wkbLineString25D:
                case wkbGeometryType.wkbLineStringM:
                case wkbGeometryType.wkbLineStringZM:
                    return "LineString";
                case wkbGeometryType.wkbPolygon:
                case wkbGeometryType.wkbPolygon25D:
                case wkbGeometryType.wkbPolygonM:
                case wkbGeometryType.wkbPolygonZM:
                    return "Polygon";
                case wkbGeometryType.wkbMultiPoint:
                case wkbGeometryType.wkbMultiPoint25D:
                case wkbGeometryType.wkbMultiPointM:
                case wkbGeometryType.wkbMultiPointZM:
                    return "MultiPoint";
                case wkbGeometryType.wkbMultiLineString:
                case wkbGeometryType.wkbMultiLineString25D:
                case wkbGeometryType.wkbMultiLineStringM:
                case wkbGeometryType.wkbMultiLineStringZM:
                    return "MultiLineString";
                case wkbGeometryType.wkbMultiPolygon:
                case wkbGeometryType.wkbMultiPolygon25D:
                case wkbGeometryType.wkbMultiPolygonM:
                case wkbGeometryType.wkbMultiPolygonZM:
                    return "MultiPolygon";
                // Codes not listed above, including collections and wkbUnknown, fall here rather
                // than throwing.
                default:
                    return "Unknown";
            }
        }
    }

    public class ShapefileInfo
    {
        /// <summary>
        /// The shape type is held as a string, not as the OGR enum.
        /// </summary>
        public string ShapeType { get; set; }
        public int NumberOfRecords { get; set; }
        /// <summary>
        /// Starts as an empty list, so field names can be added without first creating one.
        /// </summary>
        public List<string> Fields { get; set; } = new List<string>();
    }
}
