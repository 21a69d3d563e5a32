/*
 * Defines the enumerations used as option values across the program; none carries behavior.
 * Members without explicit values are numbered from zero in declaration order, so inserting or
 * reordering members changes the integer each name stands for wherever values are cast or stored.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CYLAVIO.Enums
{
    public enum AltitudeMode
    {
        /// <summary>
        /// The Display names give readable text to code that reads DataAnnotations attributes. The
        /// underlying values stay 0 to 4 in declaration order.
        /// </summary>
        [Display(Name = "Clamped to ground")]
        ClampedToGround,
        [Display(Name = "Clamped to sea floor")]
        ClampedToSeaFloor,
        [Display(Name = "Relative to ground")]
        RelativeToGround,
        [Display(Name = "Relative to sea floor")]
        RelativeToSeaFloor,
        [Display(Name = "Absolute")]
        Absolute
    }

    public enum ArcLabelPosition
    {
        MidPointOfArc,
        MidpointOfChord,
        TwoPointArcChordAlignment,
        BCECArcChordAlignment
    }

    public enum BearingFormat
    {
        DecimalDegrees,
        DegMinSec,
        Radians,
        Gradients,
        Mils
    }

    public enum BearingType
    {
        WholeCircle,
        Reduced,
        UnitOnly,
        BearingOnly
    }

    public enum BingResolution
    {
        Low,
        High,
        VeryHigh
    }

    public enum BufferDirection
    {
        /// <summary>
        /// Values are explicit and not in declaration order. Both is 0, so a default or
        /// uninitialized BufferDirection reads as Both rather than Left.
        /// </summary>
        Left = 1,
        Right = 2,
        Both = 0
    }

    public enum ContourData
    {
        OnlyAtElevation,
        AtInterval
    }

    public enum ContourLayer
    {
        SingleLayer,
        Major_Minor,
        Gradient
    }

    public enum FieldDataType
    {
        Text,
        Integer,
        Decimal,
        Boolean,
        DateTime
    }

    public enum LabelContentType
    {
        Distances,
        Bearings,
        DistancesAndBearings,
        BearingsAndDistances,
        RunningNumbers,
        RunningCharacters,
        Distance,
        Bearing,
        IncrementNumber,
        IncrementUpperLower,
        IncrementLowerLower,
        String
    }

    public enum LabelPosition
    {
        AboveSegment,
        BelowSegment,
        OnSegment,
        TopCenter,
        MiddleCenter,
        BottomCenter
    }

    public enum LatlongFormat
    {
        DecimalDegrees,
        DegMinSec
    }

    public enum PlatformSurfaceType
    {
        FlatZ,
        Plane,
        Crown
    }

    public enum PlotDirection
    {
        Horizontal,
        Vertical,
        Grid
    }

    public enum RecordName
    {
        Chainages,
        Elevations,
        IntermediateDistances,
        Slopes
    }

    /// <summary>
    /// Flags marks the members as combinable bits: Inner | Outer gives 3, and (value &amp; Inner)
    /// != 0 tests a single bit. No member is zero, so default(TangentType) has no name of its own.
    /// </summary>
    [Flags]
    public enum TangentType
    {
        Inner = 0x01,
        Outer = 0x02
    }

    public enum TextOrientation
    {
        Upright,
        Aligned,
        LineOfSegment,
        Tangential
    }

    public enum TitleLocation
    {
        Top,
        Bottom,
        Left,
        Right
    }

    public enum VGridStyle
    {
        Full,
        Half
    }
}
