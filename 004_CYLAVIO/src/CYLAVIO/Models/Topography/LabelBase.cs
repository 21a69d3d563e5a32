/*
 * Topography label models: an abstract base holds a layer name and a decimal-place count, and each
 * subclass stores one value and builds a Dutch display string in GetDisplayInfo. Values are
 * formatted with a fixed-point pattern built from DecimalPlaces. RDLabel can also write its
 * chainage as kilometres and metres. profilePoint is a separate plain holder for one position
 * along a profile.
 */
namespace CYLAVIO.Models.Topography
{
    // Base class for label types
    public abstract class LabelBase
    {
        public string Layer { get; set; }
        public int DecimalPlaces { get; set; }

        public LabelBase(string layer, int decimalPlaces = 2)
        {
            Layer = layer;
            DecimalPlaces = decimalPlaces;
        }

        /// <summary>
        /// Each subclass builds its text from Layer and its own value, formatted with DecimalPlaces
        /// wherever it applies.
        /// </summary>
        public abstract string GetDisplayInfo();
    }

    public class RDLabel : LabelBase
    {
        public double ChaingeValue { get; set; }

        public RDLabel(string layer, double chaingeValue, int decimalPlaces = 2) : base(layer, decimalPlaces)
        {
            ChaingeValue = chaingeValue;
        }

        public string GetFormattedChainge(bool usePlusFormat)
        {
            if (usePlusFormat)
            {
                double value = ChaingeValue;
                // Fixed-point with DecimalPlaces digits, e.g. 1234.567 with 2 gives "1234.57"; the
                // decimal separator follows the current culture.
                return value.ToString($"F{DecimalPlaces}");
            } 
            // Integer casts truncate rather than round, and DecimalPlaces is not used here:
            // 1234.567 gives 1 and 234, so "1k234"; 1005 gives "1k005" because D3 pads to three
            // digits.
            int kilometers = (int)(ChaingeValue / 1000);
            int meters = (int)(ChaingeValue % 1000);
            return $"{kilometers}k{meters:D3}";
        }

        public override string GetDisplayInfo()
        {
            // The display text always uses the kilometre form, never the plain number.
            return $"Laag: {Layer}, Km: {GetFormattedChainge(false)}";
        }
    }


    public class ElevationLabel : LabelBase
    {
        public double ElevationValue { get; set; }

        public ElevationLabel(string layer, double elevationValue, int decimalPlaces = 2) : base(layer, decimalPlaces)
        {
            ElevationValue = elevationValue;
        }

        public override string GetDisplayInfo()
        {
            return $"Laag: {Layer}, Hoogte: {ElevationValue.ToString($"F{DecimalPlaces}")} m NAP";
        }
    }
    

    public class SlopeLabel : LabelBase
    {
        public double SlopePercentage { get; set; }

        public SlopeLabel(string layer, double slopePercentage, int decimalPlaces = 2) : base(layer, decimalPlaces)
        {
            SlopePercentage = slopePercentage;
        }

        public override string GetDisplayInfo()
        {
            // The stored value is printed as is, with no scaling, and labelled with the unit m/m.
            return $"Laag: {Layer}, Helling: {SlopePercentage.ToString($"F{DecimalPlaces}")} m/m";
        }
    }

    public class VerticalElevationLabel : LabelBase
    {
        public double ElevationValue { get; set; }

        public VerticalElevationLabel(string layer, double elevationValue, int decimalPlaces = 2) : base(layer, decimalPlaces)
        {
            ElevationValue = elevationValue;
        }

        public override string GetDisplayInfo()
        {
            // Gives the same text as ElevationLabel; only the class type tells the two apart.
            return $"Laag: {Layer}, Hoogte: {ElevationValue.ToString($"F{DecimalPlaces}")} m NAP";
        }
    }

    //
    // Summary:
    //     Point of a profile
    public class profilePoint
    {
        //
        // Summary:
        //     Distance along the profile line
        public double RadialDistance { get; set; }

        //
        // Summary:
        //     Height of the point
        public double Height { get; set; }
        /// <summary>
        /// X and Y are set only by the four-argument constructor and stay 0 otherwise.
        /// </summary>
        public double X { get; set; }
        public double Y { get; set; }

        //
        // Summary:
        //     Constructor
        public profilePoint()
        {
        }

        //
        // Summary:
        //     Constructor
        public profilePoint(double rd, double z)
        {
            this.RadialDistance = rd;
            this.Height = z;
        }
        public profilePoint(double rd, double z, double x, double y)
        {
            this.RadialDistance = rd;
            this.Height = z;
            this.X = x;
            this.Y = y;
        }
    }
}
