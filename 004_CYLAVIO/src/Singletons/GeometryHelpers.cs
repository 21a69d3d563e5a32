using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using FreeImageAPI;
using LanlaZa.ApplicationServices;
using CYLAVIO.Helpers;
using CYLAVIO.Models.Geodetic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Application = LanlaZa.ApplicationServices.Application;

namespace Singletons {
internal class GeometryHelpers {
	public static (double x, double y) ComputeScaledOffsets(Extents3d extents, double width, double height, Point3d point) {
		Point3d point3D = extents.MinPoint;
		Point3d point3D2 = extents.MaxPoint;
		// Relative position in the extents times the pixel size. For example, extents of 0 to 200
		// with a width of 1000 and a point at x=50 give 250. Zero-width extents divide by zero.
		double num = (point.X - point3D.X) / (point3D2.X - point3D.X);
		double num2 = (point.Y - point3D.Y) / (point3D2.Y - point3D.Y);
		return (num * width, num2 * height);
	}

	public static (double x, double y) InterpolateExtentPoint(Extents3d extents, double width, double height, double offsetX, double offsetY) {
		Point3d point3D = extents.MinPoint;
		Point3d point3D2 = extents.MaxPoint;
		// This is the inverse of ComputeScaledOffsets, mapping pixel offsets back into the
		// extents.
		double num = offsetX / width;
		double num2 = offsetY / height;
		double num3 = point3D.X + num * (point3D2.X - point3D.X);
		double num4 = point3D.Y + num2 * (point3D2.Y - point3D.Y);
		return (num3, num4);
	}

    public static void RemoveRasterImagesNamed(string imageName) {
    Database workingDatabase = HostApplicationServices.WorkingDatabase;
    ObjectId objectId = RasterImageDef.GetImageDictionary(workingDatabase);
    if (objectId.IsNull) {
    return;
    }
    using (Transaction transaction = workingDatabase.TransactionManager.StartTransaction()) {
    DBDictionary dBDictionary = (DBDictionary)transaction.GetObject(RasterImageDef.GetImageDictionary(workingDatabase), OpenMode.ForWrite);
    List<ObjectId> removedIds = new List<ObjectId>();
    using (DbDictionaryEnumerator dictionaryEnumerator = dBDictionary.GetEnumerator()) {
    while (dictionaryEnumerator.MoveNext()) {
    DBDictionaryEntry val = dictionaryEnumerator.Current;
    ObjectId internalObjectId = val.Value;
    RasterImageDef val2 = transaction.GetObject(internalObjectId, OpenMode.ForWrite) as RasterImageDef;
    // The match is an exact, case-sensitive comparison against SourceFileName. The cast with as
    // yields null for entries that are not image definitions.
    if (imageName == val2.SourceFileName) {
    val2.Erase();
    // The entry is removed from the dictionary once the enumeration has finished.
    removedIds.Add(internalObjectId);
    }
    }
    }
    foreach (ObjectId removedId in removedIds) {
    dBDictionary.Remove(removedId);
    }
    transaction.Commit();
    }
    }

    /// <summary>
    /// Maps the four corners of the rectangle and returns the smallest x and smallest y, which need
    /// not be a single corner once rotation or shear is present.
    /// </summary>
    public static Point3d TransformedMinCorner(List<double> coefficients, double originX, double originY, double width, double height, double rotation = 0.0) {

    double num = coefficients[0];
    double num2 = coefficients[1];
    double num3 = coefficients[2];
    double num4 = coefficients[3];
    double num5 = coefficients[4];
    double num6 = coefficients[5];
    
    double[,] y = new double[4, 2];
    y[0, 0] = originX;
    y[0, 1] = originY;
    y[1, 0] = width + originX;
    y[1, 1] = originY;
    y[2, 0] = width + originX;
    y[2, 1] = height + originY;
    y[3, 0] = originX;
    y[3, 1] = height + originY;
    double[,] array = y;
    
    double[,] array2 = new double[4, 2];
    double num7;
    double num8;
    for (int i = 0; i < 4; i++)
    {
    num7 = array[i, 0];
    num8 = array[i, 1];
    array2[i, 0] = num * num7 + num2 * num8 + num3;
    array2[i, 1] = num4 * num7 + num5 * num8 + num6;
    }
    double num9 = array2[0, 0];
    double num10 = array2[0, 1];
    
    for (int j = 1; j < 4; j++) {
    if (array2[j, 0] < num9) {
    num9 = array2[j, 0];
    }
    if (array2[j, 1] < num10) {
    num10 = array2[j, 1];
    }
    }
    return new Point3d(num9, num10, 0.0);
    }

