/*
 * Fits six-parameter affine transforms between datum point pairs by least squares, maps points
 * between drawing extents and raster pixel space, and warps or attaches raster images.
 * SolveLeastSquares builds a 2n×6 design matrix, SolveNormalSystem forms the normal equations with
 * TransposeMatrix and Multiply, and SolveGaussianElimination solves them; ComputeResiduals then
 * scores the fit. Every method that reads a coefficient array uses the order m11, m12, offsetX,
 * m21, m22, offsetY, meaning x' = m11·x + m12·y + offsetX and y' = m21·x + m22·y + offsetY.
 * RunGeodeticTransform rotates datum points about the image insertion point, refits, and passes a
 * scale-free matrix to an external Python script, while ComputeImageReference attaches the result
 * to the active document.
 */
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
/// <summary>
/// Holds only static methods and no fields, so no state is shared between calls.
/// </summary>
internal class GeometryHelpers {
	/// <summary>
	/// Turns a point's fractional position inside the extents into an offset within a width×height
	/// box. Example: extents (0,0)-(100,50), width 200, height 100, point (25,10) gives fractions
	/// 0.25 and 0.2, so the result is (50,20). Equal min and max on an axis divides by zero, which
	/// for doubles gives infinity or NaN, not an exception.
	/// </summary>
	public static (double x, double y) ComputeScaledOffsets(Extents3d extents, double width, double height, Point3d point) {
		Point3d minPoint = extents.MinPoint;
		Point3d maxPoint = extents.MaxPoint;
		double fractionX = (point.X - minPoint.X) / (maxPoint.X - minPoint.X);
		double fractionY = (point.Y - minPoint.Y) / (maxPoint.Y - minPoint.Y);
		return (fractionX * width, fractionY * height);
	}

	/// <summary>
	/// Inverse of ComputeScaledOffsets: offsets (50,20) in a 200×100 box over extents
	/// (0,0)-(100,50) give fractions 0.25 and 0.2 and map back to (25,10).
	/// </summary>
	public static (double x, double y) InterpolateExtentPoint(Extents3d extents, double width, double height, double offsetX, double offsetY) {
		Point3d minPoint = extents.MinPoint;
		Point3d maxPoint = extents.MaxPoint;
		double fractionX = offsetX / width;
		double fractionY = offsetY / height;
		double extentX = minPoint.X + fractionX * (maxPoint.X - minPoint.X);
		double extentY = minPoint.Y + fractionY * (maxPoint.Y - minPoint.Y);
		return (extentX, extentY);
	}

