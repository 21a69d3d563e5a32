using Teigha.Geometry;

namespace CYLAVIO.Models.Topography
{
    /// <summary>
    /// Represents a single entity in a Triangulated Irregular Network [TIN].
    /// </summary>
    public class TinPoint
    {
        #region Data Members
        /// <summary>
        /// Represents the spatial location of this <see cref="TinPoint"/> in Cartesian space.
        /// </summary>
        public Teigha.Geometry.Point3d Position { get; set; }

        /// <summary>
        /// Represents an identifying number for this <see cref="TinPoint"/>.
        /// </summary>
        public int Id;
        #endregion

        #region Constructors
        /// <summary>
        /// Initialises a <see cref="TinPoint"/> to describe a point within the Triangulated Irregular Network [TIN].
        /// </summary>
        /// <param name="p">The spatial location of the point.</param>
        /// <param name="ID">The identifying number of the point.</param>
        public TinPoint(Point3d p, int ID)
        {
            // The identifier is stored as given, with no check for uniqueness or sign, so
            // duplicate, zero or negative values are accepted and any such rule must be enforced
            // by whoever builds the network.
            this.Id = ID;
            // The position is likewise taken unvalidated, and both members stay publicly writable
            // after construction.
            Position = p;
        }
        #endregion
    }
}
