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
    }
}
