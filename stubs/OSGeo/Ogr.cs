// Stand-in for the OGR vector part of the OSGeo C# bindings (namespace OSGeo.OGR), which NuGet
// doesn't serve here. Written from the project's callers; every member hands the work to GDAL's
// own C library (Debian's libgdal.so.32) through P/Invoke.
using System;
using System.Runtime.InteropServices;
using OSGeo.GDAL;

namespace OSGeo.OGR
{
    public enum wkbGeometryType
    {
        wkbPoint = 1, wkbLineString = 2, wkbPolygon = 3, wkbMultiPoint = 4, wkbMultiLineString = 5, wkbMultiPolygon = 6, wkbLinearRing = 101,
        wkbPoint25D = unchecked((int)0x80000001), wkbLineString25D = unchecked((int)0x80000002), wkbPolygon25D = unchecked((int)0x80000003),
        wkbMultiPoint25D = unchecked((int)0x80000004), wkbMultiLineString25D = unchecked((int)0x80000005), wkbMultiPolygon25D = unchecked((int)0x80000006),
        wkbPointM = 2001, wkbLineStringM = 2002, wkbPolygonM = 2003, wkbMultiPointM = 2004, wkbMultiLineStringM = 2005, wkbMultiPolygonM = 2006,
        wkbPointZM = 3001, wkbLineStringZM = 3002, wkbPolygonZM = 3003, wkbMultiPointZM = 3004, wkbMultiLineStringZM = 3005, wkbMultiPolygonZM = 3006
    }

    public enum FieldType { OFTReal = 2 }

    public static class Ogr
    {
        public static void RegisterAll() => OgrNative.OGRRegisterAll();

        public static Driver GetDriverByName(string name)
        {
            IntPtr handle = OgrNative.OGRGetDriverByName(name);
            return handle == IntPtr.Zero ? null : new Driver(handle);
        }
    }

    public class Driver
    {
        internal readonly IntPtr Handle;

        internal Driver(IntPtr handle) { Handle = handle; }

        public DataSource CreateDataSource(string path, string[] options)
            => DataSource.Wrap(GdalNative.WithList(options, list => OgrNative.OGR_Dr_CreateDataSource(Handle, path, list)));
    }

    public class DataSource : IDisposable
    {
        internal IntPtr Handle;

        internal DataSource(IntPtr handle) { Handle = handle; }

        internal static DataSource Wrap(IntPtr handle) => handle == IntPtr.Zero ? null : new DataSource(handle);

        public static HandleRef getCPtr(DataSource dataSource) => new HandleRef(dataSource, dataSource == null ? IntPtr.Zero : dataSource.Handle);

        public int GetLayerCount() => OgrNative.OGR_DS_GetLayerCount(Handle);

        public Layer GetLayerByName(string name) => Layer.Wrap(OgrNative.OGR_DS_GetLayerByName(Handle, name));

        public int DeleteLayer(int index) => OgrNative.OGR_DS_DeleteLayer(Handle, index);

        public Layer CreateLayer(string name, OSGeo.OSR.SpatialReference srs, wkbGeometryType type, string[] options)
            => Layer.Wrap(GdalNative.WithList(options, list => OgrNative.OGR_DS_CreateLayer(Handle, name, srs == null ? IntPtr.Zero : srs.Handle, (int)type, list)));

        /// <summary>Closes the data source, writing what it holds.</summary>
        public void Dispose()
        {
            if (Handle != IntPtr.Zero) OgrNative.OGR_DS_Destroy(Handle);
            Handle = IntPtr.Zero;
        }
    }

    /// <summary>A layer belongs to its data source, which frees it.</summary>
    public class Layer : IDisposable
    {
        internal IntPtr Handle;

        internal Layer(IntPtr handle) { Handle = handle; }

        internal static Layer Wrap(IntPtr handle) => handle == IntPtr.Zero ? null : new Layer(handle);

        public int CreateField(FieldDefn field, int approxOk) => OgrNative.OGR_L_CreateField(Handle, field.Handle, approxOk);

        public int CreateFeature(Feature feature) => OgrNative.OGR_L_CreateFeature(Handle, feature.Handle);

        public FeatureDefn GetLayerDefn() => new FeatureDefn(OgrNative.OGR_L_GetLayerDefn(Handle));

        public OSGeo.OSR.SpatialReference GetSpatialRef()
        {
            IntPtr srs = OgrNative.OGR_L_GetSpatialRef(Handle);
            return srs == IntPtr.Zero ? null : new OSGeo.OSR.SpatialReference(srs);
        }