    /// <summary>
    /// Returns the smallest x paired with the largest y, which is the upper-left of the mapped
    /// bounds. The max x and min y are tracked but not returned.
    /// </summary>
    public static Point3d TransformedBoundsCorner(List<double> coefficients, double originX, double originY, double width, double height, double rotation = 0.0) {
    
    double num = coefficients[0];
    double num2 = coefficients[1];
    double num3 = coefficients[2];
    double num4 = coefficients[3];
    double num5 = coefficients[4];
    double num6 = coefficients[5];
    
    double[,] y = new double[4, 2];
    y[0, 0] = originX;
    y[0, 1] = originY;
    y[1, 0] = width + originX;
    y[1, 1] = originY;
    y[2, 0] = width + originX;
    y[2, 1] = height + originY;
    y[3, 0] = originX;
    y[3, 1] = height + originY;
    double[,] array = y;
    
    double[,] array2 = new double[4, 2];
    double num7;
    double num8;
    for (int i = 0; i < 4; i++)
    {
    num7 = array[i, 0];
    num8 = array[i, 1];
    array2[i, 0] = num * num7 + num2 * num8 + num3;
    array2[i, 1] = num4 * num7 + num5 * num8 + num6;
    }
    double num9 = array2[0, 0];
    double num10 = array2[0, 1];
    double num11 = array2[0, 0];
    double num12 = array2[0, 1];
    for (int j = 1; j < 4; j++) {
    if (array2[j, 0] < num9) {
    num9 = array2[j, 0];
    }
    if (array2[j, 1] > num10) {
    num10 = array2[j, 1];
    }
    if (array2[j, 0] > num11) {
    num11 = array2[j, 0];
    }
    if (array2[j, 1] < num12) {
    num12 = array2[j, 1];
    }
    }
    
    return new Point3d(num9, num10, 0.0);
    }

    /// <summary>
    /// This is the same minimum corner as TransformedMinCorner, but it takes explicit bounds
    /// instead of an origin plus a size.
    /// </summary>
    public static Point3d TransformedMinPoint(List<double> coefficients, double minX, double minY, double maxX, double maxY) {
    
    double num = coefficients[0];
    double num2 = coefficients[1];
    double num3 = coefficients[2];
    double num4 = coefficients[3];
    double num5 = coefficients[4];
    double num6 = coefficients[5];
    
    double[,] y = new double[4, 2];
    y[0, 0] = minX;
    y[0, 1] = minY;
    y[1, 0] = maxX;
    y[1, 1] = minY;
    y[2, 0] = maxX;
    y[2, 1] = maxY;
    y[3, 0] = minX;
    y[3, 1] = maxY;
    double[,] array = y;
    
    double[,] array2 = new double[4, 2];
    double num7;
    double num8;
    for (int i = 0; i < 4; i++)
    {
    num7 = array[i, 0];
    num8 = array[i, 1];
    array2[i, 0] = num * num7 + num2 * num8 + num3;
    array2[i, 1] = num4 * num7 + num5 * num8 + num6;
    }
    double num9 = array2[0, 0];
    double num10 = array2[0, 1];
    for (int j = 1; j < 4; j++) {
    if (array2[j, 0] < num9) {
    num9 = array2[j, 0];
    }
    if (array2[j, 1] < num10) {
    num10 = array2[j, 1];
    }
    }
    return new Point3d(num9, num10, 0.0);
    }

