// Stand-in for the GDAL raster part of the OSGeo C# bindings (namespace OSGeo.GDAL), which NuGet
// doesn't serve here. Written from the project's callers; every member hands the work to GDAL's
// own C library (Debian's libgdal.so.32) through P/Invoke.
using System;
using System.Runtime.InteropServices;

namespace OSGeo.GDAL
{
    public enum Access { GA_ReadOnly = 0, GA_Update = 1 }

    public enum CPLErr { }

    public enum DataType { GDT_Byte = 1, GDT_Float32 = 6, GDT_Float64 = 7 }

    public static class Gdal
    {
        /// <summary>GDAL progress callback: fraction done, message, user data; 0 stops the job.</summary>
        public delegate int GDALProgressFuncDelegate(double complete, IntPtr message, IntPtr data);

        public static void AllRegister() => GdalNative.GDALAllRegister();

        public static string VersionInfo(string request) => GdalNative.Str(GdalNative.GDALVersionInfo(request));

        public static Dataset Open(string path, Access access) => Dataset.Wrap(GdalNative.GDALOpen(path, (int)access));

        public static Driver GetDriverByName(string name)
        {
            IntPtr handle = GdalNative.GDALGetDriverByName(name);
            return handle == IntPtr.Zero ? null : new Driver(handle);
        }

        public static Dataset Warp(string destination, Dataset[] sources, GDALWarpAppOptions options, GDALProgressFuncDelegate callback, string callbackData)
        {
            IntPtr[] handles = Array.ConvertAll(sources, s => s.Handle);
            GdalNative.GDALWarpAppOptionsSetProgress(options.Handle, callback, IntPtr.Zero);
            IntPtr result = GdalNative.GDALWarp(destination, IntPtr.Zero, handles.Length, handles, options.Handle, out _);
            GC.KeepAlive(callback);
            return Dataset.Wrap(result);
        }

        public static Dataset wrapper_GDALGrid(string destination, Dataset source, GDALGridOptions options, GDALProgressFuncDelegate callback, string callbackData)
        {
            GdalNative.GDALGridOptionsSetProgress(options.Handle, callback, IntPtr.Zero);
            IntPtr result = GdalNative.GDALGrid(destination, source.Handle, options.Handle, out _);
            GC.KeepAlive(callback);
            return Dataset.Wrap(result);
        }

        /// <summary>Draws contour lines of the band into the layer, at every interval from base or
        /// at the fixed levels; idField and elevField are the layer's field indexes for the id and
        /// the level.</summary>
        public static int ContourGenerate(Band band, double interval, double baseLevel, int fixedLevelCount, double[] fixedLevels, int useNoData, double noDataValue, OSGeo.OGR.Layer layer, int idField, int elevField, GDALProgressFuncDelegate callback, string callbackData)
        {
            int result = GdalNative.GDALContourGenerate(band.Handle, interval, baseLevel, fixedLevelCount, fixedLevels, useNoData, noDataValue, layer.Handle, idField, elevField, callback, IntPtr.Zero);
            GC.KeepAlive(callback);
            return result;
        }
    }

    /// <summary>gdalwarp's command-line options.</summary>
    public class GDALWarpAppOptions : IDisposable
    {
        internal IntPtr Handle;

        public GDALWarpAppOptions(string[] options)
        {
            Handle = GdalNative.WithList(options, list => GdalNative.GDALWarpAppOptionsNew(list, IntPtr.Zero));
            GdalNative.ThrowIfNull(Handle);
        }

        public void Dispose()
        {
            if (Handle != IntPtr.Zero) GdalNative.GDALWarpAppOptionsFree(Handle);
            Handle = IntPtr.Zero;
        }
    }

    /// <summary>gdal_grid's command-line options.</summary>
    public class GDALGridOptions : IDisposable
    {
        internal IntPtr Handle;

        public GDALGridOptions(string[] options)
        {
            Handle = GdalNative.WithList(options, list => GdalNative.GDALGridOptionsNew(list, IntPtr.Zero));
            GdalNative.ThrowIfNull(Handle);
        }

        public void Dispose()
        {
            if (Handle != IntPtr.Zero) GdalNative.GDALGridOptionsFree(Handle);
            Handle = IntPtr.Zero;
        }
    }

    public class Driver
    {
        internal readonly IntPtr Handle;

        internal Driver(IntPtr handle) { Handle = handle; }

        public Dataset Create(string path, int xSize, int ySize, int bands, DataType type, string[] options)
            => Dataset.Wrap(GdalNative.WithList(options, list => GdalNative.GDALCreate(Handle, path, xSize, ySize, bands, (int)type, list)));

        public Dataset CreateCopy(string path, Dataset source, int strict, string[] options, Gdal.GDALProgressFuncDelegate callback, string callbackData)
        {
            Dataset copy = Dataset.Wrap(GdalNative.WithList(options, list => GdalNative.GDALCreateCopy(Handle, path, source.Handle, strict, list, callback, IntPtr.Zero)));
            GC.KeepAlive(callback);
            return copy;
        }
    }

