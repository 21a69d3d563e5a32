// Stand-in for the GdalConfiguration helper that ships with the GDAL C# bindings (called as
// LANTERIX.GdalConfiguration), which NuGet doesn't serve here. Written from its caller: it points
// GDAL at its data folder and registers the raster and vector drivers.
using System;
using System.IO;
using OSGeo.GDAL;

namespace LANTERIX
{
    public static class GdalConfiguration
    {
        /// <summary>Sets GDAL_DATA (unless the environment sets it) to Debian's gdal-data folder,
        /// then registers GDAL's raster drivers.</summary>
        public static void ConfigureGdal()
        {
            string dataPath = "/usr/share/gdal";
            if (Environment.GetEnvironmentVariable("GDAL_DATA") == null && Directory.Exists(dataPath))
            {
                GdalNative.CPLSetConfigOption("GDAL_DATA", dataPath);
            }
            Gdal.AllRegister();
        }

        /// <summary>Registers GDAL's vector (OGR) drivers.</summary>
        public static void ConfigureOgr()
        {
            OSGeo.OGR.Ogr.RegisterAll();
        }
    }
}
