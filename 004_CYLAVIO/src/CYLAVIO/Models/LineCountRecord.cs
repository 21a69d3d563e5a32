/*
 * A record of one color, layer, line type and scale. The constructor never sets totalLength, so it
 * starts at 0.
 */
namespace CYLAVIO.Models
{
	public class LineCountRecord
	{
		public int color;

		public string layerName;

		public string lineTypeName;

		public double linetypeScale;

		public double totalLength;

		public LineCountRecord(int c, string lName, string ltName, double ltScale)
		{
			color = c;
			layerName = lName;
			lineTypeName = ltName;
			linetypeScale = ltScale;
		}
	}
}
