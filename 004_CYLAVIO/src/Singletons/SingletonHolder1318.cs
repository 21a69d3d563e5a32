using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class SingletonHolder1318
    {
        internal static GradientLegend CreateGradientLegend(string heading, double min, double max) => new GradientLegend(heading, min, max);
    }
}
