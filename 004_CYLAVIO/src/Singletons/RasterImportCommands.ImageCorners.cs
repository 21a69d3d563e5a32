/*
 * Turns an XML document into a list of strings and then into four named corner coordinate pairs
 * for an image. ReadConfigValues fills the list: six child-element texts of a root node and one
 * further node text, each replaced by the same fallback string when absent. When the root is
 * missing, the list gets a single different string instead. ComputeSpotCorners parses three of
 * those entries by index and combines them with the image's height-to-width ratio. It uses
 * ComputeEffectiveWidth to turn a width into a horizontal span at the parsed latitude-like value,
 * then builds the corners. ComputeOffsetPair, ScaleLength and ScaleValue are smaller trigonometric
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Xml; // Necessario per il parsing XML manuale

namespace Singletons
{
    internal partial class RasterImportCommands
    {
        // =================================================================================================
        //  FUNZIONI CORE (MATEMATICA & XML PARSING)
        // =================================================================================================
        private static List<string> ReadConfigValues(string xml) { XmlDocument doc = XmlDocumentFactory.Invoke(); XmlDocumentStringLoader.Invoke(doc, xml); XmlNamespaceManager nsManager = XmlNamespaceManagerFactory.Invoke(XmlNameTableProvider.Invoke(doc)); NamespaceRegistrar.Invoke(nsManager, StringTable.ReadInternedString(166534), StringTable.ReadInternedString(166541)); NamespaceRegistrar.Invoke(nsManager, StringTable.ReadInternedString(166602), StringTable.ReadInternedString(137054)); List<string> values = SlotHolder074.CreateList(); XmlNode root = XmlSingleNodeSelector.Invoke(doc, StringTable.ReadInternedString(184376), nsManager); if (root != null) { XmlElement element; element = XmlChildElementGetter.Invoke(root, StringTable.ReadInternedString(184443)); StringListAdder.AddItem(values, (element == null ? null : XmlNodeTextReader.Invoke(element)) ?? StringTable.ReadInternedString(184462)); element = XmlChildElementGetter.Invoke(root, StringTable.ReadInternedString(184469)); StringListAdder.AddItem(values, (element == null ? null : XmlNodeTextReader.Invoke(element)) ?? StringTable.ReadInternedString(184462)); element = XmlChildElementGetter.Invoke(root, StringTable.ReadInternedString(184486)); StringListAdder.AddItem(values, (element == null ? null : XmlNodeTextReader.Invoke(element)) ?? StringTable.ReadInternedString(184462)); element = XmlChildElementGetter.Invoke(root, StringTable.ReadInternedString(184503)); StringListAdder.AddItem(values, (element == null ? null : XmlNodeTextReader.Invoke(element)) ?? StringTable.ReadInternedString(184462)); element = XmlChildElementGetter.Invoke(root, StringTable.ReadInternedString(184518)); StringListAdder.AddItem(values, (element == null ? null : XmlNodeTextReader.Invoke(element)) ?? StringTable.ReadInternedString(184462)); element = XmlChildElementGetter.Invoke(root, StringTable.ReadInternedString(184527)); StringListAdder.AddItem(values, (element == null ? null : XmlNodeTextReader.Invoke(element)) ?? StringTable.ReadInternedString(184462)); XmlNode node = XmlSingleNodeSelector.Invoke(root, StringTable.ReadInternedString(136992), nsManager); StringListAdder.AddItem(values, (node == null ? null : XmlNodeTextReader.Invoke(node)) ?? StringTable.ReadInternedString(184462)); } else { StringListAdder.AddItem(values, StringTable.ReadInternedString(184538)); } return values; }

        /// <summary>
        /// Reads three entries of the list at indexes held in stored constants, so the list must
        /// hold at least as many entries as the largest index. When the root was missing the list
        /// has only one entry. The corners are centred on the parsed point: a vertical offset is
        /// applied to the p1_y value and a horizontal half-width to the p1_x value.
        /// </summary>
        private static Dictionary<string, System.ValueTuple<double, double>> ComputeSpotCorners(List<string> values, int width, int height)
        {
            double p1_x = InvariantDoubleParser.Invoke(IndexedListItemReader.Invoke(values, ResourceConstants.ReadInt32(215360)));
            double p1_y = InvariantDoubleParser.Invoke(IndexedListItemReader.Invoke(values, ResourceConstants.ReadInt32(215364)));
            double p1_h = InvariantDoubleParser.Invoke(IndexedListItemReader.Invoke(values, ResourceConstants.ReadInt32(215368)));

            double radiusNorth = ResourceConstants.ReadDouble(215372);
            double radiusEast = ResourceConstants.ReadDouble(215380);

            // The result is proportional to p1_h and to the tangent of a scaled angle taken from
            // radiusNorth, so a zero p1_h makes the vertical offset and the half-width zero.
            double metersPerDegreeLat = ResourceConstants.ReadDouble(215388) * p1_h * Math.Tan(ScaleLength(radiusNorth / ResourceConstants.ReadDouble(215396)));

            // Aspect ratio from the image size, for example 600 over 800 gives 0.75. A zero width
            // gives infinity, or NaN when both are zero, rather than an exception, because the
            // division is done in double.
            double deltaY_ratio = ((double)height / (double)width);
            double deltaY_deg = metersPerDegreeLat * deltaY_ratio;

            // Depends only on stored constants, not on the image or the parsed values.
            double deltaX_deg = ResourceConstants.ReadDouble(215404) / (radiusEast * ResourceConstants.ReadDouble(215412) / ResourceConstants.ReadDouble(215420));

            double halfWidth = ComputeEffectiveWidth(p1_y, metersPerDegreeLat / ResourceConstants.ReadDouble(215428));
            double offset = deltaY_deg * deltaX_deg;

            // B and C take the positive offset and D and A the negative one. B and D subtract the
            // half-width while C and A add it, and each term has its own divisor constant.
            double corner_B_first = p1_y + offset / ResourceConstants.ReadDouble(215436);
            double corner_B_second = p1_x - halfWidth / ResourceConstants.ReadDouble(215444);
            double corner_C_first = p1_y + offset / ResourceConstants.ReadDouble(215452);
            double corner_C_second = p1_x + halfWidth / ResourceConstants.ReadDouble(215460);
            double corner_D_first = p1_y - offset / ResourceConstants.ReadDouble(215468);
            double corner_D_second = p1_x - halfWidth / ResourceConstants.ReadDouble(215476);
            double corner_A_first = p1_y - offset / ResourceConstants.ReadDouble(215484);
            double corner_A_second = p1_x + halfWidth / ResourceConstants.ReadDouble(215492);

            // Keys are added in the order B, C, D, A.
            var map = DictionaryFactory.Invoke();
            CornerCoordinateMapAdder.Invoke(map, StringTable.ReadInternedString(183792), (corner_B_first, corner_B_second));
            CornerCoordinateMapAdder.Invoke(map, StringTable.ReadInternedString(183848), (corner_C_first, corner_C_second));
            CornerCoordinateMapAdder.Invoke(map, StringTable.ReadInternedString(183910), (corner_D_first, corner_D_second));
            CornerCoordinateMapAdder.Invoke(map, StringTable.ReadInternedString(183976), (corner_A_first, corner_A_second));
            return map;
        }

        /// <summary>
        /// Divides a scaled width by the length of a parallel at the given latitude on an ellipsoid
        /// described by two axis constants. The result grows without bound as the cosine of the
        /// latitude nears zero.
        /// </summary>
        public static double ComputeEffectiveWidth(double latitude, double width)
        {
            double semiMajor = ResourceConstants.ReadDouble(215500);
            double semiMinor = ResourceConstants.ReadDouble(215508);
            double scaledWidth = width * ResourceConstants.ReadDouble(215516);
            // Built only from the ratio of the minor to the major axis constant squared.
            double eccentricitySq = ResourceConstants.ReadDouble(215524) - semiMinor * semiMinor / (semiMajor * semiMajor);
            double latRad = latitude * ResourceConstants.ReadDouble(215532) / ResourceConstants.ReadDouble(215540);
            // Has the shape of the ellipsoid's normal radius: the major axis over the square root
            // of a constant minus the eccentricity term times the squared sine of the latitude.
            double normalRadius = semiMajor / Math.Sqrt(ResourceConstants.ReadDouble(215548) - eccentricitySq * Math.Sin(latRad) * Math.Sin(latRad));
            double parallelLength = ResourceConstants.ReadDouble(215556) * normalRadius * Math.Cos(latRad) / ResourceConstants.ReadDouble(215564);
            return scaledWidth / parallelLength;
        }

        /// <summary>
        /// Multiplies by the ratio of two stored constants. ComputeOffsetPair uses it to bring
        /// latitude and longitude into the units its trigonometric calls take.
        /// </summary>
        private static double ScaleLength(double x) { return x * ResourceConstants.ReadDouble(215572) / ResourceConstants.ReadDouble(215580); }

        /// <summary>
        /// Counterpart scaling that ComputeOffsetPair applies to its results before returning them.
        /// </summary>
        private static double ScaleValue(double x) { return x * ResourceConstants.ReadDouble(215588) / ResourceConstants.ReadDouble(215596); }

        /// <summary>
        /// Follows the spherical destination-point form: it moves from a latitude and longitude
        /// along a bearing by a distance on a sphere of one stored radius. The bearing is passed to
        /// the trigonometric calls as given, without scaling.
        /// </summary>
        private static (double, double) ComputeOffsetPair(double lat, double lon, double bearing, double distance)
        {
            double radius = ResourceConstants.ReadDouble(215604);
            double latRad = ScaleLength(lat);
            double lonRad = ScaleLength(lon);
            // New latitude, found from the angular distance, which is the distance divided by the
            // radius.
            double d = Math.Asin(Math.Sin(latRad) * Math.Cos(distance / radius) + Math.Cos(latRad) * Math.Sin(distance / radius) * Math.Cos(bearing));
            // New longitude: Atan2 keeps the sign of the east-west component, and the result is
            // added to the starting longitude without wrapping it into a range.
            double h = lonRad + Math.Atan2(Math.Sin(bearing) * Math.Sin(distance / radius) * Math.Cos(latRad), Math.Cos(distance / radius) - Math.Sin(latRad) * Math.Sin(d));
            return (ScaleValue(d), ScaleValue(h));
        }
    }
}
