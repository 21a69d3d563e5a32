using BitMiracle.LibTiff.Classic;
using Newtonsoft.Json;
using Singletons;
using CYLAVIO.Models.Bing;
using CYLAVIO.Models.Geodetic;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Teiha = Teigha.Geometry;

namespace CYLAVIO.Helpers
{
    public class Bing_Helper
    {
        // The function validateKey() is used to validate a Bing API key by making a GET request to the Bing
        // Maps API and checking the response for errors.
        public static async Task<bool> validateKey(string apiKey)
        {
            // This starts as true, so an exception in the request shows a message and still
            // returns true. Only a non-success status code returns false.
            bool apiKeyValid = true;
            string imageStyle = "Road";
            double lat = 33.85457405324484;
            double lon = -92.05595482191036;
            int zoom = 15;
            // A single metadata request at a fixed point and zoom is enough, because only the HTTP
            // status matters here and the response body is never read.
            string reqUrl =
                string.Format(
                    "http://dev.virtualearth.net/REST/V1/Imagery/Metadata/{0}/{1},{2}?zl={3}&$format=xml&key={4}",
                    imageStyle, lat, lon, zoom, apiKey);
            using (var httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(reqUrl);
                    if (response.IsSuccessStatusCode)
                        apiKeyValid = true;
                    else
                        apiKeyValid = false;
                }
                catch (Exception e)
                {
                    MessageBox.Show("Error validating Bing API key: " + e.Message);
                }
            }

            return apiKeyValid;
        }

        public static void setBingKey(string BingKey)
        {
            Properties.Settings.Default.bingKey = BingKey;
            // Save writes the key to the user settings file so that getBingKey returns it in later
            // sessions.
            Properties.Settings.Default.Save();
        }

        public static string getBingKey()
        {
            return Properties.Settings.Default.bingKey;
        }

        /// <summary>
        /// Bing Map Scale
        /// </summary>
        /// <param name="zoomLevel">zoomLevel</param>
        /// <param name="Lat">Latitude</param>
        /// <returns>Scale</returns>
        public static double getScale(int zoomLevel, double Lat)
        {
            double lat = Lat;
            // Web Mercator ground resolution in metres per pixel: 156543.04 m/px at the equator
            // for zoom 0, halved for each zoom level and scaled by cos(latitude). Example: zoom 15
            // at latitude 60 gives 156543.04 * 0.5 / 32768, about 2.39 m/px.
            return 156543.04 * Math.Cos(lat * Math.PI / 180) / Math.Pow(2, zoomLevel);
        }

