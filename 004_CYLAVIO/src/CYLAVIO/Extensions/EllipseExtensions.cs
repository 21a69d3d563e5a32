/*
 * Converts an ellipse to a polyline by approximating its spline form, then casting the result to
 * Polyline.
 */
using Teigha.Geometry;
using Teigha.DatabaseServices;

using LanlaZa.EditorInput;

namespace CYLAVIO.Extensions
{
    public static class EllipseExtensions
    {
        public static Polyline Ellipse2Polyline(this Ellipse c)
        {
            Polyline p = new Polyline();
            p = (Polyline)(c.Spline.ToPolyline());
            return p;
        }
    }
}
