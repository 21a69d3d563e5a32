/*
 * Turns a raster grid cell into a 3D point made from its x, y and z fields.
 */
using CYLAVIO.Models.Raster;
using Teigha.Geometry;

namespace CYLAVIO.Extensions
{
    public static class RasterGridExtensions
    {
        public static Point3d toPoint3d(this cell cell)
        {
            return new Point3d(cell.x, cell.y, cell.z);
        }
    }
}
