using System.Collections.Generic;

namespace CYLAVIO.Models.Topography
{
    // Members the profile commands set on a profile and no file holds, written from their calls
    // (TopographyCommands.CrossSections, .GroundProfile and .ProfileStyles).
    public partial class Profile
    {
        public enum DisplayModePlan { DisplayMode_PlanHidden, DisplayMode_PlanVisible }

        // The layer the profile is drawn on.
        public string LayerName { get; set; }
        // Whether the profile shows in plan.
        public DisplayModePlan DisplayMode { get; set; }
        // Values kept with the profile for its extended data, in the order given.
        public List<object> XData { get; } = new List<object>();
        // Offsets of the baseline the profile is drawn on.
        public double BaselineOffsetX { get; set; }
        public double BaselineOffsetY { get; set; }

        public void DisplayModePlanCategory(DisplayModePlan mode) => DisplayMode = mode;

        public void SetXData(int value) => XData.Add(value);

        public void SetXData(string value) => XData.Add(value);

        public void PopulateBaselineProperty(double x, double y)
        {
            BaselineOffsetX = x;
            BaselineOffsetY = y;
        }
    }
}
