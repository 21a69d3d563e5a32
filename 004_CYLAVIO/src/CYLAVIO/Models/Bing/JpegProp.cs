/*
 * Holds a raster's pixel size and map extent, built either from rows, columns and a six-value
 * geotransform or from a JPEG plus its .jgw world file. Both constructors derive maxX and minY
 * from the origin, pixel sizes and dimensions. setOffset then places this raster relative to
 * another top-left origin in whole pixels.
 */
using OSGeo.GDAL;
using OSGeo.OGR;
using OSGeo.OSR;
using System.Collections.Generic;
using System;
using System.IO;
using System.Globalization;
using System.Drawing;
using System.Windows;
using System.Windows.Threading;
using BitMiracle.LibTiff.Classic;
using CYLAVIO.Models.Bing;

namespace CYLAVIO.Models.Bing
{
    public class JpegProp
    {
        public int rows;
        public int cols;

        public double minX;
        public double minY;
        public double pixelWidth;
        public double pixelHeight;
        public double maxX;
        public double maxY;

        public int xOffset;
        public int yOffset;

        public WorldFile jgw;

        public JpegProp(int NOR, int NOC, double[] transform1)
        {
            rows = NOR;
            cols = NOC;

            // Indices 0, 3, 1 and 5 are top-left X, top-left Y, pixel width and pixel height;
            // rotation entries 2 and 4 are not read.
            minX = transform1[0];
            maxY = transform1[3];
            pixelWidth = transform1[1];
            pixelHeight = transform1[5];

            maxX = minX + (cols * pixelWidth);
            // pixelHeight is negative for north-up rasters, so minY falls below maxY: maxY 1000,
            // 200 rows, pixelHeight -0.5 gives minY 900.
            minY = maxY + (rows * pixelHeight);
        }

        public JpegProp(string file)
        {
            using (Bitmap image = (Bitmap)Image.FromFile(file))
            {
                rows = image.Height;
                cols = image.Width;
            }
            // The world file must sit beside the image with the same base name, so a.jpg needs
            // a.jgw.
            jgw = readJgwFile(Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file) + ".jgw"));

            minX = jgw.XOrigin;
            maxY = jgw.YOrigin;
            pixelWidth = jgw.XPixelSize;
            pixelHeight = jgw.YPixelSize;

            maxX = minX + (cols * pixelWidth);
            minY = maxY + (rows * pixelHeight);
        }

        public void setOffset(double _minX, double _maxY)
        {
            // Truncates toward zero: minX 500, _minX 400, pixelWidth 0.5 gives xOffset 200; maxY
            // 900, _maxY 1000, pixelHeight -0.5 gives yOffset 200.
            xOffset = (int)((minX - _minX) / pixelWidth);
            yOffset = (int)((maxY - _maxY) / pixelHeight);
        }

        /// <summary>
        /// Reads exactly six lines in world-file order: scaleX, rotation, rotation, scaleY, X, Y.
        /// Lines are parsed with the invariant culture.
        /// </summary>
        public static WorldFile readJgwFile(string filePath)
        {
            WorldFile val;
            List<double> fileData = new List<double>();
            using (StreamReader r = new StreamReader(filePath))
            {
                for (int i = 0; i < 6; i += 1)
                {
                    fileData.Add(Convert.ToDouble(r.ReadLine(), CultureInfo.InvariantCulture));
                }
                r.Close();
            }
            val.XPixelSize = Convert.ToDouble(fileData[0]);
            val.YRotation = Convert.ToDouble(fileData[1]);
            val.XRotation = Convert.ToDouble(fileData[2]);
            val.YPixelSize = Convert.ToDouble(fileData[3]);
            val.XOrigin = Convert.ToDouble(fileData[4]);
            val.YOrigin = Convert.ToDouble(fileData[5]);
            return val;
        }
    }
}
