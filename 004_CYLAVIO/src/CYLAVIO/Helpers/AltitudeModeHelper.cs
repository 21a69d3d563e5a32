/*
 * Converts the program's own AltitudeMode values into SharpKml altitude settings, either as a
 * returned value or by setting them directly on a LineString, Polygon or Point. Ground and
 * absolute modes map to the standard KML enum. The two sea-floor modes map to the separate gx
 * extension enum, so each family is stored in a different geometry property.
 */
using CYLAVIO.Enums;
using System;

namespace CYLAVIO.Helpers
{
    public static class AltitudeModeHelper
    {
        /// <summary>
        /// Returns object because the result comes from one of two unrelated enum types:
        /// SharpKml.Dom.AltitudeMode for the first three modes and SharpKml.Dom.GX.AltitudeMode for
        /// the sea-floor ones. Callers must check the runtime type before using it; for example,
        /// RelativeToSeaFloor yields a GX value that cannot go into a geometry's AltitudeMode
        /// property.
        /// </summary>
        public static object ToSharpKmlAltitudeMode(AltitudeMode mode)
        {
            switch (mode)
            {
                case AltitudeMode.ClampedToGround:
                    return SharpKml.Dom.AltitudeMode.ClampToGround;
                case AltitudeMode.RelativeToGround:
                    return SharpKml.Dom.AltitudeMode.RelativeToGround;
                case AltitudeMode.Absolute:
                    return SharpKml.Dom.AltitudeMode.Absolute;
                case AltitudeMode.ClampedToSeaFloor:
                    return SharpKml.Dom.GX.AltitudeMode.ClampToSeaFloor;
                case AltitudeMode.RelativeToSeaFloor:
                    return SharpKml.Dom.GX.AltitudeMode.RelativeToSeaFloor;
                default:
                    // Any value outside the five named modes, such as an integer cast to the enum,
                    // throws here, whereas ApplyToGeometry silently ignores it.
                    throw new ArgumentOutOfRangeException(nameof(mode), "Unsupported altitude mode");
            }
        }

        /// <summary>
        /// Sets the altitude mode on the line in place, and does nothing if the geometry is null.
        /// The Polygon and Point overloads repeat this switch exactly, so a change to the mapping
        /// has to be made in all three.
        /// </summary>
        public static void ApplyToGeometry(SharpKml.Dom.LineString geometry, AltitudeMode mode)
        {
            if (geometry == null) return;

            // There is no default branch, so an unrecognised mode leaves the geometry unchanged.
            switch (mode)
            {
                // The three standard modes only assign AltitudeMode and leave any GXAltitudeMode
                // already on the geometry as it was.
                case AltitudeMode.ClampedToGround:
                    geometry.AltitudeMode = SharpKml.Dom.AltitudeMode.ClampToGround;
                    break;
                case AltitudeMode.RelativeToGround:
                    geometry.AltitudeMode = SharpKml.Dom.AltitudeMode.RelativeToGround;
                    break;
                case AltitudeMode.Absolute:
                    geometry.AltitudeMode = SharpKml.Dom.AltitudeMode.Absolute;
                    break;
                case AltitudeMode.ClampedToSeaFloor:
                    // The standard mode is cleared before the gx mode is set, so a geometry
                    // switched to a sea-floor mode does not keep an earlier ground or absolute
                    // setting alongside it.
                    geometry.AltitudeMode = null;
                    geometry.GXAltitudeMode = SharpKml.Dom.GX.AltitudeMode.ClampToSeaFloor;
                    break;
                case AltitudeMode.RelativeToSeaFloor:
                    geometry.AltitudeMode = null;
                    geometry.GXAltitudeMode = SharpKml.Dom.GX.AltitudeMode.RelativeToSeaFloor;
                    break;
            }
        }

        /// <summary>
        /// Same mapping and null handling as the LineString overload, applied to a polygon.
        /// </summary>
        public static void ApplyToGeometry(SharpKml.Dom.Polygon geometry, AltitudeMode mode)
        {
            if (geometry == null) return;

            switch (mode)
            {
                case AltitudeMode.ClampedToGround:
                    geometry.AltitudeMode = SharpKml.Dom.AltitudeMode.ClampToGround;
                    break;
                case AltitudeMode.RelativeToGround:
                    geometry.AltitudeMode = SharpKml.Dom.AltitudeMode.RelativeToGround;
                    break;
                case AltitudeMode.Absolute:
                    geometry.AltitudeMode = SharpKml.Dom.AltitudeMode.Absolute;
                    break;
                case AltitudeMode.ClampedToSeaFloor:
                    geometry.AltitudeMode = null;
                    geometry.GXAltitudeMode = SharpKml.Dom.GX.AltitudeMode.ClampToSeaFloor;
                    break;
                case AltitudeMode.RelativeToSeaFloor:
                    geometry.AltitudeMode = null;
                    geometry.GXAltitudeMode = SharpKml.Dom.GX.AltitudeMode.RelativeToSeaFloor;
                    break;
            }
        }

        /// <summary>
        /// Same mapping and null handling as the LineString overload, applied to a point.
        /// </summary>
        public static void ApplyToGeometry(SharpKml.Dom.Point geometry, AltitudeMode mode)
        {
            if (geometry == null) return;

            switch (mode)
            {
                case AltitudeMode.ClampedToGround:
                    geometry.AltitudeMode = SharpKml.Dom.AltitudeMode.ClampToGround;
                    break;
                case AltitudeMode.RelativeToGround:
                    geometry.AltitudeMode = SharpKml.Dom.AltitudeMode.RelativeToGround;
                    break;
                case AltitudeMode.Absolute:
                    geometry.AltitudeMode = SharpKml.Dom.AltitudeMode.Absolute;
                    break;
                case AltitudeMode.ClampedToSeaFloor:
                    geometry.AltitudeMode = null;
                    geometry.GXAltitudeMode = SharpKml.Dom.GX.AltitudeMode.ClampToSeaFloor;
                    break;
                case AltitudeMode.RelativeToSeaFloor:
                    geometry.AltitudeMode = null;
                    geometry.GXAltitudeMode = SharpKml.Dom.GX.AltitudeMode.RelativeToSeaFloor;
                    break;
            }
        }
    }
}
