/*
 * Runs raster and point-cloud jobs from the command line with GDAL/OGR and FreeImage. Main sets up
 * GDAL, fixes the default culture, reads a command word from args[2] and dispatches to static
 * helpers that take their operands from args[3] onward. Long jobs (resampling, raster to points,
 * contour extraction, mosaicking) run inside a BackgroundWorker: DoWork calls the helper,
 * ProgressChanged prints percentages, and RunWorkerCompleted prints the outcome, while Main polls
 * IsBusy and turns an Escape key into CancelAsync. Helpers notice cancellation through GDAL
 * progress callbacks that return 0, or by checking CancellationPending themselves. Shorter jobs
 * (clipping, image warping, gridding, metadata) run on the main thread, and several outputs go to
 * fixed names in the system temp folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using OSGeo.GDAL;

namespace GeoProcessing
{
    /// <summary>
    /// Holds no state. Every helper is static and works only through its arguments, its return
    /// value and the files it writes, so the helpers can be called in any order.
    /// </summary>
    internal sealed class GeoCommandLine
    {
        public GeoCommandLine()
        {
        }

        /// <summary>
        /// With exactly two arguments only a help line is printed. Otherwise args[2], lower-cased,
        /// selects the command and later positions are its operands. For example, "-clip in.tif
        /// out.tif left bottom right top" uses indexes 3 to 8. The GDAL setup comes first because
        /// every branch below may open or warp datasets.
        /// </summary>
        private static void Main(string[] args)
        {
            LANTERIX.GdalConfiguration.ConfigureGdal();
            LANTERIX.GdalConfiguration.ConfigureOgr();
            // AllRegister makes the built-in raster drivers, GTiff among them, available to
            // Gdal.Open and Gdal.Warp, so it must run before any branch opens a file.
            Gdal.AllRegister();
            // These defaults apply to threads that have not chosen a culture, such as the
            // BackgroundWorker's pool thread. Parsing and formatting there, for example
            // Double.Parse in ExtractContours, then use '.' as the decimal separator whatever the
            // machine's locale.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.GetCultureInfo("en-US");
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo("en-US");

            // One worker is shared by the -warp, -ar and -get_contour2 branches. Each run of Main
            // takes a single branch, so the handlers are attached only once. -get_flattengrass
            // replaces this worker with a fresh instance.
            var worker = new System.ComponentModel.BackgroundWorker();

            // Exactly two arguments means no command was given.
            if (args.Length == 2)
            {
                Console.WriteLine("help");
            }
            else
            {
                string command = args[2].ToLower();

                switch (command)
                {
                    case "--version":
                        // VersionInfo with "--version" returns GDAL's human-readable release
                        // string.
                        string gdalVersion = Gdal.VersionInfo("--version");
                        Console.WriteLine(gdalVersion);
                        break;

                    case "-getattr":
                        // -getattr <raster> prints the JSON summary, or one of the short labels
                        // "empty" or "1 Bit". A file GDAL cannot open throws out of Main.
                        string attributePath = args[3];
                        Console.WriteLine(GetRasterMetadataJson(attributePath));
                        break;

                    case "-get_flattengrass":
                        // -get_flattengrass <raster> <pixelWidth> <pixelHeight> reads indexes 3 to
                        // 5, hence the check for at least six arguments.
                        if (args.Length < 6)
                        {
                            Console.WriteLine("錯誤: 請提供有效的輸入通道。");
                            return;
                        }
                        string sourcePath = args[3];
                        // Both sizes go through TryParse with the current culture. If either
                        // fails, an error is printed and Main ends before any worker starts.
                        double targetPixelWidth, targetPixelHeight;

                        // 驗證數值  
                        if (!double.TryParse(args[4], out targetPixelWidth) || !double.TryParse(args[5], out targetPixelHeight))
                        {
                            Console.WriteLine("錯誤: 請輸入有效的數字。");
                            return;
                        }

                        // 在BackgroundWorker中執行圖像處理操作  
                        worker = new BackgroundWorker();
                        // ReportProgress and CancelAsync throw InvalidOperationException unless
                        // these two flags are set before the worker runs.
                        worker.WorkerReportsProgress = true;
                        worker.WorkerSupportsCancellation = true;
                        worker.DoWork += new DoWorkEventHandler(
                            delegate (object s, DoWorkEventArgs e)
                            {
                                // DoWork runs on a pool thread. ReprojectRaster's return value
                                // (the output path, or null) becomes e.Result for the completion
                                // handler.
                                e.Result = ReprojectRaster(sourcePath, targetPixelWidth, targetPixelHeight, worker, e);
                            });

                        worker.ProgressChanged += new ProgressChangedEventHandler(
                            delegate (object s, ProgressChangedEventArgs e)
                            {
                                // A console application has no synchronization context, so this
                                // handler runs on a pool thread. Its lines can interleave with the
                                // percentages the job prints itself.
                                Console.WriteLine(string.Format("{0}", e.ProgressPercentage));
                            });

                        worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                            delegate (object s, RunWorkerCompletedEventArgs e)
                            {
                                // Cancelled is tested first because reading e.Result after a
                                // cancelled or faulted run throws. Error is set only by an
                                // exception that escapes DoWork. ReprojectRaster catches its own
                                // exceptions, so its failures appear as Done with an empty result.
                                if (e.Cancelled == true)
                                {
                                    Console.WriteLine("Canceled!");
                                }
                                else if (e.Error != null)
                                {
                                    Console.WriteLine("Error: " + e.Error.Message);
                                }
                                else
                                {
                                    Console.WriteLine(string.Format("Done!. Result = {0}", e.Result));
                                }
                            });
                        // RunWorkerAsync returns at once. The loop below keeps Main alive until
                        // IsBusy clears; without it the process would end with the job unfinished.
                        worker.RunWorkerAsync();
                        while (worker.IsBusy == true)
                        {
                            // Escape is polled every 250 ms, and KeyAvailable is tested first so
                            // ReadKey never blocks. CancelAsync only sets CancellationPending,
                            // which the job's progress callback or row loop has to read.
                            if (Console.KeyAvailable && Console.ReadKey(true).Key == ConsoleKey.Escape)
                            {
                                worker.CancelAsync();
                            }
                            System.Threading.Thread.Sleep(250);
                        }
                        break;

                    case "-get_contour":
                        string pointsPath = args[3];
                        List<Point3D> contourPoints = ReadPointsFile(pointsPath);

                        if (contourPoints.Count == 0)
                        {
                            Console.WriteLine("未輸入點資料");
                            return;
                        }
                        OSGeo.OGR.Geometry concaveHull = BuildConvexHull(contourPoints);

                        string contourGridPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "test.tif");

                        GridPointsToContours(contourPoints, contourGridPath, concaveHull);
                        break;

                    case "-warp":
                        // -warp <raster> <clipPolygon> turns raster cells into points. args[4] is
                        // required here, and an empty string means no clipping. This branch reuses
                        // the worker created at the top of Main with the same flags and polling
                        // loop.
                        string firstInput = args[3];
                        string secondInput = args[4];
                        worker.WorkerReportsProgress = true;
                        worker.WorkerSupportsCancellation = true;
                        worker.DoWork += new DoWorkEventHandler(
                            delegate (object s, DoWorkEventArgs e)
                            {
                                // RasterToPoints checks CancellationPending once per raster row,
                                // so Escape takes effect at the next row boundary.
                                e.Result = RasterToPoints(firstInput, secondInput, worker, e);
                            });

                        worker.ProgressChanged += new ProgressChangedEventHandler(
                            delegate (object s, ProgressChangedEventArgs e)
                            {
                                Console.WriteLine(string.Format("{0}", e.ProgressPercentage));
                            });

                        worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                            delegate (object s, RunWorkerCompletedEventArgs e)
                            {
                                if (e.Cancelled == true)
                                {
                                    Console.WriteLine("Canceled!!!!!!");
                                }
                                else if (e.Error != null)
                                {
                                    Console.WriteLine("Error: " + e.Error.Message);
                                }
                                else
                                {
                                    Console.WriteLine(string.Format("Done!. Result = {0}", e.Result));
                                }
                            });
                        worker.RunWorkerAsync();
                        while (worker.IsBusy == true)
                        {
                            if (Console.KeyAvailable && Console.ReadKey(true).Key == ConsoleKey.Escape)
                            {
                                worker.CancelAsync();
                            }
                            System.Threading.Thread.Sleep(250);
                        }
                        break;

                    case "-ar":
                        // -ar <raster> <levels> [clipPolygon] takes levels as ';'-separated
                        // numbers such as "10;20;30". The clip polygon is optional and defaults to
                        // "", which ExtractContours treats as no polygon.
                        string rasterPath = args[3];
                        string levelsText = args[4];
                        string clipWkt = args.Length < 6 ? "" : args[5];
                        worker.WorkerReportsProgress = true;
                        worker.WorkerSupportsCancellation = true;
                        worker.DoWork += new DoWorkEventHandler(
                            delegate (object s, DoWorkEventArgs e)
                            {
                                // ExtractContours returns "" once the raster has opened, even if
                                // it later caught an exception, and null when the raster cannot be
                                // opened.
                                e.Result = ExtractContours(rasterPath, levelsText, clipWkt, worker, e);
                            });

                        worker.ProgressChanged += new ProgressChangedEventHandler(
                            delegate (object s, ProgressChangedEventArgs e)
                            {
                                Console.WriteLine(string.Format("{0}", e.ProgressPercentage));
                            });

                        worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                            delegate (object s, RunWorkerCompletedEventArgs e)
                            {
                                if (e.Cancelled == true)
                                {
                                    Console.WriteLine("Canceled!!!!!!");
                                }
                                else if (e.Error != null)
                                {
                                    Console.WriteLine("Error: " + e.Error.Message);
                                }
                                else
                                {
                                    Console.WriteLine(string.Format("Done!. Result = {0}", e.Result));
                                }
                            });
                        worker.RunWorkerAsync();
                        while (worker.IsBusy == true)
                        {
                            if (Console.KeyAvailable && Console.ReadKey(true).Key == ConsoleKey.Escape)
                            {
                                worker.CancelAsync();
                            }
                            System.Threading.Thread.Sleep(250);
                        }
                        break;

                    case "-get_contour2":
                        // -get_contour2 <folder> <output> mosaics every .tif and .img directly
                        // inside the folder into one GeoTIFF at the output path.
                        Console.WriteLine(args.Length);
                        string inputFolder = args[3];
                        string outputPath = args[4];
                        Console.WriteLine("OK");
                        // The file list is built on the main thread before the worker starts, so a
                        // missing folder throws from Directory.GetFiles here rather than inside
                        // DoWork.
                        List<string> fileList = GetMatchingFiles(inputFolder);
                        worker.WorkerReportsProgress = true;
                        worker.WorkerSupportsCancellation = true;
                        worker.DoWork += new DoWorkEventHandler(
                            delegate (object s, DoWorkEventArgs e)
                            {
                                // MergeRasters catches its own exceptions and returns their
                                // message, so an error reaches the completion handler as a Done
                                // result carrying that text.
                                e.Result = MergeRasters(fileList, outputPath, worker, e);
                            });

                        worker.ProgressChanged += new ProgressChangedEventHandler(
                            delegate (object s, ProgressChangedEventArgs e)
                            {
                                Console.WriteLine(string.Format("{0}", e.ProgressPercentage));
                            });

                        worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                            delegate (object s, RunWorkerCompletedEventArgs e)
                            {
                                if (e.Cancelled == true)
                                {
                                    Console.WriteLine("Canceled!!!!!!");
                                }
                                else if (e.Error != null)
                                {
                                    Console.WriteLine("Error: " + e.Error.Message);
                                }
                                else
                                {
                                    Console.WriteLine(string.Format("Done!. Result = {0}", e.Result));
                                }
                            });
                        worker.RunWorkerAsync();
                        while (worker.IsBusy == true)
                        {
                            if (Console.KeyAvailable && Console.ReadKey(true).Key == ConsoleKey.Escape)
                            {
                                worker.CancelAsync();
                            }
                            System.Threading.Thread.Sleep(250);
                        }
                        break;

                    case "-clip":
                        string clipInput = args[3];
                        // -clip <input> <output> <left> <bottom> <right> <top> finds each world
                        // file by swapping the raster's extension for .tfw. So in.tif pairs with
                        // in.tfw, and the output gets its own .tfw beside it.
                        string clipInputWorldFile = System.IO.Path.ChangeExtension(clipInput, "tfw");
                        string clipOutput = args[4];
                        string clipOutputWorldFile = System.IO.Path.ChangeExtension(clipOutput, "tfw");
                        double[] worldFile = ReadWorldFile(clipInputWorldFile);
                        if (worldFile == null)
                        {
                            Console.WriteLine("世界檔案讀取失敗");
                            return;
                        }
                        double left = Convert.ToDouble(args[5]);
                        double bottom = Convert.ToDouble(args[6]);
                        double right = Convert.ToDouble(args[7]);
                        double top = Convert.ToDouble(args[8]);
                        // World file layout: [0] is pixel width, [3] is pixel height (normally
                        // negative), and [4]/[5] are the centre of the upper-left pixel.
                        double pixelWidth = worldFile[0];
                        // The height is made positive only for the centre offset below; the signed
                        // worldFile[3] is still what WarpRasterToExtent and WriteWorldFile
                        // receive. Example: pixel sizes 0.5 and -0.5 with left 100 and top 200
                        // give an output upper-left centre of (100.25, 199.75).
                        double pixelHeight = Math.Abs(worldFile[3]);
                        // WarpRasterToExtent throws ApplicationException when the box is not
                        // inside the image. That exception is not caught here, so the output world
                        // file is then not written.
                        WarpRasterToExtent(clipInput, clipOutput, left, bottom, right, top, pixelWidth, pixelHeight, worldFile);
                        // The output world file keeps the input's pixel sizes and gives the centre
                        // of the cut raster's upper-left pixel, whose corner is the requested
                        // left/top.
                        WriteWorldFile(clipOutputWorldFile, worldFile[0], worldFile[3], left + pixelWidth / 2, top - pixelHeight / 2);
                        Console.WriteLine("Output: " + clipOutput);
                        break;

                    case "-png":
                        // -png <input> <output> <a,b,c,d,e,f> takes at least six comma-separated
                        // affine coefficients. They reach WarpBitmap in the order m11, m12,
                        // offsetX, m21, m22, offsetY; for example "0,-1,0,1,0,0" turns the image a
                        // quarter turn.
                        string imageInput = args[3];
                        string imageOutput = args[4];
                        string coefficientText = args[5];
                        string[] coefficientParts = coefficientText.Split(',');
                        // double.Parse uses the current culture, and Split keeps empty entries, so
                        // text such as "1,,0" fails to parse and throws.
                        double[] coefficients = Array.ConvertAll<string, double>(coefficientParts, double.Parse);
                        // The format comes from the input's upper-cased extension and is also used
                        // to save the output, whatever the output's extension is. Any other
                        // extension leaves FIF_UNKNOWN.
                        string extension = System.IO.Path.GetExtension(imageInput).ToUpper();
                        FreeImageAPI.FREE_IMAGE_FORMAT format = FreeImageAPI.FREE_IMAGE_FORMAT.FIF_UNKNOWN;
                        switch (extension)
                        {
                            case ".JPG":
                                format = FreeImageAPI.FREE_IMAGE_FORMAT.FIF_JPEG;
                                break;
                            case ".JPEG":
                                format = FreeImageAPI.FREE_IMAGE_FORMAT.FIF_JPEG;
                                break;
                            case ".PNG":
                                format = FreeImageAPI.FREE_IMAGE_FORMAT.FIF_PNG;
                                break;
                            case ".TIF":
                                format = FreeImageAPI.FREE_IMAGE_FORMAT.FIF_TIFF;
                                break;
                            case ".TIFF":
                                format = FreeImageAPI.FREE_IMAGE_FORMAT.FIF_TIFF;
                                break;
                            case ".BMP":
                                format = FreeImageAPI.FREE_IMAGE_FORMAT.FIF_BMP;
                                break;
                        }
                        if (coefficients != null)
                        {
                            FreeImageAPI.FIBITMAP sourceBitmap = FreeImageAPI.FreeImage.Load(format, imageInput, FreeImageAPI.FREE_IMAGE_LOAD_FLAGS.DEFAULT);
                            if (sourceBitmap.IsNull)
                            {
                                Console.WriteLine("無法讀取影像");
                                Console.WriteLine("0");
                                return;
                            }
                            // The source DPI is read before warping and set on the result so the
                            // saved image keeps the input's resolution.
                            uint resolutionX = FreeImageAPI.FreeImage.GetResolutionX(sourceBitmap);
                            uint resolutionY = FreeImageAPI.FreeImage.GetResolutionY(sourceBitmap);
                            FreeImageAPI.FIBITMAP warpedBitmap = WarpBitmap(sourceBitmap, coefficients[0], coefficients[1], coefficients[2], coefficients[3], coefficients[4], coefficients[5]);
                            if (warpedBitmap.IsNull)
                            {
                                Console.WriteLine("影像轉換失敗");
                                // Both bitmaps are unmanaged FreeImage handles that must be
                                // unloaded explicitly. On this path only the source exists.
                                FreeImageAPI.FreeImage.Unload(sourceBitmap);
                                Console.WriteLine("0");
                                return;
                            }
                            FreeImageAPI.FreeImage.SetResolutionX(warpedBitmap, resolutionX);
                            FreeImageAPI.FreeImage.SetResolutionY(warpedBitmap, resolutionY);
                            FreeImageAPI.FreeImage.Save(format, warpedBitmap, imageOutput, FreeImageAPI.FREE_IMAGE_SAVE_FLAGS.DEFAULT);
                            FreeImageAPI.FreeImage.Unload(sourceBitmap);
                            FreeImageAPI.FreeImage.Unload(warpedBitmap);
                        }
                        // "1" marks success for a calling process; the failure paths above print
                        // "0" before returning.
                        Console.WriteLine("1");
                        break;

                    case "-grid":
                        // -grid <points.csv> <cellSize> <outputName> interpolates x,y,z points to
                        // a GeoTIFF named outputName in the temp folder.
                        string gridPointsPath = args[3];
                        double cellSize = Convert.ToDouble(args[4]);
                        List<Point3D> gridPoints = ReadPointsFile(gridPointsPath);
                        if (gridPoints.Count == 0)
                        {
                            Console.WriteLine("未輸入點資料");
                            return;
                        }
                        // The output name is read only after the points load, so an empty points
                        // file ends the run before index 5 is needed.
                        string gridOutput = args[5];
                        GridPoints(gridPoints, gridOutput, cellSize);
                        break;

                    default:
                        // An unknown command prints a message and waits for a key before the
                        // process exits.
                        Console.WriteLine("未知的指令");
                        Console.ReadKey();
                        break;
                }
            }
        }

        /// <summary>
        /// Applies the affine map u = m11*x + m12*y + offsetX, v = m21*x + m22*y + offsetY to a
        /// FreeImage bitmap by inverse mapping. The four source corners are pushed forward to size
        /// the output. Each output pixel is then pulled back through the inverse and takes the
        /// colour of the source pixel it lands in (truncated, nearest neighbour), or white where it
        /// lands outside. The matrix must be invertible (det not zero). The caller owns the
        /// returned bitmap and must unload it.
        /// </summary>
        public static FreeImageAPI.FIBITMAP WarpBitmap(FreeImageAPI.FIBITMAP source, double m11, double m12, double offsetX, double m21, double m22, double offsetY)
        {
            int width = (int)FreeImageAPI.FreeImage.GetWidth(source);
            int height = (int)FreeImageAPI.FreeImage.GetHeight(source);

            // 定義源影像的四個角落的座標  
            double[] cornerX = new double[] { width, width, 0, 0 };
            // Corners are taken at pixel edges, (width,height), (width,0), (0,height) and (0,0),
            // so the bounding box covers whole pixels.
            double[] cornerY = new double[] { height, 0, height, 0 };

            // 初始化目標影像的邊界  
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;

            // 計算轉換後四個角落的座標  
            for (int corner = 0; corner < 4; corner += 1)
            {
                double u = (m11 * cornerX[corner] + m12 * cornerY[corner] + offsetX);  // 經過矩陣轉換後的 x 座標  
                double v = (m21 * cornerX[corner] + m22 * cornerY[corner] + offsetY);  // 經過矩陣轉換後的 y 座標  

                // 更新目標影像的邊界  
                if (u < minX) minX = u;
                if (u > maxX) maxX = u;
                if (v < minY) minY = v;
                if (v > maxY) maxY = v;
            }

            // 新影像的大小由轉換後的邊界來確定  
            int targetWidth = (int)Math.Ceiling(maxX - minX);  // 新影像的寬度  
            // Example: a quarter turn (m11=0, m12=-1, m21=1, m22=0, zero offsets) on a 100x50
            // image maps the corners to u in [-50,0] and v in [0,100]. The output is therefore 50
            // wide and 100 high, and minX=-50 is the shift that puts the leftmost column at index
            // 0.
            int targetHeight = (int)Math.Ceiling(maxY - minY);  // 新影像的高度  
            // The output uses the source's bits per pixel, so copied colours are stored at the
            // same depth.
            FreeImageAPI.FIBITMAP dest = FreeImageAPI.FreeImage.Allocate(targetWidth, targetHeight, (int)FreeImageAPI.FreeImage.GetBPP(source));

            // 計算矩陣 A 的逆矩陣 A_inv  
            double det = m11 * m22 - m12 * m21;  // 行列式 det(A)  
            // invA to invF form the inverse map x = invA*u + invB*v + invE, y = invC*u + invD*v +
            // invF. For the quarter turn above, det is 1, so invA=0, invB=1, invC=-1, invD=0 and
            // both offsets are 0.
            double invA = m22 / det;
            double invB = -m12 / det;
            double invC = -m21 / det;
            double invD = m11 / det;
            double invE = (m12 * offsetY - m22 * offsetX) / det;
            double invF = (m21 * offsetX - m11 * offsetY) / det;

            // 對於新影像中的每個像素，計算原影像中的對應位置並取色  
            for (int row = 0; row < targetHeight; row += 1)  // 遍歷目標影像的每一行  
            {
                for (int col = 0; col < targetWidth; col += 1)  // 遍歷目標影像的每一列  
                {
                    // 使用逆矩陣計算目標影像座標對應到的原影像座標 (at the pixel's centre, so a
                    // turn or flip maps it inside the source pixel, not onto its far edge)
                    double srcX = invA * (col + 0.5 + minX) + invB * (row + 0.5 + minY) + invE;  // 計算對應的 x 座標  
                    // For output pixel (0,0) of that quarter turn, u = 0.5-50 = -49.5 and v = 0.5.
                    // That gives srcX = 0.5 and srcY = 49.5, inside the 100x50 source.
                    double srcY = invC * (col + 0.5 + minX) + invD * (row + 0.5 + minY) + invF;  // 計算對應的 y 座標  

                    // 如果計算出的座標位於原影像範圍內，則將對應的像素色彩複製到新影像  
                    if (srcX >= 0 && srcX < width && srcY >= 0 && srcY < height)
                    {
                        FreeImageAPI.RGBQUAD color;
                        color = default(FreeImageAPI.RGBQUAD);
                        // 獲取原影像中對應的像素顏色  
                        FreeImageAPI.FreeImage.GetPixelColor(source, (uint)srcX, (uint)srcY, out color);
                        // 將該像素顏色設置到新影像的對應位置  
                        FreeImageAPI.FreeImage.SetPixelColor(dest, (uint)col, (uint)row, ref color);
                    }
                    else
                    {
                        // Pixels with no source behind them become white, and rgbReserved keeps
                        // its default of 0.
                        FreeImageAPI.RGBQUAD white = new FreeImageAPI.RGBQUAD() { rgbRed = 255, rgbGreen = 255, rgbBlue = 255 };
                        FreeImageAPI.FreeImage.SetPixelColor(dest, (uint)col, (uint)row, ref white);
                    }
                }
            }

            return dest;  // 返回轉換後的影像  
        }

        /// <summary>
        /// Cuts the rectangle [xMin,xMax] by [yMin,yMax] out of a raster with gdalwarp and writes a
        /// GeoTIFF to outputPath. The image bounds come from the world file rather than the
        /// dataset's own georeferencing. It throws ApplicationException if the rectangle reaches
        /// outside those bounds. When the input cannot be opened or the output cannot be created,
        /// it only prints a message.
        /// </summary>
        public static void WarpRasterToExtent(string inputPath, string outputPath, double xMin, double yMin, double xMax, double yMax, double pixelWidth, double pixelHeight, double[] worldFile)
        {
            OSGeo.GDAL.Dataset source = OSGeo.GDAL.Gdal.Open(inputPath, OSGeo.GDAL.Access.GA_ReadOnly);

            if ((object)source == null)
            {
                System.Console.WriteLine("無法讀取原始影像。");
            }
            else
            {
                // The image's edges lie half a pixel outside the centre of its upper-left pixel.
                double left = worldFile[4] - worldFile[0] / 2;
                double top = worldFile[5] - worldFile[3] / 2;
                // Example: world-file pixels of 2 and -2 with an upper-left centre of (101, 299)
                // on a 50x40 raster give left 100, top 300, right 200 and bottom 220.
                double right = left + worldFile[0] * source.RasterXSize;
                double bottom = top + worldFile[3] * source.RasterYSize;

                // This test expects a north-up world file with a negative worldFile[3], so bottom
                // lies below top. A request that reaches even slightly past an edge throws before
                // any file is written.
                if (xMin < left || xMax > right || yMin < bottom || yMax > top)
                {
                    throw new System.ApplicationException("剪裁範圍不在影像範圍內");
                }

                // 明確將每個變數轉換為 string
                string[] options = new string[] { "-of", "GTiff",
                              @"-te",
                              xMin.ToString(),
                              yMin.ToString(),
                              xMax.ToString(),
                              yMax.ToString(),
                              @"-tr", worldFile[0].ToString(), worldFile[3].ToString(),
                              "-crop_to_cutline",
                              "-overwrite"};

                // -te gives the target extent in georeferenced units, and -tr gives the output
                // pixel size taken from the world file's pixel width and height.
                OSGeo.GDAL.GDALWarpAppOptions warpOptions = new OSGeo.GDAL.GDALWarpAppOptions(options);
                string destPath = outputPath;
                // With no progress callback, Warp runs to completion on this thread and returns
                // the written dataset. Disposing that dataset flushes and closes the GeoTIFF.
                OSGeo.GDAL.Dataset output = OSGeo.GDAL.Gdal.Warp(destPath, new[] { source }, warpOptions, null, null);

                if ((object)output == null)
                {
                    System.Console.WriteLine("無法建立輸出檔案。");
                }
                else
                {
                    source.Dispose();
                    output.Dispose();

                    System.Console.WriteLine("剪裁Success。");
                }
            }
        }

        /// <summary>
        /// Reads the first six lines of a world file as doubles in file order and ignores any later
        /// lines. It returns null, after printing why, when the file is missing, has fewer than six
        /// lines, or one of those lines fails to parse in the current culture.
        /// </summary>
        public static double[] ReadWorldFile(string worldFilePath)//世界檔案
        {
            if (System.IO.File.Exists(worldFilePath) == false)
            {
                System.Console.WriteLine("缺少世界檔案");
                return null;
            }
            string[] allLines = System.IO.File.ReadAllLines(worldFilePath);//讀取
            // 檢查行數
            if (allLines.Length < 6)
            {
                System.Console.WriteLine("世界檔案內容不足");
                return null;
            }

            // 資料<<-世界檔案
            try
            {
                double[] values = new double[6];
                for (int index = 0; index < 6; index += 1)
                {
                    values[index] = double.Parse(allLines[index]);
                }
                return values;
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("原始檔案格數不正確" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Writes a six-line world file: pixel width, two rotation terms fixed at 0, pixel height,
        /// then the x and y of the upper-left pixel's centre, each with ten decimals. A rotated
        /// raster cannot be described through this overload. WriteAllLines replaces any existing
        /// file.
        /// </summary>
        public static void WriteWorldFile(string worldFilePath, double pixelSizeX, double pixelSizeY, double originX, double originY)
        {
            string[] lines = new string[] {
                     pixelSizeX.ToString("F10"),
                     @"0",
                     @"0",
                     pixelSizeY.ToString("F10"),
                     originX.ToString("F10"),
                     originY.ToString("F10")
                     };

            System.IO.File.WriteAllLines(worldFilePath, lines);

            System.Console.WriteLine("世界檔案儲存Success");
        }

        /// <summary>
        /// Mosaics the given rasters into one GeoTIFF at outputPath with a single Gdal.Warp over
        /// every dataset that opens. It then writes the mosaic's geotransform to a .json file
        /// beside the output. Files that fail to open are skipped with a message. It returns
        /// "suceess", or the exception message when anything throws, so callers see failures as an
        /// ordinary result.
        /// </summary>
        public static string MergeRasters(System.Collections.Generic.List<string> files, string outputPath, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                System.Console.WriteLine(outputPath);
                string[] options = new string[]
                {
                    "-overwrite",
                    "-of", "GTiff"
                };

                foreach (var file in files)
                {
                    // For a.tif the sidecar checked is a.json. A missing sidecar only prints a
                    // warning, and the file is still merged.
                    string jsonFile = System.IO.Path.ChangeExtension(file, "json");
                    if (System.IO.File.Exists(jsonFile) == false)
                    {
                        Console.WriteLine("查無Json檔案(" + file + ");");
                    }
                }

                var datasets = new List<Dataset>();

                foreach (var file in files)
                {
                    var ds = Gdal.Open(file, Access.GA_ReadOnly);
                    if (ds == null)
                    {
                        Console.WriteLine("无法打开文件：" + file);
                        continue;
                    }
                    datasets.Add(ds);
                }

                Console.WriteLine(datasets.Count());

                var gdalWarpAppOptions = new GDALWarpAppOptions(options);

                // GDAL passes complete as a fraction from 0 to 1, so 0.42 reports 42. Returning 0
                // asks GDAL to stop the warp, which is how Escape in Main reaches a running merge.
                Gdal.GDALProgressFuncDelegate callback = (complete, message, data) =>
                {
                    int percent = (int)(complete * 100);
                    worker.ReportProgress(percent);
                    Console.WriteLine(percent);
                    return worker.CancellationPending ? 0 : 1;
                };

                // -overwrite lets an existing outputPath be replaced. Inputs are warped in listing
                // order, so where two overlap, the later one's pixels are the ones written.
                Dataset output = Gdal.Warp(outputPath, datasets.ToArray(), gdalWarpAppOptions, callback, null);

                // 存檔
                double[] geoTransform = new double[6];
                // GDAL's geotransform is [originX, pixelWidth, rowRotation, originY,
                // columnRotation, pixelHeight], with the origin at the outer corner of the
                // upper-left pixel, not its centre.
                output.GetGeoTransform(geoTransform);
                var filename = Path.ChangeExtension(outputPath, "json");
                // For out.tif the array goes to out.json, through the two-argument overload below.
                WriteWorldFile(filename, geoTransform);

                int height = output.RasterYSize;
                Console.WriteLine(height);
                output.Dispose();

                foreach (var dataset in datasets)
                {
                    dataset.Dispose();
                }

                return "suceess";
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                return ex.Message;
            }
        }

        /// <summary>
        /// Writes six values one per line in the order 0, 3, 2, 1, 4, 5 of a GDAL geotransform:
        /// originX, originY, row rotation, pixel width, column rotation, pixel height. Numbers use
        /// the default ToString of the current culture, and the StreamWriter replaces any existing
        /// file.
        /// </summary>
        public static void WriteWorldFile(string path, double[] values)
        {
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(path))
            {
                writer.WriteLine(values[0]);
                writer.WriteLine(values[3]);
                writer.WriteLine(values[2]);
                writer.WriteLine(values[1]);
                writer.WriteLine(values[4]);
                writer.WriteLine(values[5]);
            }
        }

        /// <summary>
        /// Lists the files directly inside folder, not in subfolders, that match *.tif and then
        /// *.img. Because each pattern has a three-letter extension, Directory.GetFiles also
        /// matches longer extensions such as .tiff. A missing folder throws
        /// DirectoryNotFoundException.
        /// </summary>
        public static System.Collections.Generic.List<string> GetMatchingFiles(string folder)
        {
            string[] patterns = new string[] { "*.tif", "*.img" };
            System.Collections.Generic.List<string> files = new System.Collections.Generic.List<string>();
            for (int index = 0; index < patterns.Length; index += 1)
            {
                string pattern = patterns[index];
                files.AddRange(System.IO.Directory.GetFiles(folder, pattern));
            }
            return files;
        }

        /// <summary>
        /// Reads one point per line as "x,y,z", for example "12.5,7,3.25". Parsing uses the
        /// invariant culture, so '.' is always the decimal separator. Lines that do not split into
        /// exactly three comma fields, such as blank lines or extra columns, are skipped. A
        /// three-field line that is not numeric, such as a header "x,y,z", throws FormatException.
        /// A file with no usable lines gives an empty list, which the callers test for.
        /// </summary>
        private static System.Collections.Generic.List<Point3D> ReadPointsFile(string path)
        {
            System.Collections.Generic.List<Point3D> points = new System.Collections.Generic.List<Point3D>();

            // 讀取檔案中的所有行
            using (System.IO.StreamReader reader = new System.IO.StreamReader(path))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // 根據逗號分隔行內容
                    string[] parts = line.Split(',');
                    if (parts.Length == 3)
                    {
                        double x = System.Convert.ToDouble(parts[0], System.Globalization.CultureInfo.InvariantCulture);
                        double y = System.Convert.ToDouble(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                        double z = System.Convert.ToDouble(parts[2], System.Globalization.CultureInfo.InvariantCulture);
                        points.Add(new Point3D(x, y, z));
                    }
                }
            }
            return points;
        }

        /// <summary>
        /// Builds the 2D convex hull of the points' X and Y by collecting them into an OGR
        /// multipoint; Z is dropped. Main passes the hull to GridPointsToContours as the clip area.
        /// With fewer than three non-collinear points the hull is a point or a line rather than a
        /// polygon.
        /// </summary>
        private static OSGeo.OGR.Geometry BuildConvexHull(System.Collections.Generic.List<Point3D> points)
        {
            // 创建一个新的几何对象，用于存储MultiPoint
            OSGeo.OGR.Geometry multiPoint = new OSGeo.OGR.Geometry(OSGeo.OGR.wkbGeometryType.wkbMultiPoint);

            // 循环遍历每个点并将其转换为OGR的单点（wkbPoint）并添加到MultiPoint中
            foreach (var point in points)
            {
                OSGeo.OGR.Geometry geometry = new OSGeo.OGR.Geometry(OSGeo.OGR.wkbGeometryType.wkbPoint);
                geometry.AddPoint_2D(point.X, point.Y);
                multiPoint.AddGeometry(geometry);
            }

            return multiPoint.ConvexHull();
        }

        /// <summary>
        /// Interpolates scattered x,y,z points to a Float32 GeoTIFF with GDAL's
        /// inverse-distance-squared grid algorithm. The points are first written into a Shapefile
        /// layer named Grid in the temp folder. That OGR data source is then handed to GDALGrid as
        /// a GDAL dataset, and the grid spans exactly the points' bounding box.
        /// </summary>
        private static void GridPoints(System.Collections.Generic.List<Point3D> points, string outputName, double cellSize)
        {
            // 使用 LINQ 查詢找出區域的最小和最大x,y  
            double minX = points.Min(pt => pt.X);
            double minY = points.Min(pt => pt.Y);
            double maxX = points.Max(pt => pt.X);
            double maxY = points.Max(pt => pt.Y);
            int columns = (int)Math.Ceiling((maxX - minX) / cellSize);
            // Example: x from 0 to 95 with cellSize 10 gives columns = ceil(9.5) = 10. Because
            // -txe stretches the grid over exactly 0 to 95, each real cell is 9.5 wide, not 10.
            // Points that all share one X (or one Y) give 0 columns (or rows).
            int rows = (int)Math.Ceiling((maxY - minY) / cellSize);

            string tempFolder = System.IO.Path.GetTempPath();
            // Path.Combine places outputName inside the temp folder, but an absolute outputName is
            // returned unchanged.
            string gridFile = System.IO.Path.Combine(tempFolder, outputName);

            // 使用 GDAL 網格化函數進行內插
            string[] options = new string[]
            {
                @"-of","GTiff",
                @"-ot","Float32",
                @"-outsize",$"{columns}",$"{rows}",
                @"-txe",$"{minX}", $"{maxX}",
                @"-tye",$"{minY}",$"{maxY}",
                @"-l","Grid",
                @"-a","invdist:power=2.0:smoothing=0.0"
            };

            // -outsize fixes the pixel counts, -txe and -tye the georeferenced extent, and -l
            // picks the Grid layer written below. With no -zfield option, gdal_grid takes each
            // point's value from its geometry Z.
            var gridOptions = new OSGeo.GDAL.GDALGridOptions(options);//GDAL_網格化的選項

            var shapeDriver = OSGeo.OGR.Ogr.GetDriverByName("ESRI Shapefile");

            // The data source is the temp directory itself, so each layer it holds is one
            // Shapefile in that folder.
            var dataSource = shapeDriver.CreateDataSource(System.IO.Path.GetTempPath(), null);

            // 檢查並清理現有的 Grid 圖層（如果存在），並刪除它以重新建立
            var existingLayer = dataSource.GetLayerByName("Grid");
            if (existingLayer != null)
            {
                int layerCount = dataSource.GetLayerCount();
                // Deleting index 0 once per counted layer empties the data source, because each
                // delete shifts the remaining layers down. This removes every layer it opened in
                // the temp folder, not only Grid.
                for (int index = 0; index < layerCount; index++)
                {
                    dataSource.DeleteLayer(0);
                }
            }

            var layer = dataSource.CreateLayer("Grid", null, OSGeo.OGR.wkbGeometryType.wkbPoint25D, null);
            var newField = new OSGeo.OGR.FieldDefn("Z", OSGeo.OGR.FieldType.OFTReal);
            // The Z attribute field is declared, but the features below carry their values only in
            // the geometry's Z coordinate.
            layer.CreateField(newField, 1);

            for (int index = 0; index < points.Count; index++)
            {
                // Each feature gets its own empty FeatureDefn, so only its 3D point geometry is
                // stored. The using block releases the wrapper once CreateFeature has added the
                // feature to the layer.
                using (OSGeo.OGR.Feature feature = new OSGeo.OGR.Feature(new OSGeo.OGR.FeatureDefn($"myFeatureDefname{index}")))
                {
                    OSGeo.OGR.Geometry point = new OSGeo.OGR.Geometry(OSGeo.OGR.wkbGeometryType.wkbPoint);
                    point.SetPoint(0, points[index].X, points[index].Y, points[index].Z);

                    feature.SetGeometry(point);
                    layer.CreateFeature(feature);
                }
            }

            // The data source's native handle is wrapped as a GDAL Dataset because GDALGrid takes
            // one, and GDAL vector and raster datasets share a handle type. Passing true gives the
            // wrapper ownership, so disposing pointDataset closes the data source.
            var pointDataset = new OSGeo.GDAL.Dataset(OSGeo.OGR.DataSource.getCPtr(dataSource).Handle, true, null);
            var grid = OSGeo.GDAL.Gdal.wrapper_GDALGrid(gridFile, pointDataset, gridOptions, null, string.Empty);

            layer.Dispose();
            pointDataset.Dispose();
            grid.Dispose();
        }

        /// <summary>
        /// Grids the points onto a fixed 512x512 Float32 raster, Grid.tif in the temp folder, in
        /// the same way GridPoints does. It derives evenly spaced contour levels from the grid's
        /// value range and traces contours into con.shp. It then copies each contour's part inside
        /// clipGeometry into test.shp. The method disposes clipGeometry, so the caller must not use
        /// it afterwards.
        /// </summary>
        private static void GridPointsToContours(System.Collections.Generic.List<Point3D> points, string outputPath, OSGeo.OGR.Geometry clipGeometry)
        {
            // 使用 LINQ 查詢找出區域的最小和最大x,y  
            double minX = points.Min(pt => pt.X);
            double minY = points.Min(pt => pt.Y);
            double maxX = points.Max(pt => pt.X);
            double maxY = points.Max(pt => pt.Y);
            // The size is fixed whatever the extent, so cells are (maxX-minX)/512 wide and
            // (maxY-minY)/512 high and need not be square.
            int columns = 512;
            int rows = 512;
            string tempFolder = System.IO.Path.GetTempPath();
            string gridFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Grid.tif");

            // 使用 GDAL 網格化函數進行內插
            string[] options = new string[]
            {
                @"-of","GTiff",
                @"-ot","Float32",
                @"-outsize",$"{columns}",$"{rows}",
                @"-txe",$"{minX}", $"{maxX}",
                @"-tye",$"{minY}",$"{maxY}",
                @"-l","Grid",
                @"-a","invdist:power=2.0:smoothing=0.0"
            };

            var gridOptions = new OSGeo.GDAL.GDALGridOptions(options);//GDAL_網格化的選項

            var shapeDriver = OSGeo.OGR.Ogr.GetDriverByName("ESRI Shapefile");

            var dataSource = shapeDriver.CreateDataSource(System.IO.Path.GetTempPath(), null);

            // 檢查並清理現有的 Grid 圖層（如果存在），並刪除它以重新建立
            var existingLayer = dataSource.GetLayerByName("Grid");
            if (existingLayer != null)
            {
                int layerCount = dataSource.GetLayerCount();
                for (int index = 0; index < layerCount; index++)
                {
                    dataSource.DeleteLayer(0);
                }
            }

            var layer = dataSource.CreateLayer("Grid", null, OSGeo.OGR.wkbGeometryType.wkbPoint25D, null);
            var newField = new OSGeo.OGR.FieldDefn("Z", OSGeo.OGR.FieldType.OFTReal);
            layer.CreateField(newField, 1);

            for (int index = 0; index < points.Count; index++)
            {
                using (OSGeo.OGR.Feature feature = new OSGeo.OGR.Feature(new OSGeo.OGR.FeatureDefn($"myFeatureDefname{index}")))
                {
                    OSGeo.OGR.Geometry point = new OSGeo.OGR.Geometry(OSGeo.OGR.wkbGeometryType.wkbPoint);
                    point.SetPoint(0, points[index].X, points[index].Y, points[index].Z);

                    feature.SetGeometry(point);
                    layer.CreateFeature(feature);
                }
            }

            var pointDataset = new OSGeo.GDAL.Dataset(OSGeo.OGR.DataSource.getCPtr(dataSource).Handle, true, null);
            layer.Dispose();
            var grid = OSGeo.GDAL.Gdal.wrapper_GDALGrid(gridFile, pointDataset, gridOptions, null, string.Empty);
            OSGeo.GDAL.Band band = grid.GetRasterBand(1);
            double[] minMax = new double[3];
            // The band's minimum and maximum are computed exactly (approximation flag 0) and land
            // in minMax[0] and minMax[1].
            band.ComputeRasterMinMax(minMax, 0);
            double minValue = minMax[0];
            double maxValue = minMax[1];
            int levelCount = 10;
            double range = maxValue - minValue;

            // Example: grid values from 3.2 to 57.8 give an interval of 5.46.
            // GenerateContourLevels then yields 5.46, 10.92, up to 54.6, ten levels in all. A flat
            // grid gives interval 0 and no levels.
            double interval = range / levelCount;
            string contourPath = System.IO.Path.Combine(tempFolder, "con.shp");
            string clippedPath = System.IO.Path.Combine(tempFolder, "test.shp");
            OSGeo.OGR.DataSource contourSource = shapeDriver.CreateDataSource(contourPath, null);
            // ContourGenerate is told below to write the contour id into field 0 ("Z") and the
            // level into field 1 ("Elev"), so the field order here must match those indexes.
            OSGeo.OGR.Layer contourLayer = contourSource.CreateLayer("Deleteme", null, OSGeo.OGR.wkbGeometryType.wkbLineString, null);
            OSGeo.OGR.FieldDefn idField = new OSGeo.OGR.FieldDefn("Z", OSGeo.OGR.FieldType.OFTReal);
            contourLayer.CreateField(idField, 0);
            OSGeo.OGR.FieldDefn elevField = new OSGeo.OGR.FieldDefn("Elev", OSGeo.OGR.FieldType.OFTReal);
            contourLayer.CreateField(elevField, 0);

            double[] levels = GenerateContourLevels(minValue, maxValue, interval, 0).ToArray(); // 將 List 轉換為 double[] 

            // When fixed levels are supplied, the interval and base arguments (0, 0) are ignored.
            // useNoData 0 means every cell takes part in tracing.
            OSGeo.GDAL.Gdal.ContourGenerate(band, 0, 0, levels.Length, levels, 0, 0, contourLayer, 0, 1, null, null);

            OSGeo.OGR.DataSource clippedSource = shapeDriver.CreateDataSource(clippedPath, null);

            // The clipped layer reuses the same field definitions, so its field 0 is Z and field 1
            // is Elev. Only Elev is copied into it, and Z stays unset.
            OSGeo.OGR.Layer clippedLayer = clippedSource.CreateLayer("PointLayer", contourLayer.GetSpatialRef(), OSGeo.OGR.wkbGeometryType.wkbLineString, null);
            clippedLayer.CreateField(idField, 0);
            clippedLayer.CreateField(elevField, 0);

            try
            {
                OSGeo.OGR.Feature contourFeature;
                while ((contourFeature = contourLayer.GetNextFeature()) != null)
                {
                    OSGeo.OGR.Geometry contourGeometry = contourFeature.GetGeometryRef();

                    // An intersection can split one contour into several pieces. The result is
                    // stored as one feature, possibly multi-line, in a layer declared for line
                    // strings.
                    OSGeo.OGR.Geometry intersection = contourGeometry.Intersection(clipGeometry);

                    if (intersection.IsEmpty() == false)
                    {
                        OSGeo.OGR.Feature clippedFeature = new OSGeo.OGR.Feature(clippedLayer.GetLayerDefn());
                        clippedFeature.SetGeometry(intersection);
                        // Field 1 of the source feature is the contour level that ContourGenerate
                        // wrote.
                        clippedFeature.SetField("Elev", contourFeature.GetFieldAsDouble(1));
                        clippedLayer.CreateFeature(clippedFeature);
                        clippedFeature.Dispose();
                    }
                    contourFeature.Dispose();
                }
            }
            catch (System.Exception)
            {
            }

            // Any exception inside the clipping loop is caught and dropped, leaving the remaining
            // contours uncopied. This cleanup then runs either way, and disposing the data sources
            // flushes both Shapefiles to disk.
            clippedLayer.Dispose();//清理記憶體
            clippedSource.Dispose();//清理記憶體
            contourSource.Dispose();//清理記憶體
            clipGeometry.Dispose();//清理記憶體

            layer.Dispose(); //清理記憶體
            pointDataset.Dispose();//清理記憶體
            grid.Dispose();//清理記憶體
        }

        /// <summary>
        /// Returns levels spaced by interval, from just above ceil(minValue) up to floor(maxValue),
        /// aligned to multiples of interval when offset is 0. Example: min 3.2, max 57.8, interval
        /// 10 give start 4, shift 6 and levels 10 to 50. When start is already a multiple, shift is
        /// a whole interval, so min 10 gives 20 first. C#'s % keeps start's sign, so start -5 gives
        /// shift 15 and a first level of 10. An interval of 0 turns the arithmetic into NaN and
        /// returns an empty list.
        /// </summary>
        public static System.Collections.Generic.List<double> GenerateContourLevels(double minValue, double maxValue, double interval, double offset = 0)
        {
            System.Collections.Generic.List<double> levels = new System.Collections.Generic.List<double>();

            double start = System.Math.Ceiling(minValue);
            double shift = interval - start % interval;

            double end = System.Math.Floor(maxValue);
            double level = start + offset + shift;

            while (level <= end)
            {
                levels.Add(level);
                level += interval;
            }
            return levels;
        }

        /// <summary>
        /// Opens a raster and returns indented JSON describing band 1: path, corners rounded to 4
        /// decimals, pixel counts, cell sizes, file size in bytes, and exact minimum and maximum
        /// rounded to 3 decimals. A raster with no bands returns "empty". One whose first band is
        /// GDT_Byte returns "1 Bit" without computing anything else. A file GDAL cannot open
        /// throws.
        /// </summary>
        public static string GetRasterMetadataJson(string path)
        {
            string result = "";

            // Open the TIFF file
            var dataset = OSGeo.GDAL.Gdal.Open(path, OSGeo.GDAL.Access.GA_ReadOnly);
            if (dataset == null)
            {
                throw new System.Exception("Unable to open the TIFF file.");
            }
            // Get the first band (chanel)
            var band = dataset.GetRasterBand(1);
            int bandCount = dataset.RasterCount;
            if (bandCount == 0)
            {
                result = "empty";
                return result;
            }

            // Check the bit count
            var dataType = band.DataType;
            if (dataType == OSGeo.GDAL.DataType.GDT_Byte)
            {
                result = "1 Bit";
                return result;
            }

            if (band == null)
            {
                throw new System.Exception("Unable to get the raster band.");
            }

            int width = dataset.RasterXSize;
            int height = dataset.RasterYSize;
            double[] geoTransform = new double[6];
            dataset.GetGeoTransform(geoTransform);
            double cellSizeX = geoTransform[1];
            double cellSizeY = System.Math.Abs(geoTransform[5]);
            double left = geoTransform[0];
            double top = geoTransform[3];
            // The far corner applies the full geotransform, rotation terms included, to pixel
            // (width, height). For a north-up raster with origin (100, 300), 2-unit pixels and a
            // 50x40 size, right is 200 and bottom is 220.
            double right = geoTransform[0] + (width * geoTransform[1]) + (height * geoTransform[2]);
            double bottom = geoTransform[3] + (width * geoTransform[4]) + (height * geoTransform[5]);
            double[] minMax = new double[2];
            band.ComputeRasterMinMax(minMax, 0);
            double minValue = minMax[0];
            double maxValue = minMax[1];

            // Get the file size
            var fileInfo = new System.IO.FileInfo(path);
            long fileSize = fileInfo.Length;

            // Create the JSON string
            var values = new System.Collections.Generic.Dictionary<string, object>
            {
                { "FileName", path },
                { "Left Bottom", System.Math.Round(left, 4) + "   " + System.Math.Round(bottom, 4) },
                { "Right Top", System.Math.Round(right, 4) + "   " + System.Math.Round(top, 4) },
                { "Resolution_X", width },
                { "Resolution_Y", height },
                { "Cell Size_X", cellSizeX },
                { "Cell Size_Y", cellSizeY },
                { "File Size", fileSize + "Byte" },
                { "MinValue", System.Math.Round(minValue, 3) },
                { "MaxValue", System.Math.Round(maxValue, 3) }
            };

            result = Newtonsoft.Json.JsonConvert.SerializeObject(values, Newtonsoft.Json.Formatting.Indented);
            dataset.Dispose();
            return result;
        }

        /// <summary>
        /// Resamples a raster to the given pixel size with gdalwarp and writes it to the temp
        /// folder with "_Gui2" added, so dem.tif becomes dem_Gui2.tif. It runs on the
        /// BackgroundWorker: the progress callback forwards percentages and stops the warp once
        /// cancellation is pending. It returns the output path, or null after a failure,
        /// cancellation or exception, each printed first.
        /// </summary>
        public static string ReprojectRaster(string inputPath, double pixelWidth, double pixelHeight, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // 這個路徑為輸出檔案路徑
                string tempFolder = System.IO.Path.GetTempPath();

                // 生成輸出檔名(文件路徑+檔名）
                string outputPath = System.IO.Path.Combine(tempFolder, System.IO.Path.GetFileNameWithoutExtension(inputPath) + "_Gui2.tif");

                var source = OSGeo.GDAL.Gdal.Open(inputPath, OSGeo.GDAL.Access.GA_ReadOnly);
                if (source == null)
                {
                    System.Console.WriteLine("無法讀取原始影像。");
                    return null;
                }

                // -tr sets the output pixel size in georeferenced units, and -dstnodata 255 marks
                // output cells with no source coverage as 255. The interpolated numbers use the
                // worker thread's culture, which Main defaults to en-US.
                var options = new OSGeo.GDAL.GDALWarpAppOptions(new[]
                {
                    @"-of","GTiff",
                    @"-tr",$"{pixelWidth}",$"{pixelHeight}",
                    @"-dstnodata", "255"
                });

                OSGeo.GDAL.Gdal.GDALProgressFuncDelegate callback = (complete, message, data) =>
                {
                    var percent = (int)(complete * 100);
                    worker.ReportProgress(percent);
                    System.Console.WriteLine(percent);
                    return worker.CancellationPending ? 0 : 1;
                };

                var output = OSGeo.GDAL.Gdal.Warp(outputPath, new[] { source }, options, callback, null);

                if (output == null)
                {
                    System.Console.WriteLine("Wrap Error");
                    return null;
                }

                // The callback may already have stopped the warp. Checking the flag again sets
                // e.Cancel, which makes RunWorkerCompleted report Canceled instead of reading a
                // result.
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    output.Dispose();
                    return null;
                }

                source.Dispose();
                output.Dispose();
                System.Console.WriteLine("塌陷圖處理完成=" + outputPath);
                return outputPath;
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Reproject Error: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Writes one point per cell of band 1 into my_points.shp in the temp folder, using the
        /// cell value as both the point's Z and its Z attribute. NoData cells are skipped. With a
        /// clip polygon in ParsePolygon's text form, only points inside it are kept. Each point
        /// sits at its cell's upper-left corner, not its centre. It returns "done" on completion,
        /// null if the raster cannot be opened, and the current result when an exception is caught.
        /// </summary>
        public static string RasterToPoints(string rasterPath, string clipText, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e)
        {
            string result = null;
            string pointsPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "my_points.shp");
            // 打开输入栅格文件
            var dataset = OSGeo.GDAL.Gdal.Open(rasterPath, OSGeo.GDAL.Access.GA_ReadOnly);
            if (dataset == null)
            {
                System.Console.WriteLine("无法读取输入栅格文件");
                return null;
            }

            try
            {
                var band = dataset.GetRasterBand(1);
                double[] geoTransform = new double[6];

                dataset.GetGeoTransform(geoTransform);

                int width = dataset.RasterXSize;
                int height = dataset.RasterYSize;
                // Progress divides the points written by this cell count, so skipped NoData or
                // clipped cells keep the final percentage below 100. Example: 200x100 cells give
                // 20000, and 5000 points written report 25.
                int total = width * height;

                int written = 0;

                // 创建裁切多边形
                OSGeo.OGR.Geometry clipPolygon = null;
                if (clipText != "") clipPolygon = ParsePolygon(clipText);

                var shapeDriver = OSGeo.OGR.Ogr.GetDriverByName("ESRI Shapefile");
                var dataSource = shapeDriver.CreateDataSource(pointsPath, null);
                var layer = dataSource.CreateLayer("PointLayer", null, OSGeo.OGR.wkbGeometryType.wkbPoint, null);

                // 创建字段Z
                var newField = new OSGeo.OGR.FieldDefn("Z", OSGeo.OGR.FieldType.OFTReal);
                layer.CreateField(newField, 1);
                double noData;
                int hasNoData = 0;
                // hasNoData is nonzero only when the band defines a NoData value. Otherwise every
                // value, including 0, is kept.
                band.GetNoDataValue(out noData, out hasNoData);

                // 处理栅格数据，创建点
                for (int row = 0; row < height; row++)
                {
                    // Cancellation is checked once per row. After the break, the code below still
                    // closes the files and sets result to "done", but e.Cancel makes the
                    // completion handler report Canceled. Rows already written stay in the
                    // Shapefile.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        result = "trret";
                        break;
                    }

                    for (int col = 0; col < width; col++)
                    {
                        double[] value = new double[1];
                        // Reads the single cell at (col, row) into a one-element double buffer,
                        // with GDAL converting the band's data type to double.
                        band.ReadRaster(col, row, 1, 1, value, 1, 1, 0, 0);
                        // 获取栅格值
                        if (hasNoData != 0 && value[0] == noData)
                        {
                            continue; // 跳过 NoData 值
                        }
                        // Example: with origin (100, 300) and 2-unit north-up pixels, cell column
                        // 3, row 5 gives x = 106 and y = 290.
                        double x = geoTransform[0] + col * geoTransform[1] + row * geoTransform[2];
                        double y = geoTransform[3] + col * geoTransform[4] + row * geoTransform[5];

                        OSGeo.OGR.Geometry point = new OSGeo.OGR.Geometry(OSGeo.OGR.wkbGeometryType.wkbPoint);
                        point.AddPoint(x, y, value[0]);

                        // Contains follows OGR's spatial predicate, under which a point lying
                        // exactly on the polygon boundary is not contained and is dropped.
                        if (clipPolygon != null && !clipPolygon.Contains(point))
                        {
                            continue;
                        }
                        OSGeo.OGR.Feature feature = new OSGeo.OGR.Feature(layer.GetLayerDefn());
                        feature.SetGeometry(point);
                        feature.SetField("Z", value[0]);
                        layer.CreateFeature(feature);
                        feature.Dispose();
                        written += 1;
                        double ratio = (double)written / total;
                        int percent = (int)(ratio * 100);
                        Console.WriteLine(percent);
                        worker.ReportProgress(percent);
                    }
                }
                dataSource.Dispose();
                dataset.Dispose();
                result = "done";
                return result;
            }
            catch (System.Exception ex)
            {
                dataset.Dispose();
                Console.WriteLine(ex.Message);
                return result;
            }
        }

        /// <summary>
        /// Traces contour lines of band 1 at the fixed levels in levelsText into my_points.shp in
        /// the temp folder, the same path RasterToPoints writes. It then copies each contour's part
        /// inside the clip polygon into my_con.shp and reports progress per contour. The clip text
        /// uses ParsePolygon's "x_y;x_y;..." form. It returns "" once the raster has opened and
        /// null otherwise. Exceptions are printed, and the process then waits for a key.
        /// </summary>
        public static string ExtractContours(string rasterPath, string levelsText, string clipText, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e)
        {
            string result = "";
            string contourPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "my_points.shp");
            string clippedPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "my_con.shp");

            var dataset = OSGeo.GDAL.Gdal.Open(rasterPath, OSGeo.GDAL.Access.GA_ReadOnly);
            if (dataset == null)
            {
                System.Console.WriteLine("无法读取输入栅格文件");
                return null;
            }

            // 創建多邊形
            OSGeo.OGR.Geometry clipPolygon = null;
            if (clipText != "") clipPolygon = ParsePolygon(clipText);

            try
            {
                var band = dataset.GetRasterBand(1);

                var shapeDriver = OSGeo.OGR.Ogr.GetDriverByName("ESRI Shapefile");
                var contourSource = shapeDriver.CreateDataSource(contourPath, null);
                var contourLayer = contourSource.CreateLayer("Deleteme", null, OSGeo.OGR.wkbGeometryType.wkbLineString, null);
                // 創建字段Z
                var idField = new OSGeo.OGR.FieldDefn("Z", OSGeo.OGR.FieldType.OFTReal);
                contourLayer.CreateField(idField, 0);
                var elevField = new OSGeo.OGR.FieldDefn("Elev", OSGeo.OGR.FieldType.OFTReal);
                contourLayer.CreateField(elevField, 0);

                String[] levelParts = levelsText.Split(';');
                double[] levels = new double[levelParts.Length];

                for (int index = 0; index < levelParts.Length; index++)
                {
                    // Double.Parse uses the worker thread's culture. An empty entry, such as one
                    // left by a trailing ';', throws and is caught below.
                    levels[index] = Double.Parse(levelParts[index]);
                }

                OSGeo.GDAL.Gdal.ContourGenerate(band, 0, 0, levels.Length, levels, 0,
                                                0, contourLayer, 0, 1, null, null);

                var clippedSource = shapeDriver.CreateDataSource(clippedPath, null);

                var clippedLayer = clippedSource.CreateLayer("PointLayer", contourLayer.GetSpatialRef(), OSGeo.OGR.wkbGeometryType.wkbLineString, null);

                clippedLayer.CreateField(idField, 0);
                clippedLayer.CreateField(elevField, 0);

                // Passing 0 lets the driver skip a costly count, so the returned count may be -1
                // when it cannot be known cheaply.
                long featureCount = contourLayer.GetFeatureCount(0);
                long current = 1;

                OSGeo.OGR.Feature contourFeature;
                while ((contourFeature = contourLayer.GetNextFeature()) != null)
                {
                    // Without a clip polygon, every contour is skipped at this point. my_con.shp
                    // then stays empty and no progress is reported, while the unclipped contours
                    // remain in my_points.shp.
                    if (clipPolygon == null) continue;
                    OSGeo.OGR.Geometry contourGeometry = contourFeature.GetGeometryRef();

                    OSGeo.OGR.Geometry intersection = contourGeometry.Intersection(clipPolygon);

                    if (intersection.IsEmpty() == false)
                    {
                        OSGeo.OGR.Feature clippedFeature = new OSGeo.OGR.Feature(clippedLayer.GetLayerDefn());
                        clippedFeature.SetGeometry(intersection);
                        clippedFeature.SetField("Elev", contourFeature.GetFieldAsDouble(1));
                        clippedLayer.CreateFeature(clippedFeature);
                        clippedFeature.Dispose();
                    }
                    // The division is done in long arithmetic before the cast. With 8 features,
                    // the first reports 100/8 = 12 and the last 800/8 = 100.
                    int percent = (int)(current * 100 / featureCount);
                    worker.ReportProgress(percent);
                    System.Console.WriteLine(percent);
                    contourFeature.Dispose();
                    current += 1;
                }

                clippedLayer.Dispose();
                clippedSource.Dispose();
                contourSource.Dispose();
                dataset.Dispose();
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.ToString());
                System.Console.ReadKey();
            }

            return result;
        }

        private static OSGeo.OGR.Geometry ParsePolygon(string text)
        {
            OSGeo.OGR.Geometry polygon = new OSGeo.OGR.Geometry(OSGeo.OGR.wkbGeometryType.wkbPolygon);

            OSGeo.OGR.Geometry ring = new OSGeo.OGR.Geometry(OSGeo.OGR.wkbGeometryType.wkbLinearRing);

            string[] vertices = text.Split(';');

            //Collect all vertex information
            foreach (string vertex in vertices)
            {
                string[] parts = vertex.Split('_');
                double x = System.Convert.ToDouble(parts[0]);
                double y = System.Convert.ToDouble(parts[1]);
                ring.AddPoint_2D(x, y);
            }

            //Close the ring with the first vertex
            if (vertices.Length > 0)
            {
                string[] first = vertices[0].Split('_');
                double firstX = System.Convert.ToDouble(first[0]);
                double firstY = System.Convert.ToDouble(first[1]);
                ring.AddPoint_2D(firstX, firstY);
            }

            //Add ring to polygon
            polygon.AddGeometry(ring);
            return polygon;
        }

        /// <summary>
        /// A mutable x, y, z triple read from point files. Z carries the value that the gridding
        /// methods interpolate.
        /// </summary>
        public sealed class Point3D
        {
            public Point3D(double x, double y, double z)
            {
                X = x;
                Y = y;
                Z = z;
            }

            public double X { get; set; }

            public double Y { get; set; }

            public double Z { get; set; }
        }

        /// <summary>
        /// A mutable x, y pair with the same layout as Point3D minus Z.
        /// </summary>
        public sealed class Point2D
        {
            public Point2D(double x, double y)
            {
                X = x;
                Y = y;
            }

            public double X { get; set; }

            public double Y { get; set; }
        }
    }
}
