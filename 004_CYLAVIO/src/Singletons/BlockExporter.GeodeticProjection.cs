/*
 * Converts points between latitude/longitude and projected grid coordinates, in both directions.
 * Each method reads the projection's kind, upper-cases it and tests it against two stored strings:
 * the first match builds a TransverseMercatorProjection from a DoubleSextet, the second a
 * ProjectionConverter from Measurements. Both methods fill these parameter structs the same way,
 * so the forward and inverse conversions share offsets and origin. The ellipsoid is handed
 * straight to whichever projector is built, and no state is kept between calls.
 */
namespace Singletons {
    internal partial class BlockExporter {
        /// <summary>
        /// Projects a lat/lon onto grid coordinates for the projection's type; a type matching
        /// neither branch returns the point from DefaultProjXYCreator.Create unchanged.
        /// </summary>
        public static CYLAVIO.Models.Geodetic.projXY ToProjected(CYLAVIO.Models.Geodetic.LatLon latLon, CYLAVIO.Models.Projection projection, CYLAVIO.Models.Geodetic.Ellipsoid ellipsoid) {
            var result = DefaultProjXYCreator.Create();

            var projectionKind = ProjectionKindReader.Invoke(projection);
            // The kind is upper-cased before the containment tests, so its case is compared
            // against the stored strings only in upper case.
            var projectionName = TextUpperCaseConverter.Invoke(projectionKind);

            // This is a containment test, not equality, and it runs first, so a kind containing
            // both stored strings takes this branch.
            if (TextContainmentChecker.Invoke(projectionName, StringTable.ReadInternedString(133063))) {
                var parameters = default(DoubleSextet);
                // In this direction, the first two values are multiplied by ProjectionUnitValueReader to scale them
                // to drawing units. The other values pass through unscaled.
                parameters.Value1 = ProjectionFalseEastingReader.Invoke(projection) * ProjectionUnitValueReader.Invoke(projection);
                // Example: a false easting of 100 with a unit value of 2 gives Value1 = 200.
                parameters.Value2 = FalseNorthing.Invoke(projection) * ProjectionUnitValueReader.Invoke(projection);
                // The slots are fixed by position: Value3 is the scale factor, Value4 the origin
                // latitude and Value5 the central meridian. Keep this mapping when editing, since
                // assignment order does not matter but slot choice does.
                parameters.Value5 = ProjectionCentralMeridianReader.Invoke(projection);
                parameters.Value4 = ProjectionOriginLatitudeReader.Invoke(projection);
                parameters.Value3 = ProjectionScaleFactorReader.Invoke(projection);

                // A new projector is built on every call from the current projection values.
                var projector = new TransverseMercatorProjection(ellipsoid, parameters);

                result = projector.LatLonToXY(latLon);
            } else if (TextContainmentChecker.Invoke(projectionName, StringTable.ReadInternedString(133714))) {
                var measurements = default(Measurements);
                measurements.First = ProjectionFalseEastingReader.Invoke(projection) * ProjectionUnitValueReader.Invoke(projection);
                measurements.Second = FalseNorthing.Invoke(projection) * ProjectionUnitValueReader.Invoke(projection);
                // Measurements uses a different layout from DoubleSextet: Third and Fourth hold
                // the two parallels, Fifth the origin latitude and Sixth the central meridian.
                measurements.Sixth = ProjectionCentralMeridianReader.Invoke(projection);
                measurements.Fifth = ProjectionOriginLatitudeReader.Invoke(projection);
                measurements.Third = FirstStandardParallelGetter.Invoke(projection);
                measurements.Fourth = ProjectionSecondParallelReader.Invoke(projection);

                var converter = new ProjectionConverter(ellipsoid, measurements);

                result = converter.ToProjected(latLon);
            }

            return result;
        }

        public static CYLAVIO.Models.Geodetic.LatLon ToGeodetic(CYLAVIO.Models.Geodetic.projXY point, CYLAVIO.Models.Projection projection, CYLAVIO.Models.Geodetic.Ellipsoid ellipsoid) {

            // If neither branch matches, this point, built from two stored doubles, is returned
            // unchanged.
            var result = LatLonFactory.Create(ResourceConstants.ReadDouble(86188), ResourceConstants.ReadDouble(86196));


            var projectionKind = ProjectionKindReader.Invoke(projection);
            var projectionName = TextUpperCaseConverter.Invoke(projectionKind);

            // The same tests run in the same order as in ToProjected, so a given projection
            // selects the same projector in both directions.
            if (TextContainmentChecker.Invoke(projectionName, StringTable.ReadInternedString(133063))) {
                var parameters = default(DoubleSextet);
                // As in ToProjected, the first two values are multiplied by ProjectionUnitValueReader, so both
                // directions use the same offsets.
                parameters.Value1 = ProjectionFalseEastingReader.Invoke(projection) * ProjectionUnitValueReader.Invoke(projection);
                parameters.Value2 = FalseNorthing.Invoke(projection) * ProjectionUnitValueReader.Invoke(projection);
                parameters.Value5 = ProjectionCentralMeridianReader.Invoke(projection);
                parameters.Value4 = ProjectionOriginLatitudeReader.Invoke(projection);
                parameters.Value3 = ProjectionScaleFactorReader.Invoke(projection);

                var projector = new TransverseMercatorProjection(ellipsoid, parameters);

                // XYToLatLon is the inverse of the LatLonToXY call used by ToProjected.
                result = projector.XYToLatLon(point);
            } else if (TextContainmentChecker.Invoke(projectionName, StringTable.ReadInternedString(133714))) {
                var measurements = default(Measurements);
                // Scaled by ProjectionUnitValueReader, as in the first branch.
                measurements.First = ProjectionFalseEastingReader.Invoke(projection) * ProjectionUnitValueReader.Invoke(projection);
                measurements.Second = FalseNorthing.Invoke(projection) * ProjectionUnitValueReader.Invoke(projection);
                measurements.Sixth = ProjectionCentralMeridianReader.Invoke(projection);
                measurements.Fifth = ProjectionOriginLatitudeReader.Invoke(projection);
                measurements.Third = FirstStandardParallelGetter.Invoke(projection);
                measurements.Fourth = ProjectionSecondParallelReader.Invoke(projection);

                var converter = new ProjectionConverter(ellipsoid, measurements);

                // ToLatLon is the inverse of the ToProjected call on the same converter type.
                result = converter.ToLatLon(point);
            }

            return result;
        }
    }
}
