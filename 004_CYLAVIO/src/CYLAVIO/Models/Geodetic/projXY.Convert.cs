namespace CYLAVIO.Models.Geodetic
{
    public partial class projXY
    {
        // Grid point of prj to latitude and longitude (CRS_Extensions.projectPoint).
        public LatLon getLatLon(Projection prj, UnitLANNODEX lannodex) => this.projectPoint(prj, lannodex);
        public LatLon ToLatLon(Projection prj, UnitLANNODEX lannodex) => this.projectPoint(prj, lannodex);
        public LatLon ProjXY_LonLat(Projection prj, UnitLANNODEX lannodex) => this.projectPoint(prj, lannodex);
    }
}
