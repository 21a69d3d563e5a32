// Stand-in for the CAD host's API (Teigha.Geometry): the tolerances that geometric comparisons use.
namespace Teigha.Geometry
{
    public struct Tolerance
    {
        public Tolerance(double equalVector, double equalPoint)
        {
            EqualVector = equalVector;
            EqualPoint = equalPoint;
        }

        public double EqualVector { get; }
        public double EqualPoint { get; }

        public static Tolerance Global { get; } = new Tolerance(1e-12, 1e-10);
    }
}