    /// <summary>
    /// Resamples the source through the affine map x' = m11*x + m12*y + offsetX, y' = m21*x + m22*y
    /// + offsetY. Each output pixel is mapped back through the inverse, so every target pixel gets
    /// exactly one value and no holes appear.
    /// </summary>
    public static FIBITMAP WarpBitmap(FIBITMAP source, double m11, double m12, double offsetX, double m21, double m22, double offsetY) {
    int w = (int)FreeImage.GetWidth(source);
    int h = (int)FreeImage.GetHeight(source);
    
    // Corners in the order (w,0), (w,h), (0,0), (0,h); the order does not matter because only
    // their min and max are kept.
    double[] array = new double[4]
    {
    (double)w,
    (double)w,
    0.0,
    0.0
    };
    double[] array2 = new double[4]
    {
    0.0,
    (double)h,
    0.0,
    (double)h
    };
    
    // The running min and max start at zero rather than at the first corner, so the output box
    // always contains the mapped origin, even when every corner lands on one side of it.
    double num = 0.0;
    double num2 = 0.0;
    double num3 = 0.0;
    double num4 = 0.0;
    for (int i = 0; i < 4; i++)
    {
    double num5 = m11 * array[i] + m12 * array2[i] + offsetX;
    double num6 = m21 * array[i] + m22 * array2[i] + offsetY;
    if (num5 < num) {
    num = num5;
    }
    if (num5 > num3) {
    num3 = num5;
    }
    if (num6 < num2) {
    num2 = num6;
    }
    if (num6 > num4) {
    num4 = num6;
    }
    }
    
    // Output size is the span of the mapped corners rounded up. For example, corners spanning x
    // from -3.2 to 96.5 give a width of 100.
    int num7 = (int)Math.Ceiling(num3 - num);
    int num8 = (int)Math.Ceiling(num4 - num2);
    FIBITMAP val = FreeImage.Allocate(num7, num8, (int)FreeImage.GetBPP(source));
    // The determinant of the 2x2 linear part. If it is zero the map has no inverse, and the
    // divisions below yield infinities or NaN.
    double num9 = m11 * m22 - m12 * m21;
    double num10 = m22 / num9;
    double num11 = (0.0 - m12) / num9;
    double num12 = (0.0 - m21) / num9;
    double num13 = m11 / num9;
    // These are the translation terms of the inverse map, so source = inverse * (target) + (num14,
    // num15).
    double num14 = (m12 * offsetY - m22 * offsetX) / num9;
    double num15 = (m21 * offsetX - m11 * offsetY) / num9;
    for (int j = 0; j < num8; j++) {
    for (int k = 0; k < num7; k++) {
    // The output pixel (k, j) is shifted by the bounding-box minimum before inverting, because the
    // output image's pixel 0 sits at (num, num2) in mapped space.
    double num16 = num10 * (k + num) + num11 * (j + num2) + num14;
    double num17 = num12 * (k + num) + num13 * (j + num2) + num15;
    // Inverse points outside the source are painted black. Coordinates inside are truncated to
    // whole pixels, which is nearest-neighbour sampling with no interpolation.
    if (num16 >= 0.0 && num16 < (double)w && num17 >= 0.0 && num17 < (double)h) {
    FreeImageAPI.RGBQUAD rGBQUAD = default(FreeImageAPI.RGBQUAD);
    FreeImage.GetPixelColor(source, (uint)num16, (uint)num17, out rGBQUAD);
    FreeImage.SetPixelColor(val, (uint)k, (uint)j, ref rGBQUAD);
    } else {
    FreeImageAPI.RGBQUAD rGBQUAD2 = new FreeImageAPI.RGBQUAD
    {
    rgbRed = 0,
    rgbGreen = 0,
    rgbBlue = 0
    };
    FreeImage.SetPixelColor(val, (uint)k, (uint)j, ref rGBQUAD2);
    }
    }
    }
    return val;
    }

