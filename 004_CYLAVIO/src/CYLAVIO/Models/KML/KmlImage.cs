/*
 * Describes an image to place on a map, either as a lat/lon bounding box taken from lower-left and
 * upper-right corners or as four explicit corners.
 */
using CYLAVIO.Models.Geodetic;


namespace CYLAVIO.Models.KML
{
	public class KmlImage
	{
		public KmlImage(string name, string imageFile)
        {
			this.name = name;
			this.imageName = imageFile;
        }
		public double north { get; set; }
		public double south { get; set; }
		public double east { get; set; }
		public double west { get; set; }
		public string name { get; set; }
		public string imageName { get; set; }
		/// <summary>
		/// West and south come from the lower-left corner, and east and north from the upper-right;
		/// swapping the arguments gives a box with west east of east.
		/// </summary>
		public void setExtents(LatLon ll, LatLon ur)
        {
			west = ll.lon;
			east = ur.lon;
			north = ur.lat;
			south = ll.lat;
        }
	}
	public class KmlImageNew
	{
		public KmlImageNew(string name, string imageFile)
		{
			this.name = name;
			this.imageName = imageFile;
		}
		public LatLon Corner1 { get; set; }
		public LatLon Corner2 { get; set; }
		public LatLon Corner3 { get; set; }
		public LatLon Corner4 { get; set; }
		public string name { get; set; }
		public string imageName { get; set; }
		/// <summary>
		/// Corners are stored in the order passed; nothing here checks or reorders them.
		/// </summary>
		public void setExtents(LatLon ll1, LatLon ll2, LatLon ll3, LatLon ll4)
        {
			this.Corner1 = ll1;
			this.Corner2 = ll2;
			this.Corner3 = ll3;
			this.Corner4 = ll4;
		}
	}
}
