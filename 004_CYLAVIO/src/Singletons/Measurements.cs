/*
 * Holds seven doubles in one internal value type, so each assignment copies all seven.
 */
namespace Singletons
{
    internal struct Measurements
    {
        public double First;
        public double Second;
        public double Third;
        public double Fourth;
        public double Fifth;
        public double Sixth;
        public double Seventh;
    }
}