    public static (bool stretched, double[] p) RunGeodeticTransform(string sourcePath, string targetPath, double[] coefficients, List<DatumPoint> datumPoints) {
    Document documentManager = Application.DocumentManager.MdiActiveDocument;
    Point3d georegisteredPoint2 = documentManager.GetImageInsertionPoint(sourcePath);
    double rotation = documentManager.GetImageRotation(sourcePath);
    // The control points are turned by the negative of the image's drawing rotation about its
    // insertion point, so the fit sees the raster as if it were unrotated. Only the source
    // coordinates are rotated.
    List<DatumPoint> source = RotateDatumPoints(0.0 - rotation, georegisteredPoint2.X, georegisteredPoint2.Y, datumPoints);
    bool flag = false;
    // The incoming coefficients are replaced by a fresh fit. SolveLeastSquares returns null when
    // fewer than six points are active.
    coefficients = SolveLeastSquares(source.ToList());
    double num = coefficients[0];
    double num2 = coefficients[1];
    double num3 = coefficients[2];
    double num4 = coefficients[3];
    double num5 = coefficients[4];
    double num6 = coefficients[5];
    // The scale along each image axis is the length of the corresponding column of the linear
    // part. For example, a=3 and d=4 give a scale of 5, and dividing gives 0.6 and 0.8. The script
    // receives this scale-free map, while the caller gets the unscaled coefficients.
    double num7 = Math.Sqrt(num * num + num4 * num4);
    double num8 = Math.Sqrt(num2 * num2 + num5 * num5);
    num /= num7;
    num2 /= num8;
    num4 /= num7;
    num5 /= num8;
    double[] array = new double[coefficients.Length];
    array[0] = num;
    array[1] = num2;
    array[2] = num3;
    array[3] = num4;
    array[4] = num5;
    array[5] = num6;
    // Values are joined with ", " and sent to the script as one quoted argument. Formatting
    // uses the invariant culture.
    string arguments = string.Join(", ", array.Select((double v) => v.ToString(CultureInfo.InvariantCulture)));
    // python.exe is expected beside this assembly. The script path is relative, so it resolves
    // against the process working directory.
    string text = Assembly.GetExecutingAssembly().Location;
    string path = Path.GetDirectoryName(text);
    string str = Path.Combine(path, "python.exe");
    ProcessStartInfo processStartInfo = new ProcessStartInfo {
    FileName = str,
    Arguments = string.Concat("stretch_raster.py \"", sourcePath, "\" \"", targetPath, "\" \"", arguments, "\""),
    UseShellExecute = false,
    RedirectStandardOutput = true,
    CreateNoWindow = true
    };
    ProcessStartInfo processStartInfo2 = processStartInfo;
    Process process = new Process {
    StartInfo = processStartInfo2
    };
    process.Start();
    // Output is read line by line until the stream ends. Any line that parses as an integer
    // overwrites the flag, so the last such line decides, and only the value 1 counts as
    // stretched.
    string line;
    while ((line = process.StandardOutput.ReadLine()) != null) {
    int status;
    if (int.TryParse(line, out status)) {
        flag = status == 1;
    }
    }
    process.WaitForExit();
    return (stretched: flag, p: coefficients);
    }

    public static (double unityX, double unityY) SolveAffineOffsets(double m11, double m12, double offsetX, double m21, double m22, double offsetY, double width, double height) {
    
    // Unset entries are zero, so the corners are (0,0), (width,0), (width,height), (0,height).
    double[,] array = new double[4, 2];
    array[1, 0] = width;
    array[2, 0] = width;
    array[2, 1] = height;
    array[3, 1] = height;
    double[,] a = array;
    
    double[,] b = new double[4, 2];
    double num;
    double num2;
    for (int i = 0; i < 4; i++)
    {
    num = a[i, 0];
    num2 = a[i, 1];
    b[i, 0] = m11 * num + m12 * num2 + offsetX;
    b[i, 1] = m21 * num + m22 * num2 + offsetY;
    }

    // Returns the lower-left of the mapped image's bounding box. For example, with a=2, b=0, c=10,
    // d=0, e=-1, f=100, width 50 and height 30, the x values 10 and 110 give 10, and the y values
    // 100 and 70 give 70.
    double minX = Math.Min(Math.Min(b[0, 0], b[1, 0]), Math.Min(b[2, 0], b[3, 0]));
    double minY = Math.Min(Math.Min(b[0, 1], b[1, 1]), Math.Min(b[2, 1], b[3, 1]));
    
    double x = minX;
    double y = minY;
    return (unityX: x, unityY: y);
    }

