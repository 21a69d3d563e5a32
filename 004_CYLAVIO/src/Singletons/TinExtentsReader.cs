using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TinExtentsReader
    {
        // The lowest and highest elevation that the surface entity carries in its TIN extended data
        // (application name, surface name, lowest, highest), as the TIN commands write it.
        internal static (double, double) Read(ObjectId surfaceId)
        {
            TypedValue[] values = surfaceId.GetObject(OpenMode.ForRead).GetXDataForApplication(CYLAVIO.Settings.XdataApps.xDataTinApp).AsArray();
            return (System.Convert.ToDouble(values[2].Value), System.Convert.ToDouble(values[3].Value));
        }
    }
}
