using System.Collections.Generic;
using CYLAVIO;
using CYLAVIO.Models.Carto;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Carto_fncntns
    {
        // The sheets the boundary touches and all sheets of the grid over the extents, the paper
        // size turned into model units by the view's own factor 1000 / scale (as for newLayout).
        internal static int[] getSheetsOrthoganal(TBLR bounds, double pageHeight, double pageWidth, double mapScale, ObjectId boundaryId)
        {
            double factor = 1000 / mapScale;
            List<double> counts = GEOM.getSheetCount(new Point3d(bounds.left, bounds.bottom, 0), new Point3d(bounds.right, bounds.top, 0), pageWidth / factor, pageHeight / factor, boundaryId);
            return new[] { (int)counts[2], (int)(counts[0] * counts[1]) };
        }
    }
}