    public static (Point3d x, double unityX, double unityY) ComputeImageReference(string sourcePath, string imagePath, List<double> coefficients, bool attachScaled = true) {
    Document documentManager = Application.DocumentManager.MdiActiveDocument;
    var (num3, num4) = documentManager.GetImagePixelSize(sourcePath);
    var (num5, num6) = SolveAffineOffsets(coefficients[0], coefficients[1], coefficients[2], coefficients[3], coefficients[4], coefficients[5], num3, num4);
    double num7 = coefficients[0];
    double num8 = coefficients[1];
    double num10 = coefficients[3];
    double num11 = coefficients[4];
    // Pixel size along each image axis is the column length of the linear part, the same scale
    // that RunGeodeticTransform divides out.
    double num13 = Math.Sqrt(num7 * num7 + num10 * num10);
    double num14 = Math.Sqrt(num8 * num8 + num11 * num11);
    double y3 = 0.0;
    double y4 = 0.0;
    Point3d x = new Point3d(num5, num6, 0.0);
    string text = Path.GetFileNameWithoutExtension(imagePath);
    // The scaled attach passes the computed pixel sizes and leaves the returned pair at 0. The
    // unscaled attach returns the pair that the host reports.
    if (attachScaled)
    {
    documentManager.AttachRasterImage(text, imagePath, x, num13, num14, 0.0);
    }
    else
    {
    var (num18, num19) = documentManager.AttachRasterImageUnscaled(text, imagePath, x, 0.0);
    y3 = num18;
    y4 = num19;
    }
    return (x, y3, y4);
    }

    public static void WriteDatumPointsToFile(List<DatumPoint> points, string filePath) {
    StringBuilder stringBuilder = new StringBuilder();
    foreach (DatumPoint item in points) {
    stringBuilder.AppendLine(string.Format("{0}, {1}, {2}, {3}, {4}", item.Name, item.SourceX, item.SourceY, item.TargetX, item.TargetY));
    }
    File.WriteAllText(filePath, stringBuilder.ToString());
    }

    public static double[] SolveLeastSquares(double[,] sourcePoints, double[,] targetPoints) {
    
    int num = sourcePoints.GetLength(0);
    // Six unknowns would need only three points, since each point gives two equations. This method
    // nevertheless insists on six points, and throws when there are fewer.
    if (num < 6) {
    throw new ArgumentException("At least six datum point are required for computing affine transformation");
    }
    // Each point adds two rows, one for x' = a*x + b*y + c and one for y' = d*x + e*y + f, so the
    // unknowns are ordered a, b, c, d, e, f.
    double[,] matrix = new double[num * 2, 6];
    double[] array = new double[num * 2];
    for (int i = 0; i < num; i++) {
    double num2 = sourcePoints[i, 0];
    double num3 = sourcePoints[i, 1];
    double num4 = targetPoints[i, 0];
    double num5 = targetPoints[i, 1];
    matrix[2 * i, 0] = num2;
    matrix[2 * i, 1] = num3;
    matrix[2 * i, 2] = 1.0;
    matrix[2 * i, 3] = 0.0;
    matrix[2 * i, 4] = 0.0;
    matrix[2 * i, 5] = 0.0;
    matrix[2 * i + 1, 0] = 0.0;
    matrix[2 * i + 1, 1] = 0.0;
    matrix[2 * i + 1, 2] = 0.0;
    matrix[2 * i + 1, 3] = num2;
    matrix[2 * i + 1, 4] = num3;
    matrix[2 * i + 1, 5] = 1.0;
    array[2 * i] = num4;
    array[2 * i + 1] = num5;
    }
    return SolveNormalSystem(matrix, array);
    }