    /// <summary>
    /// Erases every raster image definition whose SourceFileName equals imageName by exact,
    /// case-sensitive string comparison, and returns at once when the database has no image
    /// dictionary.
    /// </summary>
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
    DBDictionaryEntry entry = dictionaryEnumerator.Current;
    ObjectId internalObjectId = entry.Value;
    RasterImageDef imageDef = transaction.GetObject(internalObjectId, OpenMode.ForWrite) as RasterImageDef;
    if (imageName == imageDef.SourceFileName) {
    imageDef.Erase();
    // The entry is removed from the dictionary once the enumeration has finished.
    removedIds.Add(internalObjectId);
    }
    }
    }
    // Removing the entries here, after the enumerator's using block has closed, keeps the
    // dictionary unchanged while it is being walked.
    foreach (ObjectId removedId in removedIds) {
    dBDictionary.Remove(removedId);
    }
    // Erasures and removals take effect only on Commit; if an exception leaves the using block
    // first, the transaction is disposed uncommitted and nothing is saved.
    transaction.Commit();
    }
    }

    /// <summary>
    /// Maps the four corners of the rectangle starting at (originX, originY) with the given width
    /// and height through the affine coefficients, and returns the lower-left corner of their
    /// bounding box. Example: coefficients [2, 0, 10, 0, -2, 5], origin (0,0), width 3, height 4
    /// map the corners to (10,5), (16,5), (16,-3) and (10,-3), giving (10,-3).
    /// </summary>
    public static Point3d TransformedMinCorner(List<double> coefficients, double originX, double originY, double width, double height, double rotation = 0.0) {

    double m11 = coefficients[0];
    double m12 = coefficients[1];
    double offsetX = coefficients[2];
    double m21 = coefficients[3];
    double m22 = coefficients[4];
    double offsetY = coefficients[5];
    
    // Corners are stored as origin, right, top-right and top, each row holding an x and a y.
    double[,] y = new double[4, 2];
    y[0, 0] = originX;
    y[0, 1] = originY;
    y[1, 0] = width + originX;
    y[1, 1] = originY;
    y[2, 0] = width + originX;
    y[2, 1] = height + originY;
    y[3, 0] = originX;
    y[3, 1] = height + originY;
    double[,] corners = y;
    
    double[,] mappedCorners = new double[4, 2];
    double cornerX;
    double cornerY;
    for (int i = 0; i < 4; i++)
    {
    cornerX = corners[i, 0];
    cornerY = corners[i, 1];
    mappedCorners[i, 0] = m11 * cornerX + m12 * cornerY + offsetX;
    mappedCorners[i, 1] = m21 * cornerX + m22 * cornerY + offsetY;
    }
    // Seeding the minimum from the first mapped corner, not from zero, gives correct results when
    // every mapped value is positive.
    double minMappedX = mappedCorners[0, 0];
    double minMappedY = mappedCorners[0, 1];
    
    for (int j = 1; j < 4; j++) {
    if (mappedCorners[j, 0] < minMappedX) {
    minMappedX = mappedCorners[j, 0];
    }
    if (mappedCorners[j, 1] < minMappedY) {
    minMappedY = mappedCorners[j, 1];
    }
    }
    return new Point3d(minMappedX, minMappedY, 0.0);
    }

    /// <summary>
    /// Same corner mapping as TransformedMinCorner, but returns the minimum X paired with the
    /// maximum Y, the top-left of the bounding box in y-up coordinates. With the coefficients [2,
    /// 0, 10, 0, -2, 5] on a 3×4 rectangle at the origin, the result is (10,5).
    /// </summary>
    public static Point3d TransformedBoundsCorner(List<double> coefficients, double originX, double originY, double width, double height, double rotation = 0.0) {
    
    double m11 = coefficients[0];
    double m12 = coefficients[1];
    double offsetX = coefficients[2];
    double m21 = coefficients[3];
    double m22 = coefficients[4];
    double offsetY = coefficients[5];
    
    double[,] y = new double[4, 2];
    y[0, 0] = originX;
    y[0, 1] = originY;
    y[1, 0] = width + originX;
    y[1, 1] = originY;
    y[2, 0] = width + originX;
    y[2, 1] = height + originY;
    y[3, 0] = originX;
    y[3, 1] = height + originY;
    double[,] corners = y;
    
    double[,] mappedCorners = new double[4, 2];
    double cornerX;
    double cornerY;
    for (int i = 0; i < 4; i++)
    {
    cornerX = corners[i, 0];
    cornerY = corners[i, 1];
    mappedCorners[i, 0] = m11 * cornerX + m12 * cornerY + offsetX;
    mappedCorners[i, 1] = m21 * cornerX + m22 * cornerY + offsetY;
    }
    double minMappedX = mappedCorners[0, 0];
    double maxMappedY = mappedCorners[0, 1];
    double maxMappedX = mappedCorners[0, 0];
    double minMappedY = mappedCorners[0, 1];
    for (int j = 1; j < 4; j++) {
    if (mappedCorners[j, 0] < minMappedX) {
    minMappedX = mappedCorners[j, 0];
    }
    if (mappedCorners[j, 1] > maxMappedY) {
    maxMappedY = mappedCorners[j, 1];
    }
    if (mappedCorners[j, 0] > maxMappedX) {
    maxMappedX = mappedCorners[j, 0];
    }
    if (mappedCorners[j, 1] < minMappedY) {
    minMappedY = mappedCorners[j, 1];
    }
    }
    
    return new Point3d(minMappedX, maxMappedY, 0.0);
    }

    /// <summary>
    /// Same as TransformedMinCorner, but the rectangle is given by its min and max corners rather
    /// than by origin and size; the two agree when maxX = minX + width and maxY = minY + height.
    /// </summary>
    public static Point3d TransformedMinPoint(List<double> coefficients, double minX, double minY, double maxX, double maxY) {
    
    double m11 = coefficients[0];
    double m12 = coefficients[1];
    double offsetX = coefficients[2];
    double m21 = coefficients[3];
    double m22 = coefficients[4];
    double offsetY = coefficients[5];
    
    double[,] y = new double[4, 2];
    y[0, 0] = minX;
    y[0, 1] = minY;
    y[1, 0] = maxX;
    y[1, 1] = minY;
    y[2, 0] = maxX;
    y[2, 1] = maxY;
    y[3, 0] = minX;
    y[3, 1] = maxY;
    double[,] corners = y;
    
    double[,] mappedCorners = new double[4, 2];
    double cornerX;
    double cornerY;
    for (int i = 0; i < 4; i++)
    {
    cornerX = corners[i, 0];
    cornerY = corners[i, 1];
    mappedCorners[i, 0] = m11 * cornerX + m12 * cornerY + offsetX;
    mappedCorners[i, 1] = m21 * cornerX + m22 * cornerY + offsetY;
    }
    double minMappedX = mappedCorners[0, 0];
    double minMappedY = mappedCorners[0, 1];
    for (int j = 1; j < 4; j++) {
    if (mappedCorners[j, 0] < minMappedX) {
    minMappedX = mappedCorners[j, 0];
    }
    if (mappedCorners[j, 1] < minMappedY) {
    minMappedY = mappedCorners[j, 1];
    }
    }
    return new Point3d(minMappedX, minMappedY, 0.0);
    }

    /// <summary>
    /// Resamples the source bitmap through the affine map. The forward map of the four image
    /// corners sets the output size, and each output pixel is then pulled back through the inverse
    /// map. Example: m11 = m22 = 2 with no offsets on a 10×5 image maps the corners into 0..20 by
    /// 0..10, so the output is 20×10, and output pixel (7,3) reads source (3.5,1.5), truncated to
    /// (3,1).
    /// </summary>
    public static FIBITMAP WarpBitmap(FIBITMAP source, double m11, double m12, double offsetX, double m21, double m22, double offsetY) {
    int w = (int)FreeImage.GetWidth(source);
    int h = (int)FreeImage.GetHeight(source);
    
    double[] cornerXs = new double[4]
    {
    (double)w,
    (double)w,
    0.0,
    0.0
    };
    double[] cornerYs = new double[4]
    {
    0.0,
    (double)h,
    0.0,
    (double)h
    };
    
    // The bounds start at zero rather than at the first mapped corner, so the box always contains
    // the mapped-space origin even when every corner maps to positive coordinates.
    double minX = 0.0;
    double minY = 0.0;
    double maxX = 0.0;
    double maxY = 0.0;
    for (int i = 0; i < 4; i++)
    {
    double mappedX = m11 * cornerXs[i] + m12 * cornerYs[i] + offsetX;
    double mappedY = m21 * cornerXs[i] + m22 * cornerYs[i] + offsetY;
    if (mappedX < minX) {
    minX = mappedX;
    }
    if (mappedX > maxX) {
    maxX = mappedX;
    }
    if (mappedY < minY) {
    minY = mappedY;
    }
    if (mappedY > maxY) {
    maxY = mappedY;
    }
    }
    
    // Math.Ceiling rounds a fractional span up, so a span of 19.2 allocates 20 pixels.
    int outputWidth = (int)Math.Ceiling(maxX - minX);
    int outputHeight = (int)Math.Ceiling(maxY - minY);
    FIBITMAP warped = FreeImage.Allocate(outputWidth, outputHeight, (int)FreeImage.GetBPP(source));
    // Inverse of the 2×2 linear part; a zero determinant makes every inverse term infinite or NaN,
    // because double division does not throw.
    double determinant = m11 * m22 - m12 * m21;
    double inverseM11 = m22 / determinant;
    double inverseM12 = (0.0 - m12) / determinant;
    double inverseM21 = (0.0 - m21) / determinant;
    double inverseM22 = m11 / determinant;
    // These are the translation terms of the inverse map, so source = inverse * (target) + (inverseOffsetX,
    // inverseOffsetY).
    double inverseOffsetX = (m12 * offsetY - m22 * offsetX) / determinant;
    double inverseOffsetY = (m21 * offsetX - m11 * offsetY) / determinant;
    for (int j = 0; j < outputHeight; j++) {
    for (int k = 0; k < outputWidth; k++) {
    // The output pixel (k, j) is shifted by the bounding-box minimum before inverting, because the
    // output image's pixel 0 sits at (minX, minY) in mapped space.
    double sourceX = inverseM11 * (k + minX) + inverseM12 * (j + minY) + inverseOffsetX;
    double sourceY = inverseM21 * (k + minX) + inverseM22 * (j + minY) + inverseOffsetY;
    // Only samples inside the source are copied; the casts truncate toward zero, so this is
    // nearest-lower-pixel sampling with no interpolation.
    if (sourceX >= 0.0 && sourceX < (double)w && sourceY >= 0.0 && sourceY < (double)h) {
    FreeImageAPI.RGBQUAD color = default(FreeImageAPI.RGBQUAD);
    FreeImage.GetPixelColor(source, (uint)sourceX, (uint)sourceY, out color);
    FreeImage.SetPixelColor(warped, (uint)k, (uint)j, ref color);
    } else {
    // Pixels that map outside the source are filled with black.
    FreeImageAPI.RGBQUAD black = new FreeImageAPI.RGBQUAD
    {
    rgbRed = 0,
    rgbGreen = 0,
    rgbBlue = 0
    };
    FreeImage.SetPixelColor(warped, (uint)k, (uint)j, ref black);
    }
    }
    }
    return warped;
    }

    /// <summary>
    /// Reads the insertion point and rotation of the image at sourcePath from the active document,
    /// rotates the datum points' source coordinates by the negative rotation about that insertion
    /// point, and refits the affine map. The incoming coefficients argument is overwritten by this
    /// fit. The fit needs at least six points, because SolveLeastSquares returns null otherwise and
    /// the indexing below would then fail.
    /// </summary>
    public static (bool stretched, double[] p) RunGeodeticTransform(string sourcePath, string targetPath, double[] coefficients, List<DatumPoint> datumPoints) {
    Document documentManager = Application.DocumentManager.MdiActiveDocument;
    Point3d insertionPoint = documentManager.GetImageInsertionPoint(sourcePath);
    double rotation = documentManager.GetImageRotation(sourcePath);
    // RotateDatumPoints creates every point with its active flag set, so the refit uses all given
    // points regardless of their original IsActive values.
    List<DatumPoint> source = RotateDatumPoints(0.0 - rotation, insertionPoint.X, insertionPoint.Y, datumPoints);
    bool stretched = false;
    coefficients = SolveLeastSquares(source.ToList());
    double m11 = coefficients[0];
    double m12 = coefficients[1];
    double offsetX = coefficients[2];
    double m21 = coefficients[3];
    double m22 = coefficients[4];
    double offsetY = coefficients[5];
    // scaleX and scaleY are the lengths of the two columns of the linear part. Dividing by them
    // makes each column unit length, removing per-axis scale while keeping rotation and shear; the
    // offsets are left as they are. Example: m11 = 3 and m21 = 4 give scaleX = 5, so they become
    // 0.6 and 0.8.
    double scaleX = Math.Sqrt(m11 * m11 + m21 * m21);
    double scaleY = Math.Sqrt(m12 * m12 + m22 * m22);
    m11 /= scaleX;
    m12 /= scaleY;
    m21 /= scaleX;
    m22 /= scaleY;
    double[] scaleFreeCoefficients = new double[coefficients.Length];
    scaleFreeCoefficients[0] = m11;
    scaleFreeCoefficients[1] = m12;
    scaleFreeCoefficients[2] = offsetX;
    scaleFreeCoefficients[3] = m21;
    scaleFreeCoefficients[4] = m22;
    scaleFreeCoefficients[5] = offsetY;
    // Values are joined with ", " and sent to the script as one quoted argument. Formatting
    // uses the invariant culture.
    string arguments = string.Join(", ", scaleFreeCoefficients.Select((double v) => v.ToString(CultureInfo.InvariantCulture)));
    // python.exe is looked up next to the executing assembly, but stretch_raster.py is passed as a
    // relative name, so the child resolves it against the working directory it inherits, since
    // none is set here.
    string assemblyPath = Assembly.GetExecutingAssembly().Location;
    string path = Path.GetDirectoryName(assemblyPath);
    string pythonPath = Path.Combine(path, "python.exe");
    // Both paths and the coefficient list are wrapped in double quotes so that spaces in them stay
    // inside single arguments.
    ProcessStartInfo processStartInfo = new ProcessStartInfo {
    FileName = pythonPath,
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
        stretched = status == 1;
    }
    }
    // Standard output is read to its end before waiting, so the child cannot stall on a full
    // output pipe while this method waits for it.
    process.WaitForExit();
    // The returned coefficients are the unnormalized fit, not the scale-free values sent to the
    // script.
    return (stretched: stretched, p: coefficients);
    }

    /// <summary>
    /// Maps the rectangle (0,0)-(width,height) through the affine map and returns the minimum X and
    /// minimum Y of the four mapped corners. Corner 0 keeps its default zeros, so it is the origin.
    /// Example: coefficients 2, 0, 10, 0, -2, 5 with width 3 and height 4 give (10,-3).
    /// </summary>
    public static (double unityX, double unityY) SolveAffineOffsets(double m11, double m12, double offsetX, double m21, double m22, double offsetY, double width, double height) {
    
    double[,] corners = new double[4, 2];
    corners[1, 0] = width;
    corners[2, 0] = width;
    corners[2, 1] = height;
    corners[3, 1] = height;
    double[,] a = corners;
    
    double[,] b = new double[4, 2];
    double cornerX;
    double cornerY;
    for (int i = 0; i < 4; i++)
    {
    cornerX = a[i, 0];
    cornerY = a[i, 1];
    b[i, 0] = m11 * cornerX + m12 * cornerY + offsetX;
    b[i, 1] = m21 * cornerX + m22 * cornerY + offsetY;
    }

    double minX = Math.Min(Math.Min(b[0, 0], b[1, 0]), Math.Min(b[2, 0], b[3, 0]));
    double minY = Math.Min(Math.Min(b[0, 1], b[1, 1]), Math.Min(b[2, 1], b[3, 1]));
    
    double x = minX;
    double y = minY;
    return (unityX: x, unityY: y);
    }

    /// <summary>
    /// Attaches the image at imagePath, named after its file name without extension, at the
    /// lower-left of the mapped bounds of the sourcePath image's pixel rectangle. The pixel sizes
    /// are the column lengths of the linear part, so [3, 0, ·, 4, 1, ·] gives 5 and 1. The returned
    /// width and height come only from the unscaled attach; when attachScaled is true they stay 0.
    /// </summary>
    public static (Point3d x, double unityX, double unityY) ComputeImageReference(string sourcePath, string imagePath, List<double> coefficients, bool attachScaled = true) {
    Document documentManager = Application.DocumentManager.MdiActiveDocument;
    var (num3, num4) = documentManager.GetImagePixelSize(sourcePath);
    var (insertionX, insertionY) = SolveAffineOffsets(coefficients[0], coefficients[1], coefficients[2], coefficients[3], coefficients[4], coefficients[5], num3, num4);
    double m11 = coefficients[0];
    double m12 = coefficients[1];
    double m21 = coefficients[3];
    double m22 = coefficients[4];
    double pixelSizeX = Math.Sqrt(m11 * m11 + m21 * m21);
    double pixelSizeY = Math.Sqrt(m12 * m12 + m22 * m22);
    double attachedWidth = 0.0;
    double attachedHeight = 0.0;
    Point3d insertionPoint = new Point3d(insertionX, insertionY, 0.0);
    string imageName = Path.GetFileNameWithoutExtension(imagePath);
    if (attachScaled)
    {
    documentManager.AttachRasterImage(imageName, imagePath, insertionPoint, pixelSizeX, pixelSizeY, 0.0);
    }
    else
    {
    var (returnedWidth, returnedHeight) = documentManager.AttachRasterImageUnscaled(imageName, imagePath, insertionPoint, 0.0);
    attachedWidth = returnedWidth;
    attachedHeight = returnedHeight;
    }
    return (insertionPoint, attachedWidth, attachedHeight);
    }

    /// <summary>
    /// Writes one line per point as name, source X, source Y, target X and target Y, separated by a
    /// comma and a space, replacing any existing file. string.Format uses the current culture here,
    /// so under a culture with a decimal comma the numbers themselves contain commas.
    /// </summary>
    public static void WriteDatumPointsToFile(List<DatumPoint> points, string filePath) {
    StringBuilder stringBuilder = new StringBuilder();
    foreach (DatumPoint point in points) {
    stringBuilder.AppendLine(string.Format("{0}, {1}, {2}, {3}, {4}", point.Name, point.SourceX, point.SourceY, point.TargetX, point.TargetY));
    }
    File.WriteAllText(filePath, stringBuilder.ToString());
    }

    /// <summary>
    /// Each point adds two rows: [x, y, 1, 0, 0, 0] observing targetX and [0, 0, 0, x, y, 1]
    /// observing targetY, so the unknowns come out in the coefficient order used throughout. Fewer
    /// than six rows of source points throws ArgumentException, and targetPoints must have at least
    /// as many rows as sourcePoints.
    /// </summary>
    public static double[] SolveLeastSquares(double[,] sourcePoints, double[,] targetPoints) {
    
    int pointCount = sourcePoints.GetLength(0);
    if (pointCount < 6) {
    throw new ArgumentException("At least six datum point are required for computing affine transformation");
    }
    double[,] matrix = new double[pointCount * 2, 6];
    double[] observations = new double[pointCount * 2];
    for (int i = 0; i < pointCount; i++) {
    double sourceX = sourcePoints[i, 0];
    double sourceY = sourcePoints[i, 1];
    double targetX = targetPoints[i, 0];
    double targetY = targetPoints[i, 1];
    matrix[2 * i, 0] = sourceX;
    matrix[2 * i, 1] = sourceY;
    matrix[2 * i, 2] = 1.0;
    matrix[2 * i, 3] = 0.0;
    matrix[2 * i, 4] = 0.0;
    matrix[2 * i, 5] = 0.0;
    matrix[2 * i + 1, 0] = 0.0;
    matrix[2 * i + 1, 1] = 0.0;
    matrix[2 * i + 1, 2] = 0.0;
    matrix[2 * i + 1, 3] = sourceX;
    matrix[2 * i + 1, 4] = sourceY;
    matrix[2 * i + 1, 5] = 1.0;
    observations[2 * i] = targetX;
    observations[2 * i + 1] = targetY;
    }
    return SolveNormalSystem(matrix, observations);
    }

    /// <summary>
    /// Same design matrix as the array overload, built only from points whose IsActive is true, but
    /// fewer than six active points returns null instead of throwing.
    /// </summary>
    public static double[] SolveLeastSquares(List<DatumPoint> datumPoints) {
    
    List<DatumPoint> activePoints = datumPoints.Where((DatumPoint point) => point.IsActive).ToList();
    int pointCount = activePoints.Count;
    if (pointCount < 6) {
    return null;
    }
    double[,] matrix = new double[pointCount * 2, 6];
    double[] observations = new double[pointCount * 2];
    for (int i = 0; i < pointCount; i++) {
    if (activePoints[i].IsActive) {
    double sourceX = activePoints[i].SourceX;
    double sourceY = activePoints[i].SourceY;
    double targetX = activePoints[i].TargetX;
    double targetY = activePoints[i].TargetY;
    matrix[2 * i, 0] = sourceX;
    matrix[2 * i, 1] = sourceY;
    matrix[2 * i, 2] = 1.0;
    matrix[2 * i, 3] = 0.0;
    matrix[2 * i, 4] = 0.0;
    matrix[2 * i, 5] = 0.0;
    matrix[2 * i + 1, 0] = 0.0;
    matrix[2 * i + 1, 1] = 0.0;
    matrix[2 * i + 1, 2] = 0.0;
    matrix[2 * i + 1, 3] = sourceX;
    matrix[2 * i + 1, 4] = sourceY;
    matrix[2 * i + 1, 5] = 1.0;
    observations[2 * i] = targetX;
    observations[2 * i + 1] = targetY;
    }
    }
    return SolveNormalSystem(matrix, observations);
    }

    /// <summary>
    /// Rotates each point's source coordinates by angle, in radians and counterclockwise, about
    /// (centerX, centerY) and returns new DatumPoint objects; names and targets are copied
    /// unchanged and every new point is marked active. Example: angle π/2 about (0,0) takes (1,0)
    /// to (0,1).
    /// </summary>
    public static List<DatumPoint> RotateDatumPoints(double angle, double centerX, double centerY, List<DatumPoint> points) {
    
    List<DatumPoint> rotatedPoints = new List<DatumPoint>();
    double cosine = Math.Cos(angle);
    double sine = Math.Sin(angle);
    foreach (DatumPoint current in points) {
    double sourceX = current.SourceX;
    double sourceY = current.SourceY;
    double deltaX = sourceX - centerX;
    double deltaY = sourceY - centerY;
    double rotatedDeltaX = deltaX * cosine - deltaY * sine;
    double rotatedDeltaY = deltaX * sine + deltaY * cosine;
    double rotatedX = rotatedDeltaX + centerX;
    double rotatedY = rotatedDeltaY + centerY;
    DatumPoint rotatedPoint = new DatumPoint(current.Name, rotatedX, rotatedY, current.TargetX, current.TargetY, true);
    rotatedPoints.Add(rotatedPoint);
    }
    return rotatedPoints;
    }

    /// <summary>
    /// Solves the least-squares problem through the normal equations AᵀA·p = Aᵀb, which for the
    /// affine design matrix is a 6×6 system whatever the number of points.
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

    /// <summary>
    /// Plain triple-loop product; each result cell starts at zero and accumulates the dot product
    /// of a left row with a right column. Mismatched inner dimensions throw ArgumentException.
    /// </summary>
    public static double[,] Multiply(double[,] left, double[,] right) {
    int leftRows = left.GetLength(0);
    int leftColumns = left.GetLength(1);
    int rightRows = right.GetLength(0);
    int rightColumns = right.GetLength(1);
    if (leftColumns != rightRows) {
    throw new ArgumentException("Inappropriate dimensions on given matrices.");
    }
    double[,] result = new double[leftRows, rightColumns];
    for (int i = 0; i < leftRows; i++) {
    for (int j = 0; j < rightColumns; j++) {
    for (int k = 0; k < leftColumns; k++) {
    ref double reference = ref result[i, j];
    reference += left[i, k] * right[k, j];
    }
    }
    }
    return result;
    }

    /// <summary>
    /// Matrix-vector product, with the same inner-dimension check as the matrix overload.
    /// </summary>
    public static double[] Multiply(double[,] left, double[] right) {
    int rows = left.GetLength(0);
    int columns = left.GetLength(1);
    if (columns != right.Length) {
    throw new ArgumentException("Inappropriate dimensions on given matrices.");
    }
    double[] result = new double[rows];
    for (int i = 0; i < rows; i++) {
    for (int j = 0; j < columns; j++) {
    result[i] += left[i, j] * right[j];
    }
    }
    return result;
    }

    /// <summary>
    /// Gaussian elimination with partial pivoting on a copy, so the caller's matrix and vector are
    /// left untouched. Example: [[0,1],[2,0]] with [3,4] picks row 1 as the first pivot, swaps to
    /// [[2,0|4],[0,1|3]], and back substitution gives x1 = 3 and x0 = 2. A singular system leaves a
    /// zero pivot, and the divisions then give infinity or NaN instead of an exception.
    /// </summary>
    public static double[] SolveGaussianElimination(double[,] matrix, double[] vector) {
    
    int size = vector.Length;
    double[,] augmented = new double[size, size + 1];
    for (int i = 0; i < size; i++) {
    for (int j = 0; j < size; j++) {
    augmented[i, j] = matrix[i, j];
    }
    augmented[i, size] = vector[i];
    }
    for (int k = 0; k < size; k++) {
    int pivotRow = k;
    // The row with the largest absolute value in column k becomes the pivot, which limits
    // round-off growth.
    for (int l = k + 1; l < size; l++) {
    if (Math.Abs(augmented[l, k]) > Math.Abs(augmented[pivotRow, k])) {
    pivotRow = l;
    }
    }
    // The swap starts at column k because both rows already hold zeros in every earlier column.
    for (int m = k; m < size + 1; m++) {
    double reference = augmented[pivotRow, m];
    augmented[pivotRow, m] = augmented[k, m];
    augmented[k, m] = reference;
    }
    for (int n = k + 1; n < size; n++) {
    double factor = augmented[n, k] / augmented[k, k];
    for (int column = k; column < size + 1; column++) {
    // The eliminated entry is set to exactly zero instead of being computed, which avoids leaving
    // a tiny round-off remainder under the diagonal.
    if (k == column) {
    augmented[n, column] = 0.0;
    } else {
    ref double reference2 = ref augmented[n, column];
    reference2 -= factor * augmented[k, column];
    }
    }
    }
    }
    double[] solution = new double[size];
    // Back substitution from the last row upward: once a row's unknown is known, its contribution
    // is subtracted from the right-hand side of every row above, so each of those later needs only
    // a division by its diagonal.
    for (int row = size - 1; row >= 0; row--) {
    solution[row] = augmented[row, size] / augmented[row, row];
    for (int upperRow = row - 1; upperRow >= 0; upperRow--) {
    ref double reference3 = ref augmented[upperRow, size];
    reference3 -= augmented[upperRow, row] * solution[row];
    }
    }
    return solution;
    }

    /// <summary>
    /// Each residual is the Euclidean distance between the predicted and the target point, and the
    /// deviation is the root mean square over all points, divided by n rather than by a
    /// degrees-of-freedom count. Example: residuals 3 and 4 give √((9+16)/2) ≈ 3.54. An empty input
    /// gives NaN from 0/0.
    /// </summary>
    public static (double[] residuals, double standardDeviation) ComputeResiduals(double[,] sourcePoints, double[,] targetPoints, double[] coefficients) {
    
    int pointCount = sourcePoints.GetLength(0);
    if (pointCount != targetPoints.GetLength(0)) {
    throw new ArgumentException("The size of source points doesn't match with the size of target points");
    }
    double[] residuals = new double[pointCount];
    double sumOfSquares = 0.0;
    for (int i = 0; i < pointCount; i++) {
    double sourceX = sourcePoints[i, 0];
    double sourceY = sourcePoints[i, 1];
    double targetX = targetPoints[i, 0];
    double targetY = targetPoints[i, 1];
    double predictedX = coefficients[0] * sourceX + coefficients[1] * sourceY + coefficients[2];
    double predictedY = coefficients[3] * sourceX + coefficients[4] * sourceY + coefficients[5];
    double errorX = predictedX - targetX;
    double errorY = predictedY - targetY;
    residuals[i] = Math.Sqrt(errorX * errorX + errorY * errorY);
    sumOfSquares += residuals[i] * residuals[i];
    }
    double standardDeviation = Math.Sqrt(sumOfSquares / (double)pointCount);
    return (residuals: residuals, standardDeviation);
    }

    /// <summary>
    /// Writes each point's residual into its Residual property, setting inactive points to 0, and
    /// returns the same list instance. The divisor is the total count including inactive points, so
    /// two active residuals of 3 and 4 plus one inactive point give √(25/3) ≈ 2.89.
    /// </summary>
    public static (List<DatumPoint> compatibleSourcePoints, double m0) ComputeResiduals(List<DatumPoint> points, double[] coefficients) {
    
    int pointCount = points.Count;
    double[] residuals = new double[pointCount];
    double sumOfSquares = 0.0;
    for (int i = 0; i < pointCount; i++) {
    if (points[i].IsActive) {
    double sourceX = points[i].SourceX;
    double sourceY = points[i].SourceY;
    double targetX = points[i].TargetX;
    double targetY = points[i].TargetY;
    double predictedX = coefficients[0] * sourceX + coefficients[1] * sourceY + coefficients[2];
    double predictedY = coefficients[3] * sourceX + coefficients[4] * sourceY + coefficients[5];
    double errorX = predictedX - targetX;
    double errorY = predictedY - targetY;
    residuals[i] = Math.Sqrt(errorX * errorX + errorY * errorY);
    points[i].Residual = residuals[i];
    sumOfSquares += residuals[i] * residuals[i];
    } else {
    points[i].Residual = 0.0;
    }
    }
    double standardDeviation = Math.Sqrt(sumOfSquares / (double)pointCount);
    return (compatibleSourcePoints: points, m0: standardDeviation);
    }
}
}
