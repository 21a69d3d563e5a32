/*
 * Holds a named line as geographic LatLon points and converts them to projected drawing
 * coordinates, recording the converted line's length along the way. getPoint3DCollection must run
 * before length is read, since nothing else here assigns it.
 */
using System.Collections.Generic;

using SharpKml.Base;

using Teigha.Geometry;

using CYLAVIO.Models.Geodetic;

namespace CYLAVIO.Models.KML
{
    public class KML_Polyline
    {
        public KML_Polyline()
        {
            this.Name = "";
        }

        public KML_Polyline(string Name)
        {
            this.Name = Name;
        }

        public string Name { get; set; }
        public List<LatLon> LatLons = new List<LatLon>();

        public Teigha.Geometry.Point3dCollection getPoint3DCollection(Projection prj, UnitLANNODEX lannodex)
        {
            Teigha.Geometry.Point3dCollection ppcol = new Teigha.Geometry.Point3dCollection();

            foreach (LatLon c in LatLons)
            {
                Ellipsoid e = Ellipsoid.GetGRS80();
                var projxy = c.toPointXY(e, new TRF(Ellipsoid.projWGS84), prj, lannodex);

                Point3d ibpt = new Point3d();
                // Height is cast to double and kept as Z, while X and Y come from the projection.
                ibpt = new Point3d(projxy.X, projxy.Y, (double)c.Height);

                int pt = ppcol.Add(ibpt);

            }

            // A temporary polyline is built only to measure length, and the finally block disposes
            // it even if reading Length throws.
            Teigha.DatabaseServices.Polyline pl = GetPolyline.getPolylineFromPoint3DCollection(ppcol);

            try
            {
                this.length = pl.Length;
            }
            finally
            {
                if (pl != null) pl.Dispose();
            }

            return ppcol;
        }
        public SharpKml.Base.Color32 clr { get; set; }
        public double length { get; set; }
    }
}