    public static double[] SolveLeastSquares(List<DatumPoint> datumPoints) {
    
    // Only active points take part. The list overload returns null below six instead of throwing,
    // so callers must check for it.
    List<DatumPoint> list = datumPoints.Where((DatumPoint point) => point.IsActive).ToList();
    int num = list.Count;
    if (num < 6) {
    return null;
    }
    double[,] matrix = new double[num * 2, 6];
    double[] array = new double[num * 2];
    for (int i = 0; i < num; i++) {
    if (list[i].IsActive) {
    double num2 = list[i].SourceX;
    double num3 = list[i].SourceY;
    double num4 = list[i].TargetX;
    double num5 = list[i].TargetY;
    matrix[2 * i, 0] = num2;
    matrix[2 * i, 1] = num3;
    matrix[2 * i, 2] = 1.0;
    matrix[2 * i, 3] = 0.0;
    matrix[2 * i, 4] = 0.0;
    matrix[2 * i, 5] = 0.0;
    matrix[2 * i + 1, 0] = 0.0;
    matrix[2 * i + 1, 1] = 0.0;
    matrix[2 * i + 1, 2] = 0.0;
    matrix[2 * i + 1, 3] = num2;
    matrix[2 * i + 1, 4] = num3;
    matrix[2 * i + 1, 5] = 1.0;
    array[2 * i] = num4;
    array[2 * i + 1] = num5;
    }
    }
    return SolveNormalSystem(matrix, array);
    }

    public static List<DatumPoint> RotateDatumPoints(double angle, double centerX, double centerY, List<DatumPoint> points) {
    
    List<DatumPoint> list = new List<DatumPoint>();
    double num2 = Math.Cos(angle);
    double num3 = Math.Sin(angle);
    foreach (DatumPoint current in points) {
    double num4 = current.SourceX;
    double num5 = current.SourceY;
    double num6 = num4 - centerX;
    double num7 = num5 - centerY;
    double num8 = num6 * num2 - num7 * num3;
    double num9 = num6 * num3 + num7 * num2;
    double num10 = num8 + centerX;
    double num11 = num9 + centerY;
    // The rebuilt points are always marked active, and their residuals are not carried over.
    DatumPoint item = new DatumPoint(current.Name, num10, num11, current.TargetX, current.TargetY, true);
    list.Add(item);
    }
    return list;
    }

    /// <summary>
    /// This is least squares by the normal equations (AᵀA) p = Aᵀb. The result is a 6x6 system for
    /// the six coefficients.
    /// </summary>
    public static double[] SolveNormalSystem(double[,] design, double[] observations) {
    
    double[,] transposed = TransposeMatrix(design);
    double[,] normalMatrix = Multiply(transposed, design);
    double[] normalVector = Multiply(transposed, observations);
    return SolveGaussianElimination(normalMatrix, normalVector);
    }

    public static double[,] TransposeMatrix(double[,] matrix) {
    int h = matrix.GetLength(0);
    int w = matrix.GetLength(1);
    double[,] result = new double[w, h];
    for (int i = 0; i < h; i++) {
    for (int j = 0; j < w; j++) {
    result[j, i] = matrix[i, j];
    }
    }
    return result;
    }

    public static double[,] Multiply(double[,] left, double[,] right) {
    int num = left.GetLength(0);
    int num2 = left.GetLength(1);
    int num3 = right.GetLength(0);
    int num4 = right.GetLength(1);
    if (num2 != num3) {
    throw new ArgumentException("Inappropriate dimensions on given matrices.");
    }
    double[,] result = new double[num, num4];
    for (int i = 0; i < num; i++) {
    for (int j = 0; j < num4; j++) {
    for (int k = 0; k < num2; k++) {
    ref double reference = ref result[i, j];
    reference += left[i, k] * right[k, j];
    }
    }
    }
    return result;
    }

    public static double[] Multiply(double[,] left, double[] right) {
    int num = left.GetLength(0);
    int num2 = left.GetLength(1);
    if (num2 != right.Length) {
    throw new ArgumentException("Inappropriate dimensions on given matrices.");
    }
    double[] array = new double[num];
    for (int i = 0; i < num; i++) {
    for (int j = 0; j < num2; j++) {
    array[i] += left[i, j] * right[j];
    }
    }
    return array;
    }

