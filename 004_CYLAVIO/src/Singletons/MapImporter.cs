/*
 * Downloads imagery tiles and the service metadata over HTTP, stitches the tiles into one
 * georeferenced image, and draws polygon, label and node-and-way geometry into the drawing's model
 * space. RenderMapAsync drives the image path: LatLongToTileXY picks the tile range,
 * DownloadBytesAsync fetches each tile in parallel, TilePixelToCoords turns the outer tile corners
 * back into latitude and longitude, and WriteWorldFile records the projected corners beside the
 * image. FetchMapServers and FindRecordValue each block on a single metadata request, and both set
 * the process-wide ServicePointManager protocol before sending it. The drawing methods each open,
 * fill and commit their own transaction, and EnsureLayer must run inside one of them.
 * ImportGeoJsonFile and BuildPolylines follow the same two-stage pattern: first map node ids to
 * projected points, then build polylines from lists of ids.
 */
namespace Singletons
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Threading.Tasks;
    using LanlaZa.ApplicationServices;
    using LanlaZa.EditorInput;
    using Newtonsoft.Json.Linq;
    using CYLAVIO.Models;
    using CYLAVIO.Models.Bing;
    using CYLAVIO.Models.Geodetic;
    using CYLAVIO.Models.KML;
    using Teigha.DatabaseServices;
    using Teigha.Geometry;
    using Teigha.Runtime;

    /// <summary>
    /// Downloads imagery tiles and stitches them into a georeferenced image, reads the Bing
    /// imagery metadata, draws KML and JSON geometry into the drawing and splits extents into a grid.
    /// </summary>
    internal class MapImporter
    {
        /// <summary>
        /// Returns the tile span of a lat/lon rectangle at a given zoom level.
        /// </summary>
        /// <param name="topLeft">Top-left corner coordinate.</param>
        /// <param name="bottomRight">Bottom-right corner coordinate.</param>
        /// <param name="projection">Projection type.</param>
        /// <param name="unit">Unit LANNODEX.</param>
        /// <param name="zoomLevel">Zoom level.</param>
        /// <returns>Width and height of the span in tiles.</returns>
        public static (int, int) GetCellSpan(
            LatLon topLeft,
            LatLon bottomRight,
            Projection projection,
            UnitLANNODEX unit,
            int zoomLevel)
        {
            // Both corners go through the same tile formula, so the span is the difference of
            // their tile indices. For example, at zoom 1 the point at latitude 0, longitude 0
            // falls in tile (1,1).
            var (startTileX, startTileY) =
                LatLongToTileXY(
                    topLeft.lat,
                    topLeft.lon,
                    zoomLevel);

            var (endTileX, endTileY) =
                LatLongToTileXY(
                    bottomRight.lat,
                    bottomRight.lon,
                    zoomLevel);

            // The difference counts tile boundaries, not tiles, so a constant is added to each
            // axis; a start and end tile that are equal still give a non-zero span.
            int width = endTileX - startTileX + ResourceConstants.ReadInt32(104168);
            int height = endTileY - startTileY + ResourceConstants.ReadInt32(104172);

            return (width, height);
        }

        /// <summary>
        /// Fetches the Bing imagery metadata and parses it into <see cref="MapServer"/> models.
        /// </summary>
        /// <returns>List of map servers.</returns>
        public static List<MapServer> FetchMapServers()
        {
            // The request URL is a shared base string followed by a path; FindRecordValue uses the
            // same base with a different path.
            string requestPath = StringTable.ReadInternedString(146258);
            string requestUrl = StringTable.ReadInternedString(146265) + requestPath;

            // Assigning SecurityProtocol changes the setting for every later HTTP connection in
            // the process, not only this request.
            ServicePointManager
                .SecurityProtocol = (SecurityProtocolType)ResourceConstants.ReadInt32(104176);
            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders
                    .Add(StringTable.ReadInternedString(146487), StringTable.ReadInternedString(85361));
                // Reading .Result blocks the calling thread until the response arrives, and
                // EnsureSuccessStatusCode turns any non-success status into an
                // HttpRequestException that leaves this method.
                HttpResponseMessage httpResponse =
                    httpClient.GetAsync(requestUrl).Result;
                httpResponse.EnsureSuccessStatusCode();
                string content =
                    httpResponse.Content
                        .ReadAsStringAsync()
                        .Result;
                var servers = new List<MapServer>();
                var rootObj = JObject.Parse(content);
                // The response is a root object holding an array of resources, and each resource
                // may hold an array of services; a missing root array makes the foreach throw.
                var resArr = (JArray)rootObj[StringTable.ReadInternedString(146514)];
                foreach (var resource in resArr)
                {
                    // A resource without a service array, or with a non-array value there, is
                    // skipped.
                    if (!(resource[StringTable.ReadInternedString(146531)] is JArray imgServices)) continue;

                    foreach (var svc in imgServices)
                    {
                        var url = svc[StringTable.ReadInternedString(26286)]?.ToString();
                        var providerRaw = svc[StringTable.ReadInternedString(146546)]?.ToString();

                        var versionStr = svc[StringTable.ReadInternedString(146573)]?.ToString();
                        // int.Parse runs before the provider check and outside the try block, so a
                        // service whose version is missing or not numeric throws out of the whole
                        // method instead of being skipped.
                        int version = int.Parse(versionStr);
                        if (string.IsNullOrEmpty(providerRaw)) continue;

                        try
                        {
                            // The provider field is itself a JSON string, so it is parsed a second
                            // time here.
                            var obj = JObject.Parse(providerRaw);
                            var provider = obj[StringTable.ReadInternedString(146586)]?.ToString();
                            var westLongitude = obj[StringTable.ReadInternedString(146603)]?.ToString();
                            // Unlike provider and west longitude, these three lookups have no null
                            // check; a missing key throws, the catch below swallows it, and that
                            // service is left out.
                            string southLatitude = obj[StringTable.ReadInternedString(146622)].ToString();
                            string northLatitude = obj[StringTable.ReadInternedString(146639)].ToString();
                            string eastLongitude = obj[StringTable.ReadInternedString(146658)].ToString();

                            // Only services whose version equals this constant are kept; the rest
                            // are parsed but dropped.
                            if (version == ResourceConstants.ReadInt32(104184))
                            {
                                servers.Add(new MapServer
                                {
                                    Url = url,
                                    Provider = provider,
                                    SouthLatitude = southLatitude,
                                    WestLongitude = westLongitude,
                                    NorthLatitude = northLatitude,
                                    EastLongitude = eastLongitude
                                });
                            }
                        }
                        catch
                        {
                            // skip malformed provider
                        }
                    }
                }

                return servers;
            }
        }

        /// <summary>
        /// Determines the imagery version of the service whose attribution matches the client text.
        /// </summary>
        /// <returns>Imagery version number, or default if none found.</returns>
        public static int FindRecordValue()
        {
            // Uses the same base URL as FetchMapServers with a different path.
            string requestUrl = StringTable.ReadInternedString(146265) + StringTable.ReadInternedString(146677);
            string clientText = "";
            // The attribute text that selects a service depends on the license flag, so licensed
            // and unlicensed sessions can read different versions.
            if (CYLAVIO.EntryPoint.LicenseKey) clientText = StringTable.ReadInternedString(146696); else clientText = StringTable.ReadInternedString(146711);

            ServicePointManager
                .SecurityProtocol = (SecurityProtocolType)ResourceConstants.ReadInt32(104188);
            // default version if not found
            int latestImageryVersion = ResourceConstants.ReadInt32(104192);
            // The client is disposed when the method returns, after the response has been fully
            // read.
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add(
                    StringTable.ReadInternedString(146487),
                    StringTable.ReadInternedString(85361));

                HttpResponseMessage httpResponse =
          client.GetAsync(requestUrl).Result;
                httpResponse.EnsureSuccessStatusCode();
                string content =
             httpResponse.Content
                .ReadAsStringAsync()
                .Result;

                var rootObj = JObject.Parse(content);
                // The resource and service walk matches FetchMapServers, but services are selected
                // by their attribute text instead of by version.
                JArray resArr = (JArray)rootObj[StringTable.ReadInternedString(146514)];
                foreach (JToken resource in resArr)
                {
                    var imgServices = resource[StringTable.ReadInternedString(146531)] as JArray;
                    if (imgServices == null) continue;

                    foreach (JToken svc in imgServices)
                    {
                        var attr = svc[StringTable.ReadInternedString(26286)]?.ToString();
                        // A service whose attribute is missing gives null here, never equals the
                        // client text, and is skipped.
                        if (attr != clientText) continue;

                        var providerRaw = svc[StringTable.ReadInternedString(146546)]?.ToString();
                        // This parse has no try around it, so a matching service with a missing or
                        // non-numeric version throws out of the method.
                        int version = int.Parse(svc[StringTable.ReadInternedString(146573)]?.ToString());

                        if (!string.IsNullOrEmpty(providerRaw))
                        {
                            try
                            {
                                // The nested provider JSON holds the version value; when it
                                // parses, it replaces the default set before the request.
                                var providerObj = JObject.Parse(providerRaw);
                                var versionToken = providerObj[StringTable.ReadInternedString(146728)]?.ToString();
                                latestImageryVersion = int.Parse(versionToken);
                            }
                            catch
                            {
                                // A provider that is not valid JSON or lacks a numeric version
                                // gives this fallback constant instead of the default.
                                latestImageryVersion = ResourceConstants.ReadInt32(104200);
                            }
                        }
                        // The break ends only the inner loop, so the outer loop keeps scanning
                        // resources and a later matching service overwrites the value; the last
                        // match wins.
                        break;
                    }
                }

                return latestImageryVersion;
            }
        }

        /// <summary>
        /// Asynchronously downloads imagery tiles for the specified bounding box,
        /// stitches them into a single image and writes a world file beside it.
        /// </summary>
        public static async Task RenderMapAsync(
           double maxY,
      double minX,
      double maxX,
      double minY,
        (Projection, UnitLANNODEX) projectionInfo,
        int zoomLevel,
   string filePath)
        {
            // Messages and the progress meter go to the active document, so a document must be
            // open when this runs.
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            ProgressMeter progress = new ProgressMeter();

            // The first corner is (maxY, minX) and the second (maxX, minY); they go to
            // LatLongToTileXY as latitude then longitude and give the first and last tile indices.
            var (startTileX, startTileY) =
      LatLongToTileXY(maxY, minX, zoomLevel);

            var (endTileX, endTileY) =
                LatLongToTileXY(maxX, minY, zoomLevel);

            // Both tile ranges are inclusive. For example, start column 10 and end column 12 give
            // width 3; with height 2, six tiles are fetched.
            int width = endTileX - startTileX + 1;
            int height = endTileY - startTileY + 1;
            int totalTiles = width * height;

            // Above the tile limit the method only reports and returns, so no file is written.
            if (totalTiles > ResourceConstants.ReadInt32(233756))
            {
                editor.WriteMessage(StringTable.ReadInternedString(197690));
                return;
            }
            editor.WriteMessage(string.Format(StringTable.ReadInternedString(197721), totalTiles, width, height));

            // Each task writes only its own cell, indexed relative to the start tile, so the array
            // needs no lock; a cell stays null if its tile never arrives.
            System.Drawing.Image[,] tiles = new System.Drawing.Image[width, height];
            List<Task> tasks = new List<Task>();
            // Tasks run in parallel and record errors here; the messages are written to the editor
            // only after every task has finished, from the calling context.
            ConcurrentQueue<string> failures = new ConcurrentQueue<string>();

            progress.Start(StringTable.ReadInternedString(197794));
            progress.SetLimit(totalTiles);
            // Updated only under the progress lock, because many tasks increment it at the same
            // time.
            int completedTiles = 0;

            for (int x = startTileX; x <= endTileX; x++)
            {
                for (int y = startTileY; y <= endTileY; y++)
                {
                    // Copies of the loop variables are taken so each lambda captures its own tile
                    // instead of the shared, changing x and y.
                    int tileX = x, tileY = y;
                    var tileTask = Task.Run(async () =>
                    {
                        string url = string.Format(StringTable.ReadInternedString(202320), tileX, tileY, zoomLevel);
                        byte[] bytes = null;
                        int attempt = 0;
                        // A null result from DownloadBytesAsync and a thrown exception both count
                        // as a failed attempt; only non-null bytes end the loop early.
                        while (attempt < ResourceConstants.ReadInt32(236944))
                        {
                            try
                            {
                                bytes = await DownloadBytesAsync(url);
                                if (bytes != null) break;
                            }
                            catch (System.Exception ex)
                            {
                                // Each thrown attempt adds its own message, so one tile can log
                                // several failures before it succeeds or gives up.
                                failures.Enqueue(string.Format(StringTable.ReadInternedString(202421), tileX, tileY, zoomLevel, ex.Message));
                            }
                            attempt++;
                            // The power is cast to int before it is multiplied, so its fractional
                            // part is dropped; the wait grows with attempt and also follows the
                            // last failed attempt.
                            int delay = (int)Math.Pow(ResourceConstants.ReadDouble(236924), attempt) * ResourceConstants.ReadInt32(236932);
                            await Task.Delay(delay);
                        }

                        if (bytes != null)
                        {
                            using (var ms = new MemoryStream(bytes))
                            {
                                using (var img = System.Drawing.Image.FromStream(ms))
                                {
                                    // Copying into a new Bitmap lets the tile outlive the stream
                                    // and image disposed by the using blocks around it.
                                    tiles[tileX - startTileX, tileY - startTileY] = new Bitmap(img);
                                }
                            }
                        }
                        else
                        {
                            // Reached only when every attempt ended without bytes; the tile's cell
                            // stays null.
                            failures.Enqueue(string.Format(
                                StringTable.ReadInternedString(202504),
                                ResourceConstants.ReadInt32(236960),
                                tileX,
                                tileY,
                                zoomLevel));
                        }

                        // The meter and counter are shared by all tasks, so they are updated
                        // together under one lock.
                        lock (progress)
                        {
                            progress.MeterProgress();
                            completedTiles++;
                        }
                    });
                    tasks.Add(tileTask);
                }
            }

            // WhenAll waits for every tile task, so the stitch below sees all cells that were
            // filled.
            await Task.WhenAll(tasks);
            foreach (var message in failures)
            {
                editor.WriteMessage(message);
            }

            progress.Stop();

            // Output size is the tile count times this fixed tile size in each direction, and each
            // tile is drawn scaled to exactly that size.
            int tileSize = ResourceConstants.ReadInt32(233788);
            int pixelWidth = width * tileSize;
            int pixelHeight = height * tileSize;

            using (Bitmap bitmap = new Bitmap(pixelWidth, pixelHeight))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                for (int i = 0; i < width; i++)
                {
                    for (int j = 0; j < height; j++)
                    {
                        // Missing tiles are skipped, so their square of the new bitmap is left
                        // unpainted instead of stopping the stitch.
                        if (tiles[i, j] != null)
                        {
                            graphics.DrawImage(tiles[i, j], i * tileSize, j * tileSize, tileSize, tileSize);
                        }
                    }
                }
                // The image is saved as TIFF whatever extension filePath has.
                bitmap.Save(filePath, ImageFormat.Tiff);
                editor.WriteMessage(StringTable.ReadInternedString(197835) + filePath);
            }

            // The corners are taken from the tile grid, not from the requested bounds, so the
            // georeference matches the whole tiles that were stitched, which can reach past the
            // requested area.
            var (topLeftLat, topLeftLon) =
                TilePixelToCoords(startTileX, startTileY, zoomLevel);
            var (topRightLat, topRightLon) =
                TilePixelToCoords(endTileX + ResourceConstants.ReadInt32(233816), startTileY, zoomLevel);
            var (bottomLeftLat, bottomLeftLon) =
                TilePixelToCoords(startTileX, endTileY + ResourceConstants.ReadInt32(233820), zoomLevel);
            var (bottomRightLat, bottomRightLon) =
                TilePixelToCoords(endTileX + ResourceConstants.ReadInt32(233824), endTileY + ResourceConstants.ReadInt32(233828), zoomLevel);

            editor.WriteMessage(StringTable.ReadInternedString(197888));
            editor.WriteMessage(string.Format(StringTable.ReadInternedString(197935), topLeftLat, topLeftLon));
            editor.WriteMessage(string.Format(StringTable.ReadInternedString(198006), bottomRightLat, bottomRightLon));

            // Only written to the editor; the world file uses the projected corners instead.
            double resolution = GetResolution(zoomLevel);
            editor.WriteMessage(resolution.ToString());

            LatLon topLeft = new LatLon(topLeftLat, topLeftLon);
            LatLon topRight = new LatLon(topRightLat, topRightLon);
            LatLon bottomLeft = new LatLon(bottomLeftLat, bottomLeftLon);
            // One TRF built from the projection name is reused for all three corner conversions.
            TRF trf = new TRF(projectionInfo.Item1.ToString());
            projXY topLeftXY = BlockExporter.ConvertLatLonToProjXYFromTrf(trf, projectionInfo.Item1, topLeft, projectionInfo.Item2);
            projXY topRightXY = BlockExporter.ConvertLatLonToProjXYFromTrf(trf, projectionInfo.Item1, topRight, projectionInfo.Item2);
            projXY bottomLeftXY = BlockExporter.ConvertLatLonToProjXYFromTrf(trf, projectionInfo.Item1, bottomLeft, projectionInfo.Item2);

            // The world file keeps the image's path and name and only changes the extension.
            string worldFilePath = Path.ChangeExtension(filePath, StringTable.ReadInternedString(123050));
            // The world file is written from the projected corners computed above.
            WriteWorldFile(worldFilePath, topLeftXY.Y, topLeftXY.X, topRightXY.X, bottomLeftXY.Y, pixelWidth, pixelHeight);
            editor.WriteMessage(StringTable.ReadInternedString(198077));
        }

        /// <summary>
        /// Returns the image encoder matching the specified format.
        /// </summary>
        /// <param name="format">Image format.</param>
        /// <returns>Codec info or null.</returns>
        private static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            // Linear search over the installed encoders by format GUID; returns null when no
            // encoder matches.
            var encoders = ImageCodecInfo.GetImageEncoders();
            foreach (var codec in encoders)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes a world file for the specified image from its projected extents.
        /// </summary>
        /// <param name="filePath">Target world file path.</param>
        /// <param name="maxY">Top Y.</param>
        /// <param name="minX">Left X.</param>
        /// <param name="right">Right X.</param>
        /// <param name="bottom">Bottom Y.</param>
        /// <param name="columns">Total columns.</param>
        /// <param name="rows">Total rows.</param>
        private static void WriteWorldFile(
            string filePath,
            double maxY, double minX,
            double right, double bottom,
            int columns, int rows)
        {
            // calculate pixel size
            double pixelWidth = (right - minX) / columns;
            // Pixel size is the extent divided by the pixel count. For example, a span of 1000
            // units over 500 columns gives 2 units per pixel.
            double pixelHeight = (maxY - bottom) / rows;

            // StreamWriter overwrites an existing file at this path.
            using (StreamWriter writer = new StreamWriter(filePath))
            {
                // write world file
                writer.WriteLine(pixelWidth.ToString(StringTable.ReadInternedString(146739), System.Globalization.CultureInfo.InvariantCulture));                    // pixel size X
                writer.WriteLine(StringTable.ReadInternedString(89553));                         // rotation
                writer.WriteLine(StringTable.ReadInternedString(89553));                         // rotation
                // The Y size is written negative because image rows run downward while the
                // projected Y grows upward.
                writer.WriteLine((-pixelHeight).ToString(StringTable.ReadInternedString(146739), System.Globalization.CultureInfo.InvariantCulture));                // pixel size Y
                // Every number uses the invariant culture, so the decimal separator does not
                // depend on the machine's locale.
                writer.WriteLine(minX.ToString(StringTable.ReadInternedString(146739), System.Globalization.CultureInfo.InvariantCulture));                    // top-left X
                writer.WriteLine(maxY.ToString(StringTable.ReadInternedString(146739), System.Globalization.CultureInfo.InvariantCulture));                    // top-left Y
            }
        }

        /// <summary>
        /// Converts a latitude/longitude to transverse Mercator easting and northing for the given zone.
        /// </summary>
        private static (double, double) LatLonToUtm(
            double latitude,
            double longitude,
            int zone,
            bool southernHemisphere)
        {
            // Ellipsoid size, flattening and scale factor are read from ResourceConstants;
            // changing any of them changes every result.
            double semiMajorAxis = ResourceConstants.ReadDouble(104216);
            double flattening = ResourceConstants.ReadDouble(104224);
            double scaleFactor = ResourceConstants.ReadDouble(104232);
            // The eccentricity is derived from the flattening, and its square feeds every later
            // series term.
            double ecc = Math.Sqrt(flattening * (ResourceConstants.ReadDouble(104240) - flattening));
            // The central meridian is a linear function of the zone number, so neighbouring zones
            // have evenly spaced meridians.
            double centralMeridian = (zone - ResourceConstants.ReadInt32(104248)) * ResourceConstants.ReadInt32(104252) - ResourceConstants.ReadInt32(104256) + ResourceConstants.ReadInt32(104260);
            double falseEasting = ResourceConstants.ReadDouble(104264);
            // Only the false northing depends on the hemisphere flag; the false easting is the
            // same for both.
            double falseNorthing = southernHemisphere ? ResourceConstants.ReadDouble(104280) : ResourceConstants.ReadDouble(104272);
            // Latitude, longitude and the central meridian are converted from degrees to radians
            // with constant factors before any trigonometry.
            double phi = latitude * ResourceConstants.ReadDouble(104288) / ResourceConstants.ReadDouble(104296);
            double lambda = longitude * ResourceConstants.ReadDouble(104304) / ResourceConstants.ReadDouble(104312);
            double lambda0 = centralMeridian * ResourceConstants.ReadDouble(104320) / ResourceConstants.ReadDouble(104328);
            // This radius term depends only on latitude and grows as the sine of latitude grows.
            double radius = semiMajorAxis / Math.Sqrt(ResourceConstants.ReadDouble(104336) - ecc * ecc * Math.Sin(phi) * Math.Sin(phi));
            double tanSquared = Math.Tan(phi) * Math.Tan(phi);
            double cosTerm = ecc * ecc / (ResourceConstants.ReadDouble(104344) - ecc * ecc) * Math.Cos(phi) * Math.Cos(phi);
            double lonTerm = Math.Cos(phi) * (lambda - lambda0);
            // The meridian arc is a series in phi plus sine terms of multiples of phi, with
            // coefficients in rising powers of the eccentricity.
            double meridianArc = semiMajorAxis * ((ResourceConstants.ReadDouble(104352) - ecc * ecc / ResourceConstants.ReadDouble(104360) - ResourceConstants.ReadDouble(104368) * ecc * ecc * ecc * ecc / ResourceConstants.ReadDouble(104376) - ResourceConstants.ReadDouble(104384) * ecc * ecc * ecc * ecc * ecc * ecc / ResourceConstants.ReadDouble(104392)) * phi
                - (ResourceConstants.ReadDouble(104400) * ecc * ecc / ResourceConstants.ReadDouble(104408) + ResourceConstants.ReadDouble(104416) * ecc * ecc * ecc * ecc / ResourceConstants.ReadDouble(104424) + ResourceConstants.ReadDouble(104432) * ecc * ecc * ecc * ecc * ecc * ecc / ResourceConstants.ReadDouble(104440)) * Math.Sin(ResourceConstants.ReadDouble(104448) * phi)
                + (ResourceConstants.ReadDouble(104456) * ecc * ecc * ecc * ecc / ResourceConstants.ReadDouble(104464) + ResourceConstants.ReadDouble(104472) * ecc * ecc * ecc * ecc * ecc * ecc / ResourceConstants.ReadDouble(104480)) * Math.Sin(ResourceConstants.ReadDouble(104488) * phi)
                - ResourceConstants.ReadDouble(104496) * ecc * ecc * ecc * ecc * ecc * ecc / ResourceConstants.ReadDouble(104504) * Math.Sin(ResourceConstants.ReadDouble(104512) * phi));
            // Easting is a power series in lonTerm, the longitude offset from the central meridian
            // scaled by cos(phi), so a point on the central meridian gets exactly the false
            // easting.
            double easting = falseEasting + scaleFactor * radius * (lonTerm
                + (ResourceConstants.ReadDouble(104520) - tanSquared + cosTerm) * Math.Pow(lonTerm, ResourceConstants.ReadDouble(104528)) / ResourceConstants.ReadDouble(104536)
                + (ResourceConstants.ReadDouble(104544) - ResourceConstants.ReadDouble(104552) * tanSquared + tanSquared * tanSquared + ResourceConstants.ReadDouble(104560) * cosTerm - ResourceConstants.ReadDouble(104568) * (ecc * ecc / (ResourceConstants.ReadDouble(104576) - ecc * ecc))) * Math.Pow(lonTerm, ResourceConstants.ReadDouble(104584)) / ResourceConstants.ReadDouble(104592));
            // Northing adds the meridian arc to even powers of lonTerm, so on the central meridian
            // it reduces to the false northing plus the scaled arc.
            double northing = falseNorthing + scaleFactor * (meridianArc + radius * Math.Tan(phi) * (lonTerm * lonTerm / ResourceConstants.ReadDouble(104600)
                + (ResourceConstants.ReadDouble(104608) - tanSquared + ResourceConstants.ReadDouble(104616) * cosTerm + ResourceConstants.ReadDouble(104624) * cosTerm * cosTerm) * Math.Pow(lonTerm, ResourceConstants.ReadDouble(104632)) / ResourceConstants.ReadDouble(104640)
                + (ResourceConstants.ReadDouble(104648) - ResourceConstants.ReadDouble(104656) * tanSquared + tanSquared * tanSquared + ResourceConstants.ReadDouble(104664) * cosTerm - ResourceConstants.ReadDouble(104672) * (ecc * ecc / (ResourceConstants.ReadDouble(104680) - ecc * ecc))) * Math.Pow(lonTerm, ResourceConstants.ReadDouble(104688)) / ResourceConstants.ReadDouble(104696)));
            return (easting, northing);
        }

        /// <summary>
        /// Computes the horizontal extent per pixel at the middle latitude of the image.
        /// </summary>
        /// <param name="maxY">Top coordinate.</param>
        /// <param name="minX">Starting coordinate.</param>
        /// <param name="right">Ending coordinate.</param>
        /// <param name="bottom">Bottom coordinate.</param>
        /// <param name="columns">Total pixels count.</param>
        /// <returns>Extent per pixel.</returns>
        private static double GetPixelWidth(
      double maxY, double minX,
            double right, double bottom,
            int columns)
        {
            // A degree of longitude shrinks with latitude, so the scale is taken at the middle of
            // the image. For example, at a middle latitude of 60 degrees, cos is 0.5 and each
            // degree counts half the constant.
            double midLatitude = (maxY + bottom) / 2;
            double scaleX = ResourceConstants.ReadDouble(104712) * Math.Cos(midLatitude * Math.PI / 180);
            double spanX = ((right - minX) * scaleX);
            return spanX / columns;
        }

        /// <summary>
        /// Computes the horizontal and vertical extent per pixel.
        /// </summary>
        /// <param name="maxY">Top latitude.</param>
        /// <param name="minX">Left longitude.</param>
        /// <param name="right">Right longitude.</param>
        /// <param name="bottom">Bottom latitude.</param>
        /// <param name="columns">Total width in pixels.</param>
        /// <param name="rows">Total height in pixels.</param>
        /// <returns>Tuple of pixel extents.</returns>
        private static (double, double) GetPixelSize(
               double maxY,
            double minX,
            double right,
            double bottom,
            int columns,
            int rows)
        {
            // Same middle-latitude scaling as GetPixelWidth for X.
            double midLatitude = (maxY + bottom) / 2;
            double scaleX = ResourceConstants.ReadDouble(104744) * Math.Cos(midLatitude * Math.PI / 180);
            double spanX = ((right - minX) * scaleX);
            double scaleY = ResourceConstants.ReadDouble(104768);
            // Y uses a fixed scale with no cosine, because a degree of latitude is treated as a
            // constant length.
            double spanY = ((maxY - bottom) * scaleY);

            double x = spanX / columns;
            double y = spanY / rows;
            return (x, y);
        }

        /// <summary>
        /// Takes pixelY first and returns latitude first. Longitude is linear in pixelX, while
        /// latitude passes through atan(exp(...)), the inverse of a Mercator-style stretch, so
        /// equal pixel steps give smaller latitude steps away from the equator.
        /// </summary>
        private static (double, double) PixelToLatLon(
            double pixelY,
            double pixelX)
        {
            double longitude = pixelX * ResourceConstants.ReadDouble(104776) / ResourceConstants.ReadDouble(104784);

            double latitude = pixelY / ResourceConstants.ReadDouble(104792) * ResourceConstants.ReadDouble(104800);
            latitude = ResourceConstants.ReadDouble(104808) * (ResourceConstants.ReadDouble(104816) * Math.Atan(Math.Exp(latitude * ResourceConstants.ReadDouble(104824) / ResourceConstants.ReadDouble(104832))) - ResourceConstants.ReadDouble(104840));
            return (latitude, longitude);
        }

        /// <summary>
        /// Divides a constant by 2 to the zoom level, so each zoom step halves the result; zoom 3
        /// gives the constant over 8.
        /// </summary>
        private static double GetResolution(
             int zoomLevel)
        {
            return ResourceConstants.ReadDouble(104848) / Math.Pow(2, zoomLevel);
        }

        /// <summary>
        /// Converts a tile corner to latitude and longitude and returns latitude first, matching
        /// how RenderMapAsync unpacks it.
        /// </summary>
        public static (double a, double b) TilePixelToCoords(int tileX, int tileY, int zoomLevel)
        {
            // The intermediate value falls linearly as tileY grows, so higher row numbers lie
            // further south.
            double z = ResourceConstants.ReadDouble(104864) - ResourceConstants.ReadDouble(104872) * tileY / Math.Pow(2, zoomLevel);
            // Longitude is linear in tileX. For example, tileX 1 at zoom 1 gives 1/2*360-180 = 0.
            double y = tileX / Math.Pow(2, zoomLevel) * 360 - 180;
            // atan(sinh(z)) undoes the Mercator stretch of latitude and is then scaled by a
            // constant.
            double x = Math.Atan(Math.Sinh(z)) * ResourceConstants.ReadDouble(104912);

            return (x, y);
        }

        /// <summary>
        /// Asynchronously downloads the content at the given URL.
        /// </summary>
        /// <param name="url">Address of the tile.</param>
        /// <returns>Byte array of the content or null on a request failure.</returns>
        private static async Task<byte[]> DownloadBytesAsync(string url)
        {
            // A new client is created and disposed for each call, so parallel tile tasks share no
            // client state.
            using (var client = new HttpClient())
            {
                try
                {
                    // The user agent header is set on this client before the request is sent.
                    client.DefaultRequestHeaders.UserAgent.ParseAdd(StringTable.ReadInternedString(194878));
                    var response = await client.GetAsync(url);
                    response.EnsureSuccessStatusCode();
                    var data = await response.Content.ReadAsByteArrayAsync();
                    return data;
                }
                catch (HttpRequestException ex)
                {
                    // Only HttpRequestException is caught, which includes failures raised by
                    // EnsureSuccessStatusCode; other exceptions, such as a timeout cancellation,
                    // go back to the caller's retry loop, which logs them.
                    Console.WriteLine(StringTable.ReadInternedString(197647) + ex.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Computes the tile (X,Y) coordinates of a geographic position at the given zoom.
        /// </summary>
        /// <param name="latitude">Latitude.</param>
        /// <param name="longitude">Longitude.</param>
        /// <param name="zoomLevel">Zoom level.</param>
        /// <returns>Tile column/row pair.</returns>
        private static (int, int) LatLongToTileXY(
      double latitude,
      double longitude,
      int zoomLevel)
        {
            // There are 2^zoom tiles per axis. For example, zoom 1 gives 2 and zoom 3 gives 8.
            int tileCount = (int)Math.Pow(2, zoomLevel);
            // Longitude is shifted to 0..360 and scaled to the tile count; the int cast truncates
            // toward zero. For example, longitude 0 at zoom 1 gives 180/360*2 = 1.
            int tileX = (int)((longitude + 180) / 360 * tileCount);
            // The standard Web Mercator row formula: latitude 0 gives log(1) = 0 and (1-0)/2*2 = 1
            // at zoom 1. Near the poles the log grows without bound, so the row runs off the grid.
            int tileY = (int)((1 - Math.Log(Math.Tan(latitude * Math.PI / 180) + 1 / Math.Cos(latitude * Math.PI / 180)) / Math.PI) / 2 * tileCount);
            return (tileX, tileY);
        }

        /// <summary>
        /// Calculates the list of cell extents so that each cell
        /// is at most the given dimension in x and y.
        /// </summary>
        /// <param name="extents">Overall bounding box.</param>
        /// <param name="cellWidth">Width of a cell.</param>
        /// <param name="cellHeight">Height of a cell.</param>
        /// <param name="buffer">Buffer distance outside each cell.</param>
        /// <returns>List of&#160;Extents3d covering the bounding box.</returns>
        public static List<Extents3d> SplitExtentsIntoGrid(Extents3d extents, double cellWidth, double cellHeight, double buffer)
        {
            // Cells are added with x in the outer loop, so the list runs column by column from the
            // bottom-left.
            List<Extents3d> extentsList = new List<Extents3d>();

            double minPointX, minPointY, maxPointX, maxPointY;
            minPointX = extents.MinPoint.X;
            minPointY = extents.MinPoint.Y;
            maxPointX = extents.MaxPoint.X;
            maxPointY = extents.MaxPoint.Y;

            // cellWidth and cellHeight must be positive, or the loop never advances; extents with
            // no width or no height give an empty list.
            for (double x = minPointX; x < maxPointX; x += cellWidth)
            {
                for (double y = minPointY; y < maxPointY; y += cellHeight)
                {
                    // Each cell is grown by buffer on every side so neighbouring cells overlap.
                    // For example, extents 0..250 with width 100 and buffer 10 give X ranges
                    // 0..110, 90..210 and 190..250.
                    double left = x - buffer;
                    double bottom = y - buffer;
                    double right = x + cellWidth + buffer;
                    double top = y + cellHeight + buffer;

                    // Clamping keeps every cell inside the overall extents, so edge cells get less
                    // buffer and the last cell can be narrower than cellWidth.
                    if (left < minPointX) left = minPointX;
                    if (bottom < minPointY) bottom = minPointY;
                    if (right > maxPointX) right = maxPointX;
                    if (top > maxPointY) top = maxPointY;

                    // Both corners use constant Z values, so the cells carry no information from
                    // the input's Z range.
                    var cell = new Extents3d(new Point3d(left, bottom, ResourceConstants.ReadDouble(105012)), new Point3d(right, top, ResourceConstants.ReadDouble(105020)));
                    extentsList.Add(cell);
                }
            }
            return extentsList;
        }

        /// <summary>
        /// Creates the named layer if the drawing does not have it yet.
        /// </summary>
        /// <param name="database">Target DWG database.</param>
        /// <param name="layerName">Layer name.</param>
        /// <param name="transaction">Active transaction.</param>
        public static void EnsureLayer(Database database, string layerName, Teigha.DatabaseServices.Transaction transaction)
        {
            // The table is opened for read and upgraded only when the layer is missing, so an
            // existing layer is left unchanged and the table is not opened for write.
            LayerTable lyrTable = (LayerTable)transaction.GetObject(database.LayerTableId, OpenMode.ForRead);
            if (lyrTable.Has(layerName) == false)
            {
                // Must run inside the caller's transaction; the new layer exists only once that
                // transaction commits.
                lyrTable.UpgradeOpen();

                using (LayerTableRecord layerRecord = new LayerTableRecord())
                {
                    layerRecord.Name = layerName;
                    // New layers are magenta; an existing layer with the same name keeps its own
                    // colour.
                    layerRecord.Color = Teigha.Colors.Color.FromRgb(255, 0, 255);

                    // Adding to the table and registering with the transaction go together; the
                    // caller's Commit saves both.
                    lyrTable.Add(layerRecord);
                    transaction.AddNewlyCreatedDBObject(layerRecord, true);
                }
            }
        }

        /// <summary>
        /// Draws KMLPoly entries as DWG polylines on the given layer.
        /// </summary>
        /// <param name="polygons">List of KML polygons.</param>
        /// <param name="layerName">Layer for the polylines.</param>
        public static void DrawKmlPolygons(List<KMLPoly> polygons, string layerName)
        {
            // Works on the host's working database, while DrawKmlLabels uses the active document's
            // database.
            Database db = HostApplicationServices.WorkingDatabase;
            using (Teigha.DatabaseServices.Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btr = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                // The layer is made before any polyline names it, so assigning pl.Layer below
                // finds it.
                EnsureLayer(db, layerName, trans);

                foreach (var item in polygons)
                {
                    using (var pl = new Teigha.DatabaseServices.Polyline())
                    {
                        // Vertices are added in list order with zero bulge, so every segment is
                        // straight; only X and Y of each point are used.
                        for (int i = 0; i < item.points.Count; i++)
                            pl.AddVertexAt(
                                i,
                                new Point2d(
                                    item.points[i].X,
                                    item.points[i].Y),
                                0.0,
                                ResourceConstants.ReadDouble(105072),
                                ResourceConstants.ReadDouble(105080));
                        // Whether the shape closes comes from the polygon's own flag, not from
                        // comparing its first and last points.
                        pl.Closed = item.isClosed;
                        pl.Layer = layerName;

                        btr.AppendEntity(pl);
                        trans.AddNewlyCreatedDBObject(pl, true);
                    }
                }
                // All polylines are committed together; an exception before this line leaves none
                // of them in the drawing.
                trans.Commit();
            }
        }

        /// <summary>
        /// Draws the names of KMLPoly entries as DWG texts at a point of their boundary.
        /// </summary>
        public static void DrawKmlLabels(List<KMLPoly> polygons, string layerName, double textHeight)
        {
            // Uses the active document's database, so a document must be open.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;

            using (Teigha.DatabaseServices.Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btr = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                EnsureLayer(db, layerName, trans);

                foreach (var item in polygons)
                {
                    using (var dbText = new Teigha.DatabaseServices.DBText())
                    {
                        // Each label is placed at a fixed point index, so every polygon needs at
                        // least that many points or the list index throws.
                        dbText.Position = item.points[ResourceConstants.ReadInt32(105104)];
                        dbText.Height = textHeight;
                        dbText.TextString = item.name;
                        dbText.Layer = layerName;
                        btr.AppendEntity(dbText);
                        trans.AddNewlyCreatedDBObject(dbText, true);
                    }
                }
                // All labels commit together, as in DrawKmlPolygons.
                trans.Commit();
            }
        }

        /// <summary>
        /// The URL is built from five parts, three of which are formatted with the same four bounds
        /// in the same order; .Result blocks until the body arrives, and a failure comes back
        /// wrapped in an AggregateException.
        /// </summary>
        public static string RequestBoundsResponse(double bound1, double bound2, double bound3, double bound4)
        {
            string[] parts = new string[]
            {
  StringTable.ReadInternedString(146746),
      string.Format(StringTable.ReadInternedString(146859), bound1, bound2, bound3, bound4),
        string.Format(StringTable.ReadInternedString(146922), bound1, bound2, bound3, bound4),
 string.Format(StringTable.ReadInternedString(146985), bound1, bound2, bound3, bound4),
  StringTable.ReadInternedString(147030)
            };
            string url = string.Concat(parts);
            using (var client = new HttpClient())
            {
                return client.GetStringAsync(url).Result;
            }
        }

        /// <summary>
        /// Returns polylines that are not yet in any database, so the caller owns them and must
        /// append or dispose them.
        /// </summary>
        private static (List<Teigha.DatabaseServices.Polyline> closedLines, List<Teigha.DatabaseServices.Polyline> openLines) BuildPolylines(
            JObject data,
            Projection projection,
            UnitLANNODEX unit)
        {
            List<Teigha.DatabaseServices.Polyline> closedLines = new List<Teigha.DatabaseServices.Polyline>();
            List<Teigha.DatabaseServices.Polyline> openLines = new List<Teigha.DatabaseServices.Polyline>();

            // Filled in the first pass so the second pass can find a node's point by id.
            var nodePoints = new Dictionary<long, Point3d>();

            TRF trf = new TRF(projection.ToString());

            // Two passes over the same array are needed because a way can list node ids whose
            // entries come after it.
            foreach (var element in data[StringTable.ReadInternedString(48736)])
            {
                if (element[StringTable.ReadInternedString(26432)]?.ToString() == StringTable.ReadInternedString(969))
                {
                    long id = element[StringTable.ReadInternedString(26487)].ToObject<long>();
                    double latitude = element[StringTable.ReadInternedString(27554)].ToObject<double>();
                    double longitude = element[StringTable.ReadInternedString(27561)].ToObject<double>();
                    LatLon gp = new LatLon(latitude, longitude);
                    projXY xy = BlockExporter.ConvertLatLonToProjXYFromTrf(trf, projection, gp, unit);
                    // A repeated node id overwrites the earlier point, so the last entry wins.
                    nodePoints[id] = new Point3d(xy.X, xy.Y, ResourceConstants.ReadDouble(105196));
                }
            }

            foreach (var element in data[StringTable.ReadInternedString(48736)])
            {
                // Only elements of the way type that have a node list are built.
                if (element[StringTable.ReadInternedString(26432)]?.ToString() != StringTable.ReadInternedString(945) || element[StringTable.ReadInternedString(48762)] == null) continue;
                var pl = new Teigha.DatabaseServices.Polyline();

                foreach (var nodeId in element[StringTable.ReadInternedString(48762)].Select(t => t.ToObject<long>()))
                {
                    // Ids with no known point are skipped, so a way can come out with fewer
                    // vertices than ids, or none.
                    if (nodePoints.TryGetValue(nodeId, out Point3d v))
                        pl.AddVertexAt(pl.NumberOfVertices, new Point2d(v.X, v.Y), ResourceConstants.ReadDouble(105212), ResourceConstants.ReadDouble(105220), ResourceConstants.ReadDouble(105228));
                }

                // The first key is checked before the second, so an element with both is closed;
                // an element with neither is built but added to neither list.
                if (element[StringTable.ReadInternedString(48753)]?[StringTable.ReadInternedString(978)] != null)
                {
                    pl.Closed = true;
                    closedLines.Add(pl);
                }
                else if (element[StringTable.ReadInternedString(48753)]?[StringTable.ReadInternedString(995)] != null)
                {
                    pl.Closed = false;
                    openLines.Add(pl);
                }
            }

            return (closedLines, openLines);
        }

        /// <summary>
        /// Parses the JSON, maps node points, then adds polylines to model space in one
        /// transaction. Unlike BuildPolylines, it reads node coordinates from each way's own nested
        /// array through MapNodePoints and ignores top-level node entries.
        /// </summary>
        public static void ImportGeoJsonFile(string json, Projection projection, UnitLANNODEX unit)
        {
            JObject data = JObject.Parse(json);

            // Node points are mapped before the transaction starts, so the projection work happens
            // outside it.
            var nodePoints = MapNodePoints(data, projection, unit);

            Database db = Application.DocumentManager.MdiActiveDocument.Database;

            using (Teigha.DatabaseServices.Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btr = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                foreach (var element in data[StringTable.ReadInternedString(48736)])
                {
                    // The type lookup has no null check here, so an element without a type throws
                    // and the whole import is lost.
                    if (element[StringTable.ReadInternedString(26432)].ToString() != StringTable.ReadInternedString(945) || element[StringTable.ReadInternedString(48762)] == null) continue;

                    var pl = new Teigha.DatabaseServices.Polyline();
                    // The index advances only when a vertex is really added, so vertex indices
                    // stay contiguous even when ids are skipped.
                    int vertexIndex = 0;

                    foreach (var location in element[StringTable.ReadInternedString(48762)])
                    {
                        long nodeId = location.ToObject<long>();
                        if (nodePoints.ContainsKey(nodeId))
                        {
                            var point = nodePoints[nodeId];
                            pl.AddVertexAt(vertexIndex++, new Point2d(point.X, point.Y), ResourceConstants.ReadDouble(105268), ResourceConstants.ReadDouble(105276), ResourceConstants.ReadDouble(105284));
                        }
                    }

                    // Polylines at or below this vertex count are not added to the drawing.
                    if (pl.NumberOfVertices > ResourceConstants.ReadInt32(105292))
                    {
                        // The same key order as BuildPolylines: the first key closes the shape,
                        // and with neither key the polyline keeps its default open state but is
                        // still added.
                        if (element[StringTable.ReadInternedString(48753)]?[StringTable.ReadInternedString(978)] != null)
                        {
                            pl.Closed = true;
                        }
                        else if (element[StringTable.ReadInternedString(48753)]?[StringTable.ReadInternedString(995)] != null)
                        {
                            pl.Closed = false;
                        }

                        // Appending and registering with the transaction must happen together for
                        // the entity to be saved on Commit.
                        btr.AppendEntity(pl);
                        trans.AddNewlyCreatedDBObject(pl, true);
                    }
                }

                // Everything is committed at once; an exception earlier discards all polylines
                // from this import.
                trans.Commit();
            }
        }

        /// <summary>
        /// Maps the node ids of the data to projected points.
        /// </summary>
        /// <param name="data">The parsed data.</param>
        /// <param name="projection">The projection.</param>
        /// <param name="unit">The unit.</param>
        /// <returns>The nodePoints.</returns>
        private static Dictionary<long, Point3d> MapNodePoints(
            JObject data,
            Projection projection,
            UnitLANNODEX unit)
        {
            // Node coordinates come only from way elements' nested arrays, matched by id.
            var nodePoints = new Dictionary<long, Point3d>();

            TRF trf = new TRF(projection.ToString());

            foreach (var element in data[StringTable.ReadInternedString(48736)])
            {
                // Same way-type and node-list test as the import loop, so only ids that can become
                // vertices get mapped.
                if (element[StringTable.ReadInternedString(26432)]?.ToString() == StringTable.ReadInternedString(945) && element[StringTable.ReadInternedString(48762)] != null)
                {
                    foreach (var subElement in element[StringTable.ReadInternedString(48762)])
                    {
                        var id = subElement.ToObject<long>();
                        // A point already mapped is not replaced, so across ways the first
                        // coordinates found for an id win.
                        if (!nodePoints.ContainsKey(id) && element[StringTable.ReadInternedString(147053)] != null)
                        {
                            // FirstOrDefault takes the first nested entry with a matching id;
                            // entries without an id field are passed over, not treated as errors.
                            var boundaryElement = element[StringTable.ReadInternedString(147053)]
                                .FirstOrDefault(item => item[StringTable.ReadInternedString(26487)] != null && item[StringTable.ReadInternedString(26487)].ToObject<long>() == id);

                            if (boundaryElement != null)
                            {
                                var latitude = boundaryElement[StringTable.ReadInternedString(27554)].ToObject<double>();
                                var longitude = boundaryElement[StringTable.ReadInternedString(27561)].ToObject<double>();

                                LatLon gp = new LatLon(latitude, longitude);
                                projXY xy = BlockExporter.ConvertLatLonToProjXYFromTrf(trf, projection, gp, unit);
                                // Every mapped point gets the same constant Z, so the drawn
                                // polylines are flat.
                                nodePoints[id] = new Point3d(xy.X, xy.Y, ResourceConstants.ReadDouble(105316));
                            }
                        }
                    }
                }
            }

            return nodePoints;
        }
    }
}
