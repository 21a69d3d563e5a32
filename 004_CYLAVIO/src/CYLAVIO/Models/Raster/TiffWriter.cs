/*
 * Turns a set of elevation points into a single-band GeoTIFF with 32-bit float samples and LZW
 * compression, plus a matching .tfw world file. The list constructor first places scattered points
 * on a north-up grid through GetPointArray and fills empty cells with the no-data value. The array
 * constructor takes a grid as given. WriteGeoTIFF derives the extent from the grid, writes the
 * header and geo tags, then writes one scanline per grid row. Afterwards it calls WriteTFWFile
 * with the same resolution and upper-left corner.
 */
using BitMiracle.LibTiff.Classic;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace CYLAVIO.Models.Raster
{
    public class TiffWriter
    {
        #region Constructor
        public TiffWriter(TiffPoint[,] points, string filePath, double noDataValue)
        {
            this.points = points;
            this.filePath = filePath;
            this.noDataValue = noDataValue;
        }

        public TiffWriter(List<TiffPoint> points, string filePath, double noDataValue, double spacing)
        {
            this.points = GetPointArray(points, spacing, noDataValue);
            this.filePath = filePath;
            this.noDataValue = noDataValue;
        }

        /// <summary>
        /// Indexed [row, column]. The first dimension runs from north (largest Y) to south and the
        /// second from west to east, which matches the top-left orientation written to the TIFF.
        /// </summary>
        public TiffPoint[,] points { get; set; }

        public string filePath { get; set; }

        /// <summary>
        /// Written as ASCII text into the no-data tag. The list constructor passes it to
        /// GetPointArray for cells that receive no point.
        /// </summary>
        private double noDataValue { set; get; }
        #endregion Constructor

        #region Methods
        public void WriteGeoTIFF(double resolution)
        {
            // GetLength(1) is the column count and GetLength(0) the row count, so width and height
            // follow the [row, column] layout.
            int width = points.GetLength(1);
            int height = points.GetLength(0);

            // The extent is taken from every cell, including filler cells, which GetPointArray
            // places on the same grid coordinates. minX and maxY form the upper-left anchor used
            // in the tags and the world file.
            double minX = points.Cast<TiffPoint>().Min(p => p.X);
            double minY = points.Cast<TiffPoint>().Min(p => p.Y);
            double maxX = points.Cast<TiffPoint>().Max(p => p.X);
            double maxY = points.Cast<TiffPoint>().Max(p => p.Y);
            double resolutionX = resolution;
            double resolutionY = resolution;

            try
            {
                using (Tiff tiff = Tiff.Open(filePath, "w"))
                {

                    if (tiff == null) throw new Exception("Could not open file for writing.");

                    tiff.SetField(TiffTag.IMAGEWIDTH, width);
                    tiff.SetField(TiffTag.IMAGELENGTH, height);
                    tiff.SetField(TiffTag.SAMPLESPERPIXEL, 1);
                    tiff.SetField(TiffTag.BITSPERSAMPLE, 32);
                    tiff.SetField(TiffTag.SAMPLEFORMAT, SampleFormat.IEEEFP);
                    tiff.SetField(TiffTag.ORIENTATION, Orientation.TOPLEFT);
                    tiff.SetField(TiffTag.TILELENGTH, height);
                    tiff.SetField(TiffTag.ROWSPERSTRIP, 100);
                    tiff.SetField(TiffTag.RESOLUTIONUNIT, ResUnit.INCH);
                    tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                    tiff.SetField(TiffTag.FILLORDER, FillOrder.MSB2LSB);
                    tiff.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISBLACK);
                    tiff.SetField(TiffTag.COMPRESSION, Compression.LZW);
                    // The floating-point predictor only works together with 32-bit float samples,
                    // which are set above. It rearranges the float bytes so LZW compresses
                    // elevation data better.
                    tiff.SetField(TiffTag.PREDICTOR, Predictor.FLOATINGPOINT);

                    // ToString uses the current culture, so the text stored in the tag follows
                    // that culture's number format.
                    string noData = this.noDataValue.ToString();
                    byte[] noDataBytes = Encoding.ASCII.GetBytes(noData);
                    tiff.SetField(TiffTag.GDAL_NODATA, noDataBytes.Length, noDataBytes);

                    double[] resolutionGeoTiff = { resolutionX, resolutionY };
                    // Tags 33550 and 33922 carry the pixel size and the upper-left anchor point as
                    // doubles.
                    tiff.SetField((TiffTag)33550, 2, resolutionGeoTiff);

                    double[] topPointGeoTiff = { minX, maxY };
                    tiff.SetField((TiffTag)33922, 6, topPointGeoTiff);

                    var encoded = new List<byte[]>();
                    for (int row = 0; row < height; row += 1)
                    {
                        // Each row becomes width × 4 bytes, with values narrowed from double to
                        // float and stored in the machine's byte order. For example, 3 columns
                        // give a 12-byte buffer.
                        var buffer = new byte[width * sizeof(float)];

                        for (int col = 0; col < width; col += 1)
                        {
                            var value = points[row, col].Z;
                            byte[] valueBytes = BitConverter.GetBytes((float)value);

                            Array.Copy(valueBytes, 0, buffer, col * sizeof(float), sizeof(float));
                        }
                        encoded.Add(buffer);
                    }


                    var stripe = 0;
                    // Rows are written in order from 0 to height-1, so the scanline index equals
                    // the grid row and the northernmost row comes first.
                    foreach (var scanline in encoded)
                    {
                        tiff.WriteScanline(scanline, stripe);
                        stripe += 1; // Move to the next row
                    }
                }

                // Write TFW file
                string tfwFilePath = Path.Combine(Path.GetDirectoryName(filePath),Path.GetFileNameWithoutExtension(filePath) + ".tfw");
                // The world file sits beside the TIFF with the same base name and a .tfw
                // extension. It is written only after the using block has closed the TIFF.
                WriteTFWFile(tfwFilePath, resolutionX, resolutionY, minX, maxY);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Needs a non-empty list, since Min and Max throw on an empty sequence. The array size
        /// comes from the extent divided by spacing.
        /// </summary>
        public static TiffPoint[,] GetPointArray(List<TiffPoint> points, double spacing, double nodataValue)
        {
            double minX = points.Min(p => p.X);
            double minY = points.Min(p => p.Y);
            double maxX = points.Max(p => p.X);
            double maxY = points.Max(p => p.Y);

            // The first dimension counts Y steps and the second counts X steps, whatever the names
            // width and height suggest. Example: spacing 1, X from 0 to 2 and Y from 0 to 1 give a
            // 2 × 3 array.
            int width = (int)((maxY - minY) / spacing) + 1;
            int height = (int)((maxX - minX) / spacing) + 1; // Achsenrichtung: Westen (0) zu Osten (1)

            TiffPoint[,] pointArray = new TiffPoint[width, height];

            foreach (TiffPoint point in points)
            {
                // Rows count down from maxY and columns count across from minX, so in the example,
                // point (2, 0) goes to [1, 2]. Indices are truncated, so an off-grid point falls
                // into the lower cell, and a later point in the same cell replaces an earlier one.
                int x = (int)((maxY - point.Y) / spacing);
                int y = (int)((point.X - minX) / spacing);

                pointArray[x, y] = point;
            }

            for (int x = 0; x < width; x += 1)
            {
                for (int y = 0; y < height; y += 1)
                {
                    if (pointArray[x,y] == null)
                    {
                        // Filler points get the coordinates their cell stands for, so the extent
                        // computed over the grid matches that of the real points.
                        double X = minX + y * spacing;
                        double Y = maxY - x * spacing;
                        pointArray[x, y] = new TiffPoint(X, Y, nodataValue);
                    }
                }
            }
            return pointArray;
        }

        /// <summary>
        /// Writes the six world-file lines: pixel width, two zero rotation terms, and the negated
        /// pixel height, since rows run from north to south. Then come the X and Y of the
        /// upper-left anchor. Numbers use the invariant culture, and any error is caught and
        /// printed to the console.
        /// </summary>
        public void WriteTFWFile(string filePath, double SizeX, double SizeY, double X, double Y)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(filePath))
                {
                    writer.WriteLine(SizeX.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteLine("0");
                    writer.WriteLine("0");
                    writer.WriteLine((-SizeY).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteLine(X.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteLine(Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }

                Console.WriteLine("TFW file created successfully.");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"An error occurred: {ex.Message}");
            }
        }

        /// <summary>
        /// Copies the first four bytes of each double's machine-order bytes into a 16-byte buffer,
        /// X at offset 0 and Y at offset 4. The loop zeroes bytes 8 and 12, and the rest keep the
        /// array's initial zero.
        /// </summary>
        public byte[] PixelSizeToBytes(double sizeX, double sizeY)
        {
            byte[] sizeXBytes = BitConverter.GetBytes(sizeX);
            byte[] sizeYBytes = BitConverter.GetBytes(sizeY);

            Array.Resize(ref sizeXBytes, 4);
            Array.Resize(ref sizeYBytes, 4);

            byte[] sizeBytes = new byte[sizeof(float) * 4];

            Array.Copy(sizeXBytes, 0, sizeBytes, 0, 4);
            Array.Copy(sizeYBytes, 0, sizeBytes, 4, 4);

            for (int i = 8; i < sizeof(float) * 4; i += 4)
            {
                sizeBytes[i] = 0x00;
            }

            return sizeBytes;
        }

        /// <summary>
        /// Packs the top point into 16 bytes in the same way as PixelSizeToBytes.
        /// </summary>
        public byte[] TopPointToBytes(double topX, double topY)
        {
            byte[] topXBytes = BitConverter.GetBytes(topX);
            byte[] topYBytes = BitConverter.GetBytes(topY);

            Array.Resize(ref topXBytes, 4);
            Array.Resize(ref topYBytes, 4);

            byte[] topBytes = new byte[sizeof(float) * 4];

            Array.Copy(topXBytes, 0, topBytes, 0, 4);
            Array.Copy(topYBytes, 0, topBytes, 4, 4);
            for (int i = 8; i < sizeof(float) * 4; i += 4)
            {
                topBytes[i] = 0x00;
            }

            return topBytes;
        }

        /// <summary>
        /// Copies Length × 4 bytes from the start of the double array's memory. For example, two
        /// doubles yield only the 8 bytes of the first double.
        /// </summary>
        private byte[] ConvertDoubleToByte(double[] cornerTopPoint)
        {
            byte[] encoded_rot = new byte[cornerTopPoint.Length * sizeof(float)];
            Buffer.BlockCopy(cornerTopPoint, 0, encoded_rot, 0, encoded_rot.Length);
            return encoded_rot;
        }
        #endregion
    }
}