    public class Dataset : IDisposable
    {
        internal IntPtr Handle;
        private readonly bool ownsHandle;

        /// <summary>Wraps a native dataset handle (an OGR data source handle is one too); an
        /// owning wrapper closes it on Dispose.</summary>
        public Dataset(IntPtr handle, bool ownsHandle, object parent)
        {
            Handle = handle;
            this.ownsHandle = ownsHandle;
        }

        internal static Dataset Wrap(IntPtr handle) => handle == IntPtr.Zero ? null : new Dataset(handle, true, null);

        public static HandleRef getCPtr(Dataset dataset) => new HandleRef(dataset, dataset == null ? IntPtr.Zero : dataset.Handle);

        public int RasterXSize => GdalNative.GDALGetRasterXSize(Handle);

        public int RasterYSize => GdalNative.GDALGetRasterYSize(Handle);

        public int RasterCount => GdalNative.GDALGetRasterCount(Handle);

        public Band GetRasterBand(int index)
        {
            IntPtr band = GdalNative.GDALGetRasterBand(Handle, index);
            return band == IntPtr.Zero ? null : new Band(band);
        }

        public CPLErr GetGeoTransform(double[] transform) => (CPLErr)GdalNative.GDALGetGeoTransform(Handle, transform);

        public CPLErr SetGeoTransform(double[] transform) => (CPLErr)GdalNative.GDALSetGeoTransform(Handle, transform);

        public string GetProjectionRef() => GdalNative.Str(GdalNative.GDALGetProjectionRef(Handle));

        public string GetProjection() => GdalNative.Str(GdalNative.GDALGetProjectionRef(Handle));

        public CPLErr SetProjection(string wkt) => (CPLErr)GdalNative.GDALSetProjection(Handle, wkt);

        public CPLErr AddBand(DataType type, string[] options) => (CPLErr)(int)GdalNative.WithList(options, list => (IntPtr)GdalNative.GDALAddBand(Handle, (int)type, list));

        public void FlushCache() => GdalNative.GDALFlushCache(Handle);

        public void Dispose()
        {
            if (ownsHandle && Handle != IntPtr.Zero) GdalNative.GDALClose(Handle);
            Handle = IntPtr.Zero;
        }
    }

    public class Band
    {
        internal readonly IntPtr Handle;

        internal Band(IntPtr handle) { Handle = handle; }

        public int XSize => GdalNative.GDALGetRasterBandXSize(Handle);

        public int YSize => GdalNative.GDALGetRasterBandYSize(Handle);

        public DataType DataType => (DataType)GdalNative.GDALGetRasterDataType(Handle);

        /// <summary>Fills minMax[0] and minMax[1] with the band's smallest and largest value.</summary>
        public void ComputeRasterMinMax(double[] minMax, int approxOk) => _ = GdalNative.GDALComputeRasterMinMax(Handle, approxOk, minMax);

        public void GetNoDataValue(out double value, out int hasValue) => value = GdalNative.GDALGetRasterNoDataValue(Handle, out hasValue);

        public CPLErr SetMetadataItem(string name, string value, string domain) => (CPLErr)GdalNative.GDALSetMetadataItem(Handle, name, value, domain);

        public CPLErr ReadRaster(int xOff, int yOff, int xSize, int ySize, double[] buffer, int bufXSize, int bufYSize, int pixelSpace, int lineSpace)
            => IO(0, xOff, yOff, xSize, ySize, buffer, bufXSize, bufYSize, DataType.GDT_Float64, pixelSpace, lineSpace);

        public CPLErr ReadRaster(int xOff, int yOff, int xSize, int ySize, float[] buffer, int bufXSize, int bufYSize, int pixelSpace, int lineSpace)
            => IO(0, xOff, yOff, xSize, ySize, buffer, bufXSize, bufYSize, DataType.GDT_Float32, pixelSpace, lineSpace);

        public CPLErr WriteRaster(int xOff, int yOff, int xSize, int ySize, float[] buffer, int bufXSize, int bufYSize, int pixelSpace, int lineSpace)
            => IO(1, xOff, yOff, xSize, ySize, buffer, bufXSize, bufYSize, DataType.GDT_Float32, pixelSpace, lineSpace);