    public static double[] SolveGaussianElimination(double[,] matrix, double[] vector) {
    
    int num = vector.Length;
    double[,] array = new double[num, num + 1];
    for (int i = 0; i < num; i++) {
    for (int j = 0; j < num; j++) {
    array[i, j] = matrix[i, j];
    }
    array[i, num] = vector[i];
    }
    // Gaussian elimination with partial pivoting: the row with the largest absolute value in
    // column k is swapped up. There is no check for a zero pivot, so a singular system yields
    // infinities or NaN.
    for (int k = 0; k < num; k++) {
    int num2 = k;
    for (int l = k + 1; l < num; l++) {
    if (Math.Abs(array[l, k]) > Math.Abs(array[num2, k])) {
    num2 = l;
    }
    }
    for (int m = k; m < num + 1; m++) {
    double reference = array[num2, m];
    array[num2, m] = array[k, m];
    array[k, m] = reference;
    }
    for (int n = k + 1; n < num; n++) {
    double num3 = array[n, k] / array[k, k];
    for (int num4 = k; num4 < num + 1; num4++) {
    // The eliminated entry is set to zero exactly rather than subtracted, which avoids leaving
    // rounding residue below the diagonal.
    if (k == num4) {
    array[n, num4] = 0.0;
    } else {
    ref double reference2 = ref array[n, num4];
    reference2 -= num3 * array[k, num4];
    }
    }
    }
    }
    double[] array2 = new double[num];
    // Back substitution: once a value is solved, it is removed from the right-hand side of every
    // row above.
    for (int num5 = num - 1; num5 >= 0; num5--) {
    array2[num5] = array[num5, num] / array[num5, num5];
    for (int num6 = num5 - 1; num6 >= 0; num6--) {
    ref double reference3 = ref array[num6, num];
    reference3 -= array[num6, num5] * array2[num5];
    }
    }
    return array2;
    }

    public static (double[] residuals, double standardDeviation) ComputeResiduals(double[,] sourcePoints, double[,] targetPoints, double[] coefficients) {
    
    int num = sourcePoints.GetLength(0);
    if (num != targetPoints.GetLength(0)) {
    throw new ArgumentException("The size of source points doesn't match with the size of target points");
    }
    double[] array = new double[num];
    double num2 = 0.0;
    for (int i = 0; i < num; i++) {
    double num3 = sourcePoints[i, 0];
    double num4 = sourcePoints[i, 1];
    double num5 = targetPoints[i, 0];
    double num6 = targetPoints[i, 1];
    double num7 = coefficients[0] * num3 + coefficients[1] * num4 + coefficients[2];
    double num8 = coefficients[3] * num3 + coefficients[4] * num4 + coefficients[5];
    double num9 = num7 - num5;
    double num10 = num8 - num6;
    // Each residual is the Euclidean distance between the predicted point and the target point.
    // The deviation is the root mean square over all n points, with no reduction for the six
    // fitted parameters.
    array[i] = Math.Sqrt(num9 * num9 + num10 * num10);
    num2 += array[i] * array[i];
    }
    double standardDeviation = Math.Sqrt(num2 / (double)num);
    return (residuals: array, standardDeviation);
    }

    public static (List<DatumPoint> compatibleSourcePoints, double m0) ComputeResiduals(List<DatumPoint> points, double[] coefficients) {
    
    int num = points.Count;
    double[] array = new double[num];
    double num2 = 0.0;
    for (int i = 0; i < num; i++) {
    // Inactive points get a residual of 0 but still count in the divisor below. For example, 8
    // points with 2 of them inactive divide the sum of squares by 8, not 6.
    if (points[i].IsActive) {
    double num3 = points[i].SourceX;
    double num4 = points[i].SourceY;
    double num5 = points[i].TargetX;
    double num6 = points[i].TargetY;
    double num7 = coefficients[0] * num3 + coefficients[1] * num4 + coefficients[2];
    double num8 = coefficients[3] * num3 + coefficients[4] * num4 + coefficients[5];
    double num9 = num7 - num5;
    double num10 = num8 - num6;
    array[i] = Math.Sqrt(num9 * num9 + num10 * num10);
    // The residual is stored on the caller's objects, and the same list is returned.
    points[i].Residual = array[i];
    num2 += array[i] * array[i];
    } else {
    points[i].Residual = 0.0;
    }
    }
    double m = Math.Sqrt(num2 / (double)num);
    return (compatibleSourcePoints: points, m0: m);
    }
}
}
