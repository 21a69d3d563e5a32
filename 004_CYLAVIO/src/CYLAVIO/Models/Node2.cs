/*
 * A node with an id, a flag and x, y, z coordinates, set through helper calls in the constructors.
 * X, Y and Z are read-only aliases of the lowercase properties.
 */
namespace CYLAVIO.Models
{
	public class Node2
	{
		public int id { get; set; }

		public double x { get; set; }

		public double y { get; set; }

		public double z { get; set; }

		public int flag { get; set; }

		/// <summary>The coordinates under the names other callers use.</summary>
		public double X => x;

		public double Y => y;

		public double Z => z;

		public Node2(int idd, double xx, double yy, double zz, int fl)
		{
			Singletons.Node2IdSetter.Apply(this, idd);
			Singletons.MeshNodeXSetter.Apply(this, xx);
			Singletons.Node2YSetter.Apply(this, yy);
			Singletons.NodeElevationSetter.Apply(this, zz);
			Singletons.Node2FlagSetter.Apply(this, fl);
		}

		/// <summary>
		/// Sets only coordinates, so id and flag stay 0.
		/// </summary>
		public Node2(double xx, double yy, double zz)
		{
			Singletons.MeshNodeXSetter.Apply(this, xx);
			Singletons.Node2YSetter.Apply(this, yy);
			Singletons.NodeElevationSetter.Apply(this, zz);
		}
	}
}