        /// <summary>
        /// Check if all files exist
        /// </summary>
        /// <param name="tiles">Tiles List</param>
        /// <returns></returns>
        public static bool CheckAllFilesExist(List<Tile> tiles)
        {
            foreach (var tile in tiles)
            {
                string destinationFilePath = tile.filePath;
                // This stops at the first missing file. An empty tile list returns true.
                if (!File.Exists(destinationFilePath))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Calculate the angle between two  2D points.
        /// </summary>
        /// <param name="x1">X1</param>
        /// <param name="y1">Y1</param>
        /// <param name="x2">X2</param>
        /// <param name="y2">Y2</param>
        /// <returns>Returns the angle measured next to the X axis.</returns>
        public static double getAngle(double x1, double y1, double x2, double y2)
        {
            Teiha.Point3d point1 = new Teiha.Point3d();
            point1 = new Teiha.Point3d(x1, y1, 0.0);

            Teiha.Point3d point2 = new Teiha.Point3d();
            point2 = new Teiha.Point3d(x2, y2, 0.0);

            // The plane normal is +Z through point1, so AngleOnPlane measures the angle from the X
            // axis in the XY plane, counter-clockwise, in radians from 0 up to 2π.
            Teiha.Plane plane = new Teiha.Plane(point1, new Teiha.Vector3d(0.0, 0.0, 1.0));

            return point1.GetVectorTo(point2).AngleOnPlane(plane);
        }

        /// <summary>
        /// The function `getBingElevation` retrieves the elevation of a list of latitude and longitude
        /// coordinates using the Bing Maps API.
        /// </summary>
        /// <param name="llList">The `List<LatLon>` parameter represents a list of latitude and
        /// longitude coordinates (`LatLon`) for which you want to retrieve the elevation using the Bing Maps
        /// API. Each `LatLon` object contains a latitude value and a longitude value.</param>
        /// <returns>
        /// The method `getBingElevation` returns a `Task<List<double>>`. The `List<double>` contains the
        /// elevation values for the given latitude and longitude points.
        /// </returns>
        public async static Task<List<double>> getBingElevation(List<LatLon> llList)
        {
            string points = "";
            foreach (LatLon ll in llList)
            {
                // Each point is written as "lat,lon,", the numbers with a decimal point whatever
                // the culture, so they can't mix with the separating commas.
                points += ll.lat.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + ll.lon.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            }
            // This drops the trailing comma. With an empty list, points is "" and Substring(0, -1)
            // throws before any request is sent.
            points = points.Substring(0, (points.Length - 1));

            List<double> elev = new List<double>();
            string output = "";
            string baseUrl = "http://dev.virtualearth.net/REST/v1/Elevation/List";
            // The key is read from BingMapCommands.StatusMessage, not from the user settings in
            // getBingKey.
            string key = BingMapCommands.StatusMessage;
            string postData = points;
            System.Net.WebRequest req = System.Net.WebRequest.Create(baseUrl + "?heights=ellipsoid&key=" + key);
            req.Method = "POST";
            req.ContentType = "application/json";

            byte[] sentData = Encoding.UTF8.GetBytes(postData);
            req.ContentLength = sentData.Length;

            // The request body is written outside the try block, so a failure to connect here
            // reaches the caller instead of the message box.
            Stream sendStream = req.GetRequestStream();
            sendStream.Write(sentData, 0, sentData.Length);
            sendStream.Close();

            try
            {
                var response = req.GetResponse();
                var outputStream = response.GetResponseStream();
                using (StreamReader textReader = new StreamReader(outputStream))
                {
                    output = textReader.ReadToEnd();
                }
                outputStream.Dispose();
                response.Close();

                var obj = JsonConvert.DeserializeObject<RootObject>(output);
                // This assumes at least one resource set and one resource. A response with an
                // empty list throws an index error, which the WebException handler below does not
                // catch.
                var results = obj.resourceSets[0].resources[0].elevations;
                // The response holds one elevation per input point, in order.
                for (int i = 0; i < results.Count(); i += 1)
                {
                    elev.Add(Convert.ToDouble(results[i]));
                }
                obj = null;
                results = null;
            }
            catch (WebException ex)
            {
                // On failure the list is returned empty or partly filled, and callers cannot tell
                // this apart from a valid result with fewer heights.
                MessageBox.Show("Error retrieving elevation: " + ex.Message);
            }
            return elev;
        }

        /// <summary>
        /// The function retrieves the geoid height (N) for a given latitude and longitude using the Bing
        /// Maps API.
        /// </summary>
        /// <param name="ll">The parameter "ll" is of type LatLon, which represents a latitude and longitude
        /// coordinate pair. It is used to specify the location for which the geoid height (N) needs to be
        /// retrieved.</param>
        /// <returns>
        /// The method is returning the value of the variable "N", which represents the geoid height for the
        /// given latitude and longitude coordinates.
        /// </returns>
        public async static Task<double> getGeoidN(LatLon ll)
        {
            // The coordinates go straight into the query string, with a decimal point whatever
            // the culture.
            string strMapArea = ll.lat.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + ll.lon.ToString(System.Globalization.CultureInfo.InvariantCulture);
            string reqUrl = "https://dev.virtualearth.net/REST/v1/Elevation/List?points=" + strMapArea + "&heights=geoid&key=" + BingMapCommands.StatusMessage;
            // N stays 0 on any error. A returned 0 is therefore either a real geoid height or a
            // failed request.
            double N = 0;
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    HttpResponseMessage response = await httpClient.GetAsync(reqUrl);
                    if (response.IsSuccessStatusCode)
                    {
                        string json = await response.Content.ReadAsStringAsync();
                        var obj = JsonConvert.DeserializeObject<RootObject>(json);
                        var results = obj.resourceSets[0].resources[0].elevations;
                        N = Convert.ToDouble(results[0]);
                    }
                    else
                    {
                        MessageBox.Show(string.Format("Error retrieving geoid height: {0}", response.StatusCode));
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error retrieving geoid height: " + ex.Message);
                }
            }
            return N;
        }
        /// <summary>
        /// Crop image
        /// </summary>
        /// <param name="sourceImage">Source Image</param>
        /// <param name="cropRect">Crop Rectangle</param>
        /// <returns>Cropped Image</returns>
        public static System.Drawing.Bitmap CropImage(System.Drawing.Bitmap sourceImage, System.Drawing.Rectangle cropRect)
        {
            // The crop rectangle must have a positive width and height, or the Bitmap constructor
            // throws. The caller owns the returned bitmap and must dispose it.
            Bitmap target = new Bitmap(cropRect.Width, cropRect.Height);

            using (Graphics g = Graphics.FromImage(target))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                // Source and destination are the same size, so the pixels are copied 1:1 and the
                // interpolation mode has no scaling to do. Any part of cropRect outside the source
                // stays transparent.
                g.DrawImage(sourceImage, new Rectangle(0, 0, cropRect.Width, cropRect.Height),
                                 cropRect, GraphicsUnit.Pixel);
            }
            return target;
        }
    }
}
