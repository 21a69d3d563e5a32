/*
 * Holds one cell of a grid of map images, named "row,col", and moves it from a map request to a
 * placed image file. The caller first sets the centre coordinates and pixel size, then builds
 * request URLs with getURL and getMapURL, which also store them on the tile. getBBOX reads the
 * metadata reply into the edge and span fields, and fetchImage downloads the picture, keeps its
 * top part and saves it. writeWorldFile then places the saved image around TileX and TileY.
 * cropImage can later trim rows off the bottom of a saved file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CYLAVIO.Models.Bing
{
    public class Tile
    {
        /// <summary>
        /// The ID is the row and column joined by a comma, so row 3 and column 7 give "3,7".
        /// </summary>
        public Tile(int row, int col)
        {
            this.ID = String.Concat(row, ",", col);
        }

        public int TileHeight { get; set; }
        public int TileWidth { get; set; }
        public string ID { get; set; }
        public double TileX { get; set; }
        public double TileY { get; set; }
        public double centerLat { get; set; }
        public double centerLon { get; set; }
        public double northLat { get; set; }
        public double southLat { get; set; }
        public double westLon { get; set; }
        public double eastLon { get; set; }
        public double latSpan { get; set; }
        public double lonSpan { get; set; }
        public double topLat { get; set; }
        public double topLon { get; set; }
        public string filePath { get; set; }
        public int numOfPixels { get; set; }
        public string url { get; set; }
        public string MapUrl { get; set; }

        /// <summary>
        /// Builds the image request from the centre, zoom and size, with width before height. The
        /// result is stored in url as well as returned.
        /// </summary>
        public string getURL(int zoomLevel, string key)
        {
            // The centre is formatted with the invariant culture, so 47.6 stays "47.6" and never
            // becomes "47,6", which would clash with the comma that separates latitude from
            // longitude.
            string url = String.Concat(new string[]
            {
                "<map-service-url>",
                this.centerLat.ToString(CultureInfo.InvariantCulture),
                ",",
                this.centerLon.ToString(CultureInfo.InvariantCulture),
                "<zoom-parameter>",
                zoomLevel.ToString(),
                "<size-parameter>",
                this.TileWidth.ToString(),
                ",",
                this.TileHeight.ToString(),
                "<key-parameter>",
                key
            });

            this.url = url;

            return url;
        }

        /// <summary>
        /// Takes the same inputs as getURL but ends with the metadata key parameter and stores the
        /// result in MapUrl. This is the URL whose JSON reply getBBOX reads.
        /// </summary>
        public string getMapURL(int zoomLevel, string key)
        {
            string url = String.Concat(new string[]
            {
                "<map-service-url>",
                this.centerLat.ToString(CultureInfo.InvariantCulture),
                ",",
                this.centerLon.ToString(CultureInfo.InvariantCulture),
                "<zoom-parameter>",
                zoomLevel.ToString(),
                "<size-parameter>",
                this.TileWidth.ToString(),
                ",",
                this.TileHeight.ToString(),
                "<metadata-key-parameter>",
                key
            });

            this.MapUrl = url;

            return url;
        }

        /// <summary>
        /// Fills the bounding box and span fields from the service's reply. Errors are shown to
        /// the user and not thrown.
        /// </summary>
        public async Task<string> getBBOX(string mapURL)
        {
            // Stays empty unless a successful reply is parsed, so an empty result means the edge
            // fields were not updated.
            String size = "";

            using (HttpClient client = new HttpClient())
            {
                try
                {
                    var response = await client.GetAsync(mapURL);
                    if (response.IsSuccessStatusCode)
                    {
                        string json = await response.Content.ReadAsStringAsync();
                        // The untyped parse is used only for the console print; the fields are
                        // filled from the typed parse on the next line.
                        object parsed = JsonConvert.DeserializeObject(json);
                        Console.WriteLine(parsed);
                        RootObject root = JsonConvert.DeserializeObject<RootObject>(json);
                        // Only the first resource of the first set is used. If either list is
                        // empty, the exception is caught below and the fields keep their old
                        // values.
                        List<double> bbox = root.resourceSets[0].resources[0].bbox;
                        System.Windows.MessageBox.Show("Bounding box received");

                        foreach (double value in bbox)
                        {
                            // Each value uses the current culture and is followed by a space, so
                            // four values give a string with a trailing space.
                            size = size + value.ToString() + " ";
                        }

                        // The box is read in south, west, north, east order.
                        this.southLat = bbox[0];
                        this.westLon = bbox[1];
                        this.northLat = bbox[2];
                        this.eastLon = bbox[3];
                        // For example, a box of 47.0, -122.5, 47.2, -122.1 gives a latSpan of 0.2
                        // and a lonSpan of 0.4.
                        this.latSpan = this.northLat - this.southLat;
                        this.lonSpan = this.eastLon - this.westLon;
                    }
                    else
                    {
                        System.Windows.MessageBox.Show(String.Format("Request failed: {0}", (object)response.StatusCode));
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show("Error !!! : " + ex.Message);
                }
            }

            return size;
        }

        public async Task<string> fetchImage(string apiUrl, string mapURL, string imagePath)
        {
            string path = "";

            using (HttpClient client = new HttpClient())
            {
                // Unlike getBBOX, network errors here are not caught, and an unsuccessful status
                // writes nothing. The returned path is the saved image's, empty if none was saved.
                var response = await client.GetAsync(apiUrl);
                if (response.IsSuccessStatusCode)
                {
                    var imageBytes = await response.Content.ReadAsByteArrayAsync();
                    using (var ms = new MemoryStream(imageBytes))
                    {
                        using (var image = System.Drawing.Image.FromStream(ms))
                        {
                            // Keeps the top two thirds of the image using integer division, so a
                            // height of 900 gives 600 kept rows.
                            int cropSize = (image.Height - image.Height / 3);

                            using (var bitmap = new System.Drawing.Bitmap(image.Width, cropSize))
                            {
                                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                                {
                                    // Crop the image
                                    graphics.DrawImage(image, new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), new System.Drawing.Rectangle(0, 0, image.Width, cropSize), System.Drawing.GraphicsUnit.Pixel);
                                }

                                bitmap.Save(imagePath, System.Drawing.Imaging.ImageFormat.Png);//for some reason jpg is not working
                                // The path is set only after Save returns, so an exception while
                                // saving leaves nothing to return.
                                path = imagePath;
                            }
                        }
                    }
                }
            }
            return path;
        }

        public void writeWorldFile(double scaleX, string filePath)
        {
            double pixelsPerTile = this.TileWidth;
            // These are the two rotation terms of the world file; zero means the image is not
            // rotated or skewed.
            double xOut = 0.0;
            double yOut = 0.0;
            // The tile is placed in the drawing's units: scaleX is the ground size of a pixel, and
            // the kept image is TileWidth pixels high as well, so the pixels are square.
            double scaleY = scaleX;
            // World file coordinates refer to the centre of the top-left pixel, half a pixel in
            // from the tile's edge around its centre (TileX, TileY): for example TileX 5000 with
            // 800 pixels of 0.5 gives 4800.25.
            double llx = TileX - pixelsPerTile / 2.0 * scaleX + (scaleX / 2.0);
            // Y grows upward while image rows go down, so the top-left pixel centre lies above
            // TileY. For example, TileY 3000 with 800 pixels of 0.5 gives 3000 + 200 - 0.25 =
            // 3199.75.
            double lly = TileY + pixelsPerTile / 2.0 * scaleY - (scaleY / 2.0);
            // Any existing file at filePath is overwritten.
            using (StreamWriter wldfile =  new StreamWriter(filePath))
            {
                // Formatted with the invariant culture, so the decimal separator is always a dot
                // in the file.
                wldfile.WriteLine(String.Format(CultureInfo.InvariantCulture, "{0}", (object)scaleX));
                // The six lines follow the world file order: x pixel size, the two rotation terms,
                // the negative y pixel size, then the x and y of the top-left pixel centre. The y
                // size is negative because image rows run downward.
                wldfile.WriteLine(String.Format(CultureInfo.InvariantCulture, "{0}", (object)xOut));
                wldfile.WriteLine(String.Format(CultureInfo.InvariantCulture, "{0}", (object)yOut));
                wldfile.WriteLine(String.Format(CultureInfo.InvariantCulture, "{0}", (object)(-scaleY)));
                wldfile.WriteLine(String.Format(CultureInfo.InvariantCulture, "{0}", (object)llx));
                wldfile.WriteLine(String.Format(CultureInfo.InvariantCulture, "{0}", (object)lly));
            }
        }

        /// <summary>
        /// Removes numOfPixels rows from the bottom of an image file and writes the result beside
        /// it, named map followed by numOfPixels. For example, a height of 700 with numOfPixels 100
        /// keeps 600 rows and writes map100.jpg. The source file is left unchanged.
        /// </summary>
        public void cropImage(string filePath)
        {
            using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(filePath))
            {
                var cropSize  = image.Height - this.numOfPixels;
                // When numOfPixels is equal to or greater than the height, nothing would remain,
                // so a message is shown and no file is written.
                if (cropSize > 0)
                {
                    System.Drawing.Bitmap cropped =  new System.Drawing.Bitmap(image.Width, cropSize);
                    
                    using (System.Drawing.Graphics graphics =  System.Drawing.Graphics.FromImage(cropped))
                    {
                        // Source and target rectangles are the same size, so the kept rows are
                        // copied one to one without scaling.
                        System.Drawing.Rectangle srcRect = new System.Drawing.Rectangle(0, 0, image.Width, cropSize);
                        System.Drawing.Rectangle destRect = new System.Drawing.Rectangle(0, 0, image.Width, cropSize);
                        
                        graphics.DrawImage(image, destRect, srcRect, System.Drawing.GraphicsUnit.Pixel);
                    }

                    cropped.Save(Path.Combine(Path.GetDirectoryName(filePath), "map" + this.numOfPixels + ".jpg"), System.Drawing.Imaging.ImageFormat.Png);
                }
                else
                {
                    System.Windows.MessageBox.Show("Crop size too big");
                }
            }
        }
    }
}