        private CPLErr IO(int write, int xOff, int yOff, int xSize, int ySize, Array buffer, int bufXSize, int bufYSize, DataType type, int pixelSpace, int lineSpace)
        {
            GCHandle pin = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return (CPLErr)GdalNative.GDALRasterIO(Handle, write, xOff, yOff, xSize, ySize, pin.AddrOfPinnedObject(), bufXSize, bufYSize, (int)type, pixelSpace, lineSpace);
            }
            finally
            {
                pin.Free();
            }
        }
    }

    /// <summary>The GDAL C functions the classes above call.</summary>
    internal static class GdalNative
    {
        internal const string Lib = "libgdal.so.32";

        internal static string Str(IntPtr text) => text == IntPtr.Zero ? null : Marshal.PtrToStringAnsi(text);

        /// <summary>Builds a GDAL string list (char**) for the call and frees it after.</summary>
        internal static IntPtr WithList(string[] items, Func<IntPtr, IntPtr> call)
        {
            IntPtr list = IntPtr.Zero;
            foreach (string item in items ?? new string[0]) list = CSLAddString(list, item);
            try
            {
                return call(list);
            }
            finally
            {
                CSLDestroy(list);
            }
        }

        internal static void ThrowIfNull(IntPtr handle)
        {
            if (handle == IntPtr.Zero) throw new ApplicationException(Str(CPLGetLastErrorMsg()));
        }

        [DllImport(Lib)] internal static extern IntPtr CSLAddString(IntPtr list, string item);
        [DllImport(Lib)] internal static extern void CSLDestroy(IntPtr list);
        [DllImport(Lib)] internal static extern IntPtr CPLGetLastErrorMsg();
        [DllImport(Lib)] internal static extern void CPLSetConfigOption(string key, string value);
        [DllImport(Lib)] internal static extern void GDALAllRegister();
        [DllImport(Lib)] internal static extern IntPtr GDALVersionInfo(string request);
        [DllImport(Lib)] internal static extern IntPtr GDALOpen(string path, int access);
        [DllImport(Lib)] internal static extern void GDALClose(IntPtr dataset);
        [DllImport(Lib)] internal static extern IntPtr GDALGetDriverByName(string name);
        [DllImport(Lib)] internal static extern IntPtr GDALCreate(IntPtr driver, string path, int xSize, int ySize, int bands, int type, IntPtr options);
        [DllImport(Lib)] internal static extern IntPtr GDALCreateCopy(IntPtr driver, string path, IntPtr source, int strict, IntPtr options, Gdal.GDALProgressFuncDelegate progress, IntPtr data);
        [DllImport(Lib)] internal static extern int GDALGetRasterXSize(IntPtr dataset);
        [DllImport(Lib)] internal static extern int GDALGetRasterYSize(IntPtr dataset);
        [DllImport(Lib)] internal static extern int GDALGetRasterCount(IntPtr dataset);
        [DllImport(Lib)] internal static extern IntPtr GDALGetRasterBand(IntPtr dataset, int index);
        [DllImport(Lib)] internal static extern int GDALGetGeoTransform(IntPtr dataset, [Out] double[] transform);
        [DllImport(Lib)] internal static extern int GDALSetGeoTransform(IntPtr dataset, double[] transform);
        [DllImport(Lib)] internal static extern IntPtr GDALGetProjectionRef(IntPtr dataset);
        [DllImport(Lib)] internal static extern int GDALSetProjection(IntPtr dataset, string wkt);
        [DllImport(Lib)] internal static extern int GDALAddBand(IntPtr dataset, int type, IntPtr options);
        [DllImport(Lib)] internal static extern void GDALFlushCache(IntPtr dataset);
        [DllImport(Lib)] internal static extern int GDALGetRasterBandXSize(IntPtr band);
        [DllImport(Lib)] internal static extern int GDALGetRasterBandYSize(IntPtr band);
        [DllImport(Lib)] internal static extern int GDALGetRasterDataType(IntPtr band);
        [DllImport(Lib)] internal static extern int GDALComputeRasterMinMax(IntPtr band, int approxOk, [Out] double[] minMax);
        [DllImport(Lib)] internal static extern double GDALGetRasterNoDataValue(IntPtr band, out int success);
        [DllImport(Lib)] internal static extern int GDALSetMetadataItem(IntPtr item, string name, string value, string domain);
        [DllImport(Lib)] internal static extern int GDALRasterIO(IntPtr band, int write, int xOff, int yOff, int xSize, int ySize, IntPtr buffer, int bufXSize, int bufYSize, int type, int pixelSpace, int lineSpace);
        [DllImport(Lib)] internal static extern IntPtr GDALWarpAppOptionsNew(IntPtr args, IntPtr forBinary);
        [DllImport(Lib)] internal static extern void GDALWarpAppOptionsFree(IntPtr options);
        [DllImport(Lib)] internal static extern void GDALWarpAppOptionsSetProgress(IntPtr options, Gdal.GDALProgressFuncDelegate progress, IntPtr data);
        [DllImport(Lib)] internal static extern IntPtr GDALWarp(string destination, IntPtr destinationDataset, int sourceCount, IntPtr[] sources, IntPtr options, out int usageError);
        [DllImport(Lib)] internal static extern IntPtr GDALGridOptionsNew(IntPtr args, IntPtr forBinary);
        [DllImport(Lib)] internal static extern void GDALGridOptionsFree(IntPtr options);
        [DllImport(Lib)] internal static extern void GDALGridOptionsSetProgress(IntPtr options, Gdal.GDALProgressFuncDelegate progress, IntPtr data);
        [DllImport(Lib)] internal static extern IntPtr GDALGrid(string destination, IntPtr source, IntPtr options, out int usageError);
        [DllImport(Lib)] internal static extern int GDALContourGenerate(IntPtr band, double interval, double baseLevel, int fixedLevelCount, double[] fixedLevels, int useNoData, double noDataValue, IntPtr layer, int idField, int elevField, Gdal.GDALProgressFuncDelegate progress, IntPtr data);
    }
}
