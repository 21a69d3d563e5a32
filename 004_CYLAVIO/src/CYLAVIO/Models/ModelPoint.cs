/*
 * A point with x and y, plus optional distance, length, elevation, code, ID, elevation text and
 * bulge values. D, L and Z are aliases over the Distance, Length and ZCoordinate fields, so both
 * names read and write the same value.
 */
namespace CYLAVIO.Models
{
	public class ModelPoint
	{
		public double x;

		public double y;

		public double Distance;

		public double Length;

		public double ZCoordinate;

		public string code { get; set; }

		public string PID { get; set; }

		public string txtElevation { get; set; }

		public double bulge { get; set; }

		public double prvBulge { get; set; }

		public ModelPoint()
		{
		}

		/// <summary>
		/// Leaves ZCoordinate at 0; use the three-argument form for elevation.
		/// </summary>
		public ModelPoint(double x1, double y1)
		{
			x = x1;
			y = y1;
		}

		public ModelPoint(double x1, double y1, double z1)
		{
			x = x1;
			y = y1;
			ZCoordinate = z1;
		}

		/// <summary>Other names the callers use: D the offset distance, L the length along, Z the elevation.</summary>
		public double D { get => Distance; set => Distance = value; }

		public double L { get => Length; set => Length = value; }

		public double Z { get => ZCoordinate; set => ZCoordinate = value; }

		/// <summary>
		/// Same effect as assigning Z or ZCoordinate.
		/// </summary>
		public void setZ(double z)
		{
			ZCoordinate = z;
		}

		public void setBulge(double b)
		{
			Singletons.ModelPointBulgeAssigner.Apply(this, b);
		}
	}
}
