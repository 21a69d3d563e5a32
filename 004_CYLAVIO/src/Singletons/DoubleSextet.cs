/*
 * Groups six double fields into one struct that is copied whenever it is assigned.
 */
namespace Singletons
{
	internal struct DoubleSextet
	{
		public double Value1;

		public double Value2;

		public double Value3;

		public double Value4;

		public double Value5;

		public double Value6;
	}
}