        public long GetFeatureCount(int force) => OgrNative.OGR_L_GetFeatureCount(Handle, force);

        public void ResetReading() => OgrNative.OGR_L_ResetReading(Handle);

        /// <summary>The next feature, owned by the caller; null after the last.</summary>
        public Feature GetNextFeature()
        {
            IntPtr feature = OgrNative.OGR_L_GetNextFeature(Handle);
            return feature == IntPtr.Zero ? null : new Feature(feature);
        }

        public void Dispose() => Handle = IntPtr.Zero;
    }

    public class FieldDefn : IDisposable
    {
        internal IntPtr Handle;

        private readonly bool ownsHandle;

        public FieldDefn(string name, FieldType type)
        {
            Handle = OgrNative.OGR_Fld_Create(name, (int)type);
            ownsHandle = true;
        }

        public void Dispose()
        {
            if (ownsHandle && Handle != IntPtr.Zero) OgrNative.OGR_Fld_Destroy(Handle);
            Handle = IntPtr.Zero;
        }
    }

    public class FeatureDefn
    {
        internal readonly IntPtr Handle;

        public FeatureDefn(string name) { Handle = OgrNative.OGR_FD_Create(name); }

        internal FeatureDefn(IntPtr handle) { Handle = handle; }
    }

    public class Feature : IDisposable
    {
        internal IntPtr Handle;

        internal Feature(IntPtr handle) { Handle = handle; }

        public Feature(FeatureDefn definition) { Handle = OgrNative.OGR_F_Create(definition.Handle); }

        /// <summary>Stores a copy of the geometry in the feature.</summary>
        public int SetGeometry(Geometry geometry) => OgrNative.OGR_F_SetGeometry(Handle, geometry == null ? IntPtr.Zero : geometry.Handle);

        /// <summary>The feature's own geometry (not a copy); null when it has none.</summary>
        public Geometry GetGeometryRef() => Geometry.Wrap(OgrNative.OGR_F_GetGeometryRef(Handle), false);

        public void SetField(string name, double value) => OgrNative.OGR_F_SetFieldDouble(Handle, OgrNative.OGR_F_GetFieldIndex(Handle, name), value);

        public double GetFieldAsDouble(int index) => OgrNative.OGR_F_GetFieldAsDouble(Handle, index);

        public void Dispose()
        {
            if (Handle != IntPtr.Zero) OgrNative.OGR_F_Destroy(Handle);
            Handle = IntPtr.Zero;
        }
    }

    public class Geometry : IDisposable
    {
        internal IntPtr Handle;
        private readonly bool ownsHandle;

        public Geometry(wkbGeometryType type) : this(OgrNative.OGR_G_CreateGeometry((int)type), true)
        {
        }

        internal Geometry(IntPtr handle, bool ownsHandle)
        {
            Handle = handle;
            this.ownsHandle = ownsHandle;
        }

        internal static Geometry Wrap(IntPtr handle, bool owns) => handle == IntPtr.Zero ? null : new Geometry(handle, owns);

        public void AddPoint(double x, double y, double z) => OgrNative.OGR_G_AddPoint(Handle, x, y, z);

        public void AddPoint_2D(double x, double y) => OgrNative.OGR_G_AddPoint_2D(Handle, x, y);

        public void SetPoint(int index, double x, double y, double z) => OgrNative.OGR_G_SetPoint(Handle, index, x, y, z);

        /// <summary>Adds a copy of the geometry (a ring to a polygon, a part to a collection).</summary>
        public int AddGeometry(Geometry other) => OgrNative.OGR_G_AddGeometry(Handle, other.Handle);

        public int GetPointCount() => OgrNative.OGR_G_GetPointCount(Handle);

        public double GetZ(int index) => OgrNative.OGR_G_GetZ(Handle, index);

        /// <summary>Fills point[0..2] with the vertex's x, y and z.</summary>
        public void GetPoint(int index, double[] point) => OgrNative.OGR_G_GetPoint(Handle, index, out point[0], out point[1], out point[2]);

        public Geometry ConvexHull() => Wrap(OgrNative.OGR_G_ConvexHull(Handle), true);

        public Geometry Intersection(Geometry other) => Wrap(OgrNative.OGR_G_Intersection(Handle, other.Handle), true);

        public bool Contains(Geometry other) => OgrNative.OGR_G_Contains(Handle, other.Handle) != 0;

        public bool IsEmpty() => OgrNative.OGR_G_IsEmpty(Handle) != 0;

        public void Dispose()
        {
            if (ownsHandle && Handle != IntPtr.Zero) OgrNative.OGR_G_DestroyGeometry(Handle);
            Handle = IntPtr.Zero;
        }
    }

