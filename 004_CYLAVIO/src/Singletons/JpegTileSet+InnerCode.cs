/*
 * Writes six-line world files that place a raster in a projected coordinate system. WriteWorldFile
 * projects corners taken from a WorldFile through BlockExporter.ConvertLatLonToProjXY on an
 * ellipsoid built from the projection, and derives the pixel terms from projected distances.
 * WriteTransform instead takes bound points already in projected coordinates plus the pixel grid
 * size, and derives scale, rotation and origin from them. Both write every number with the
 * invariant culture, so the decimal separator does not follow the machine locale, and each call
 * creates or overwrites the file at the given path.
 */
using CYLAVIO.Models;
using CYLAVIO.Models.Bing;
using CYLAVIO.Models.Geodetic;
using System;
using System.IO;

namespace Singletons
{
    internal partial class JpegTileSet
    {
        /// <summary>
        /// 生成.jgw文件
        /// </summary>
        /// <param name="filePath">文件路径以及名称</param>
        /// <param name="worldFile">bing离线地图</param>
        /// <param name="width">图片宽度像素数</param>
        /// <param name="height">图片高度像素数</param>
        /// <param name="projection">投影信息</param>
        /// <param name="unit">距离单位</param>
        public void WriteWorldFile(string filePath, WorldFile worldFile, int width, int height, Projection projection, UnitLANNODEX unit)
        {
            // The ellipsoid is built from the projection's own axes, so every conversion below
            // uses the same datum.
            double semimajor = projection.GetSemimajorAxis();
            double semiminor = projection.GetSemiMinorAxis();
            // The third argument is true only when the projection's text starts with
            // WGS_84_UTM_zone_South.
            Ellipsoid theEllipsoid =
                new Ellipsoid(semimajor, semiminor, projection.ToString().StartsWith("WGS_84_UTM_zone_South"));

            LatLon cornerDD = new LatLon(worldFile.YOrigin, worldFile.XOrigin);
            TRF trf = new TRF();

            // bbXy1 is the projected origin corner; its X and Y become the last two lines of the
            // file.
            projXY bbXy1 = BlockExporter.ConvertLatLonToProjXY(theEllipsoid, trf, projection, cornerDD, unit);

            // Far corner: each origin coordinate plus pixel count times pixel size, still in
            // WorldFile units.
            double cornerLon = worldFile.YOrigin + width * worldFile.YPixelSize;
            double cornerLat = worldFile.XOrigin + height * worldFile.XPixelSize;
            LatLon cornerDD2 = new LatLon(cornerLon, cornerLat);

            projXY cornerXy11 = BlockExporter.ConvertLatLonToProjXY(theEllipsoid, trf, projection, cornerDD2, unit);
            // cornerXy2 keeps the origin's first coordinate and takes the far corner's second, so
            // its distance from bbXy1 spans a single image edge.
            projXY cornerXy2 = BlockExporter.ConvertLatLonToProjXY(theEllipsoid, trf, projection, new LatLon(cornerDD.lat, cornerLat), unit);

            double ewScale = (cornerXy11.X - bbXy1.X) / height;
            double nsScale = -(cornerXy11.Y - bbXy1.Y) / width;

            // Create the World File
            StreamWriter sw = new StreamWriter(filePath);

            // Straight-line distance in projected units between bbXy1 and cornerXy2.
            double f_dis = Math.Sqrt(Math.Pow(cornerXy2.X - bbXy1.X, 2) + Math.Pow(cornerXy2.Y - bbXy1.Y, 2));
            f_dis = f_dis * 1000 / 112;

            sw.WriteLine(ewScale.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // The second and third lines hold the same magnitude with opposite signs.
            sw.WriteLine("-" + f_dis.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sw.WriteLine(f_dis.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sw.WriteLine(nsScale.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sw.WriteLine(bbXy1.X.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sw.WriteLine(bbXy1.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sw.Close();
        }

        /// <summary>
        /// 将全局经纬度转换为局部投影系下的仿射变换参数
        /// </summary>
        public static void WriteTransform(
            double widthScale,
            double heightScale,
            Tuple<double, double> leftTBoundPoint,
            Tuple<double, double> rightTBoundPoint,
            Tuple<double, double> btmBoundPoint,
            UnitLANNODEX unit,
            string filepath)
        {
            // Horizontal extent comes from the top edge, left to right, and vertical extent from
            // the left edge, top to bottom; dividing each by its pixel count gives one pixel's
            // size.
            double xDistance_base_x = rightTBoundPoint.Item1 - leftTBoundPoint.Item1;
            double yDistance_base_y = leftTBoundPoint.Item2 - btmBoundPoint.Item2;

            double widthRatio = xDistance_base_x / widthScale;
            double heightRatio = yDistance_base_y / heightScale;

            double xDistance_global = rightTBoundPoint.Item1 - leftTBoundPoint.Item1;
            double yDistance_global = rightTBoundPoint.Item2 - leftTBoundPoint.Item2;
            // Angle of the top edge against the x axis; zero when both top points share a Y.
            double horizontalAngle = Math.Atan2(yDistance_global, xDistance_global);

            double xDistance_vertical = leftTBoundPoint.Item1 - btmBoundPoint.Item1;
            double yDistance_vertical = leftTBoundPoint.Item2 - btmBoundPoint.Item2;
            // Arguments are swapped against the call above, so this is the left edge's angle from
            // the y axis and a vertical edge gives zero.
            double verticalAngle = Math.Atan2(xDistance_vertical, yDistance_vertical);

            // Example: top-left (0,100), top-right (200,100), bottom (0,0), widthScale 100,
            // heightScale 50 gives widthRatio 2, heightRatio 2, both angles 0, so these four are
            // 2, 0, -0 and -2.
            double dist_xCoord_by_true = widthRatio * Math.Cos(horizontalAngle);
            double dist_yCoord_by_true = widthRatio * Math.Sin(horizontalAngle);
            double dist_xCoord_by_geo = -heightRatio * Math.Sin(verticalAngle);
            double dist_yCoord_by_geo = -heightRatio * Math.Cos(verticalAngle);

            // The origin is the top-left point stepped back by one pixel in each direction, scaled
            // by unit.Meters; the example above with Meters 1 gives (0 - 2, 100 + 2) = (-2, 102).
            double origin_xCoord = leftTBoundPoint.Item1 - (dist_xCoord_by_true * unit.Meters + dist_yCoord_by_true * unit.Meters);
            double origin_yCoord = leftTBoundPoint.Item2 - (dist_xCoord_by_geo * unit.Meters + dist_yCoord_by_geo * unit.Meters);

            using (StreamWriter sw = File.CreateText(filepath))
            {
                // The "0" before the point writes a value of zero as 0, not as an empty line
                // the world-file reader could not parse.
                sw.WriteLine(dist_xCoord_by_true.ToString("0.#################", System.Globalization.CultureInfo.InvariantCulture));
                // Lines are written in the order x-by-true, x-by-geo, y-by-true, y-by-geo, then
                // the origin X and Y.
                sw.WriteLine(dist_xCoord_by_geo.ToString("0.#################", System.Globalization.CultureInfo.InvariantCulture));
                sw.WriteLine(dist_yCoord_by_true.ToString("0.#################", System.Globalization.CultureInfo.InvariantCulture));
                sw.WriteLine(dist_yCoord_by_geo.ToString("0.#################", System.Globalization.CultureInfo.InvariantCulture));
                sw.WriteLine(origin_xCoord.ToString("0.#################", System.Globalization.CultureInfo.InvariantCulture));
                sw.WriteLine(origin_yCoord.ToString("0.#################", System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }
}
