using CYLAVIO.Models.Geodetic;

namespace CYLAVIO.Models
{
    public partial class Projection
    {
        /// <summary>Projects a grid point of this system to latitude and longitude.</summary>
        public LatLon projGetLoc(projXY xy, UnitLANNODEX lannodex) => xy.projectPoint(this, lannodex);

        /// <summary>Projects latitude and longitude on the datum of trf onto this system's grid.</summary>
        public projXY FromGeodetic(TRF trf, LatLon ll, UnitLANNODEX lannodex) =>
            ll.convertLatLonToProj(new Ellipsoid(Ellipsoid.Models.WGS84), trf, this, lannodex);
    }
}