    /// <summary>The OGR C functions the classes above call.</summary>
    internal static class OgrNative
    {
        private const string Lib = GdalNative.Lib;

        [DllImport(Lib)] internal static extern void OGRRegisterAll();
        [DllImport(Lib)] internal static extern IntPtr OGRGetDriverByName(string name);
        [DllImport(Lib)] internal static extern IntPtr OGR_Dr_CreateDataSource(IntPtr driver, string path, IntPtr options);
        [DllImport(Lib)] internal static extern int OGR_DS_GetLayerCount(IntPtr dataSource);
        [DllImport(Lib)] internal static extern IntPtr OGR_DS_GetLayerByName(IntPtr dataSource, string name);
        [DllImport(Lib)] internal static extern int OGR_DS_DeleteLayer(IntPtr dataSource, int index);
        [DllImport(Lib)] internal static extern IntPtr OGR_DS_CreateLayer(IntPtr dataSource, string name, IntPtr srs, int type, IntPtr options);
        [DllImport(Lib)] internal static extern void OGR_DS_Destroy(IntPtr dataSource);
        [DllImport(Lib)] internal static extern int OGR_L_CreateField(IntPtr layer, IntPtr field, int approxOk);
        [DllImport(Lib)] internal static extern int OGR_L_CreateFeature(IntPtr layer, IntPtr feature);
        [DllImport(Lib)] internal static extern IntPtr OGR_L_GetLayerDefn(IntPtr layer);
        [DllImport(Lib)] internal static extern IntPtr OGR_L_GetSpatialRef(IntPtr layer);
        [DllImport(Lib)] internal static extern int OGR_G_GetPointCount(IntPtr geometry);
        [DllImport(Lib)] internal static extern double OGR_G_GetZ(IntPtr geometry, int index);
        [DllImport(Lib)] internal static extern void OGR_G_GetPoint(IntPtr geometry, int index, out double x, out double y, out double z);
        [DllImport(Lib)] internal static extern long OGR_L_GetFeatureCount(IntPtr layer, int force);
        [DllImport(Lib)] internal static extern void OGR_L_ResetReading(IntPtr layer);
        [DllImport(Lib)] internal static extern IntPtr OGR_L_GetNextFeature(IntPtr layer);
        [DllImport(Lib)] internal static extern IntPtr OGR_Fld_Create(string name, int type);
        [DllImport(Lib)] internal static extern void OGR_Fld_Destroy(IntPtr field);
        [DllImport(Lib)] internal static extern IntPtr OGR_FD_Create(string name);
        [DllImport(Lib)] internal static extern IntPtr OGR_F_Create(IntPtr definition);
        [DllImport(Lib)] internal static extern void OGR_F_Destroy(IntPtr feature);
        [DllImport(Lib)] internal static extern int OGR_F_SetGeometry(IntPtr feature, IntPtr geometry);
        [DllImport(Lib)] internal static extern IntPtr OGR_F_GetGeometryRef(IntPtr feature);
        [DllImport(Lib)] internal static extern int OGR_F_GetFieldIndex(IntPtr feature, string name);
        [DllImport(Lib)] internal static extern void OGR_F_SetFieldDouble(IntPtr feature, int index, double value);
        [DllImport(Lib)] internal static extern double OGR_F_GetFieldAsDouble(IntPtr feature, int index);
        [DllImport(Lib)] internal static extern IntPtr OGR_G_CreateGeometry(int type);
        [DllImport(Lib)] internal static extern void OGR_G_DestroyGeometry(IntPtr geometry);
        [DllImport(Lib)] internal static extern void OGR_G_AddPoint(IntPtr geometry, double x, double y, double z);
        [DllImport(Lib)] internal static extern void OGR_G_AddPoint_2D(IntPtr geometry, double x, double y);
        [DllImport(Lib)] internal static extern void OGR_G_SetPoint(IntPtr geometry, int index, double x, double y, double z);
        [DllImport(Lib)] internal static extern int OGR_G_AddGeometry(IntPtr geometry, IntPtr other);
        [DllImport(Lib)] internal static extern IntPtr OGR_G_ConvexHull(IntPtr geometry);
        [DllImport(Lib)] internal static extern IntPtr OGR_G_Intersection(IntPtr geometry, IntPtr other);
        [DllImport(Lib)] internal static extern int OGR_G_Contains(IntPtr geometry, IntPtr other);
        [DllImport(Lib)] internal static extern int OGR_G_IsEmpty(IntPtr geometry);
    }
}
