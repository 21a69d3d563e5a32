namespace CYLAVIO.Models.Geodetic
{
    public partial class Ellipsoid
    {
        // UTM projection on this ellipsoid.
        public projectUTM getProjection() => new projectUTM(this);
    }
}
