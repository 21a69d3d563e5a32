using System.Drawing;

namespace CYLAVIO {
    /// <summary>
    /// Holds one colour set; the parameterless constructor leaves all three colours at Color.Empty
    /// until assigned.
    /// </summary>
    public class Theme {
		// Constructor
		public Theme() { }
		// Overloaded constructor
		public Theme(Color foregroundColor, Color backgroundColor, Color alternatingRowColor) {
			this.ForegroundColor = foregroundColor;
			this.BackgroundColor = backgroundColor;
			this.AlternatingRowColor = alternatingRowColor;

		}


		// Properties
		public Color ForegroundColor {
			get; set;
		}
		public Color BackgroundColor {
			get; set;
		}
		public Color AlternatingRowColor {
			get; set;
		}

		// The colours of the palette windows: light, dark, alternating rows, marked rows.
		public static Color PrimaryColor = Color.White;
		public static Color SecondaryColor = Color.FromArgb(45, 45, 48);
		public static Color ContrastColor = Color.LightGray;
		public static Color HighlightColor = Color.Gold;

		// The colours under the names the forms use.
		public Color BackColor => BackgroundColor;
		public Color ForeColor => ForegroundColor;
    }
}
