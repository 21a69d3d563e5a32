/*
 * Warps a raster through GDAL into a temporary GeoTIFF, puts that file in place of the original
 * and writes a .tfw world file beside it from the dataset's geotransform. SaveWithGeoTransform
 * drives this path: open read-only, warp, copy, delete and move, reopen for update, then
 * WriteGeoTransformFile. Each failed open or warp is logged to the console and ends the method
 * early. The other helpers parse whitespace-separated transform values, write six values per line,
 * report GDAL progress, build a small Float32 raster with band metadata, and launch gdal_translate
 * through cmd.exe.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using OSGeo.GDAL;
namespace Singletons
{
	internal partial class ContourImporter
	{
		// Warping the image and saving it with a world file .....................................................
		public static void SaveWithGeoTransform(
			string imagePath,
			double value1, double value2, double value3, double value4)
		{
			Dataset source = Gdal.Open(imagePath, Access.GA_ReadOnly);
			if (source == null)
			{
				Console.WriteLine("Не удалось открыть исходное изображение для заливки!");
				return;
			}
			Console.WriteLine("Вертикальная ось (Y) направлена вниз, начало \u0435стественным координатам Autodesk по вертикальной оси в противоположном направлении",
				"видимо,по этому возникает различие координат создаВаемого полигона.Ты это исправил?");
			// The four numbers follow "-burn" in the option list handed to the warp, each
			// converted with ToString().
			string[] options = new string[]
			{
				"-of", "GTiff",
				"-burn", value1.ToString(),
				value2.ToString(), value3.ToString(),
				value4.ToString(),
				"-a_nodata"
			};
			// The random name is only a path in the temp folder; the warp creates the file there.
			string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Dataset warped = Gdal.Warp(tempPath, new Dataset[] { source }, new GDALWarpAppOptions(options), null, null);
			if (warped == null)
			{
				Console.WriteLine("Не удалось создать выходное изображение с заливкой!");
				return;
			}
			// The source dataset stays open until the warp has read it, and is closed before its
			// file is deleted below.
			source.Dispose();
			string outputPath = imagePath;
			// CreateCopy writes the warped data to the image path as GeoTIFF; the next steps then
			// delete that path and move the temporary warp output onto it.
			CopyDatasetToFormat(warped, outputPath);
			// Closes the temporary dataset so its file can be moved.
			warped.Dispose();
			File.Delete(imagePath);
			File.Move(tempPath, imagePath);
			// The replaced file is reopened in update mode so its geotransform can be read and any
			// cached changes flushed.
			Dataset result = Gdal.Open(imagePath, Access.GA_Update);
			if (result == null)
			{
				Console.WriteLine("Не удалось открыть выходное изображение для обработки!");
				return;
			}
			WriteGeoTransformFile(result, imagePath);
			result.FlushCache();
			result.Dispose();
		}
		// Copying the dataset to a GeoTIFF file ..........................................................
		private static void CopyDatasetToFormat(Dataset source, string filePath)
		{
			Driver driver = Gdal.GetDriverByName("GTiff");
			if (driver == null)
			{
				Console.WriteLine("Драйвер GDAL G.Tiff недоступен!");
				return;
			}
			// Strict flag 0 lets GDAL copy even when the driver cannot keep every property of the
			// source.
			Dataset copy = driver.CreateCopy(filePath, source, 0, null, null, null);
			copy.Dispose();
		}
		// Copying bands, geotransform and projection ..........................................................
		private static void CopyRasterData(Dataset source, Dataset target)
		{
			// GDAL bands are numbered from 1. Each band is read whole as floats, so a 3x1 band
			// needs a 3-element buffer, and the target must have at least as many bands of the
			// same size.
			for (int bandIndex = 1; bandIndex <= source.RasterCount; bandIndex++)
			{
				Band sourceBand = source.GetRasterBand(bandIndex);
				Band targetBand = target.GetRasterBand(bandIndex);
				int width = sourceBand.XSize;
				int height = sourceBand.YSize;
				float[] value = new float[width * height];
				CPLErr readResult = sourceBand.ReadRaster(0, 0, width, height, value, width, height, 0, 0);
				targetBand.WriteRaster(0, 0, width, height, value, width, height, 0, 0);
			}
			double[] geoTransform = new double[6];
			source.GetGeoTransform(geoTransform);
			CPLErr setResult = target.SetGeoTransform(geoTransform);
			target.SetProjection(source.GetProjection());
		}

		// Writing the world file (.tfw) ........................................................................
		private static void WriteGeoTransformFile(Dataset dataset, string filePath)
		{
			double[] geoTransform = new double[6];
			dataset.GetGeoTransform(geoTransform);
			string filePath1 = Path.ChangeExtension(filePath, ".tfw"); // создаём путь к world file
			StreamWriter writer = new StreamWriter(filePath1);
			try
			{
				writer.WriteLine(geoTransform[1]); // A (ширина пиксела по Х
				writer.WriteLine(geoTransform[4]); // D (вращение по Y) 
				writer.WriteLine(geoTransform[2]); // В (вращение по Х)
				writer.WriteLine(geoTransform[5]); // Е (высота пиксела по Y) отрицательная = сверху вниз
				// World files give the centre of the upper-left pixel, while GDAL's origin is its
				// corner, so half a pixel step is added: origin X 1000 with pixel width 2 and no
				// rotation gives C = 1001.
				writer.WriteLine(geoTransform[0] + geoTransform[1] / 2 + geoTransform[2] / 2); // C (X начального пиксела)
				writer.WriteLine(geoTransform[3] + geoTransform[4] / 2 + geoTransform[5] / 2); // F (Y начального пиксела)
			}
			finally
			{
				if (writer != null) writer.Dispose();
			}
		}
		// Processing console messages ............................................................
		public static int LogResolution(double complete,
			nint message, nint data)
		{
			string prefix = "GDAL: ";
			// Completion arrives as a fraction, so 0.25 prints as 25%.
			double percent = complete * 100.0;
			Console.Write(string.Concat(prefix, percent.ToString(), "%\r\n"));
			if (message != IntPtr.Zero) Console.Write(string.Concat("Сообщение: ", Marshal.PtrToStringAnsi(message)));
			if (data != IntPtr.Zero) Console.Write(string.Concat("Сообщение об ошибке: ", Marshal.PtrToStringAnsi(data)));
			Console.WriteLine("");
			// A non-zero return tells GDAL to continue the operation.
			return 1;
		}
		// Writing transform values to a file ................................................
		public static void WriteGeoTransform(string filePath, double[] values)
		{
			StreamWriter writer = new StreamWriter(filePath);
			try
			{
				// Only the first six elements are written, one per line; a shorter array throws
				// IndexOutOfRangeException.
				writer.WriteLine(values[0]);
				writer.WriteLine(values[1]);
				writer.WriteLine(values[2]);
				writer.WriteLine(values[3]);
				writer.WriteLine(values[4]);
				writer.WriteLine(values[5]);
			}
			finally
			{
				if (writer != null)
				{
					writer.Dispose();
				}
			}
		}
		// Parsing seven values from a string ....................................................................
		public static double[] ParseGeoTransform(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				Console.WriteLine("Строка GDALInfo пуста");
				return null;
			}
			// Split() with no arguments splits on every whitespace character, so doubled spaces
			// yield empty parts that change the count or fail parsing.
			string[] parts = text.Split();
			if (parts.Length != 7)
			{
				Console.WriteLine("Вывод gdalinfo.exe содержит не 7 значений");
				return null;
			}
			try
			{
				double[] result = new double[7];
				for (int index = 0; index < 7; index++)
				{
					// Invariant culture means a dot is the decimal separator whatever the system
					// locale.
					result[index] = double.Parse(parts[index], CultureInfo.InvariantCulture);
				}
				return result;
			}
			catch (Exception ex)
			{
				Console.WriteLine(string.Concat("Невозможно преобразовать в double ", ex.Message));
				return null;
			}
		}

		// Creating a raster with band metadata ..................................................................
		private static Dataset CreateRasterDataset(List<string> names,
			List<double[]> values, List<int[]> cells, string filePath)
		{
			Driver driver = Gdal.GetDriverByName("GTiff");
			// The dataset starts as 3 columns by 1 row with a single Float32 band; null means the
			// driver could not create the file.
			Dataset dataset = driver.Create(filePath, 3, 1, 1, DataType.GDT_Float32, null);
			if (dataset == null)
			{
				return null;
			}
			// names, values and cells are read by the same index, and each cells entry needs at
			// least two items (column, row).
			for (int index = 0; index < names.Count; index++)
			{
				string name = names[index];
				double[] cellValues = values[index];
				int column = cells[index][0];
				int row = cells[index][1];
				string format = "POLYGON (({0} {1}, {2} {1}, {2} {3}, {1} {3}, {1} {1}))";
				string config = string.Format(format, name, column, row, column, row, column, row, column, row, string.Join<double>(",", cellValues));
				CPLErr addResult = dataset.AddBand(DataType.GDT_Float32, null);
				// Every pass sets the same metadata key on band 1, so after the loop that band
				// holds the text built for the last entry.
				CPLErr metadataResult = dataset.GetRasterBand(1).SetMetadataItem("Привязка_", config, null);
			}
			dataset.FlushCache();
			return dataset;
		}
		// Running the external command via cmd.exe ..............................................
		private static void RunExternalTool(List<string> names, string folder)
		{
			string joinedNames = string.Join("Привязка_", names);
			string gdalTranslate = string.Format("cd /d \"{0}\" && gdal_translate.exe -a_srs {1} \"{2}\" \"{3}\" -stats &", folder, "Привязка_", joinedNames);
			// cmd /C runs the command line and exits; "cd /d" also switches drive before calling
			// gdal_translate.
			ProcessStartInfo startInfo = new ProcessStartInfo("cmd.exe", string.Concat("/C ", gdalTranslate));
			startInfo.CreateNoWindow = true;
			startInfo.UseShellExecute = false;
			startInfo.RedirectStandardOutput = false;
			ProcessStartInfo info = startInfo;
			Process process = new Process();
			process.StartInfo = info;
			Process runningProcess = process;
			runningProcess.Start();
			// Blocks until cmd.exe exits, so the tool's output files exist when the method
			// returns.
			runningProcess.WaitForExit();
		}
	}
}
