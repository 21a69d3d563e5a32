/*
 * Turns a direction name into a Teigha 3D vector scaled by a caller-given length. The name is
 * compared with nine interned strings, and a match builds the vector from the shared magnitude
 * lineLength, with a sign on X, Y or both, plus components read from resource constants.
 */
namespace Singletons
{
    internal partial class ShapeImporter
    {
        /// <summary>
        /// A name that matches none of the strings leaves the vector at zero, so the result is zero
        /// whatever length is. A negative length reverses the vector.
        /// </summary>
        public static Teigha.Geometry.Vector3d buildDirectionCubeVector(string directionName, double length = 1.0)
        {
            Teigha.Geometry.Vector3d returnDirection = new Teigha.Geometry.Vector3d();
            // Every branch uses this one magnitude for its signed X and/or Y components.
            double lineLength = ResourceConstants.ReadDouble(100736);
            // These are separate ifs, not else-ifs, so if two table strings were equal the later
            // match would win. The == comparison is ordinal and case-sensitive.
            if (directionName == StringTable.ReadInternedString(29082))
            {
                returnDirection = new Teigha.Geometry.Vector3d(-lineLength, lineLength, ResourceConstants.ReadDouble(100744));
            }
            if (directionName == StringTable.ReadInternedString(58189))
            {
                returnDirection = new Teigha.Geometry.Vector3d(ResourceConstants.ReadDouble(100752), lineLength, ResourceConstants.ReadDouble(100760));
            }
            if (directionName == StringTable.ReadInternedString(58192))
            {
                returnDirection = new Teigha.Geometry.Vector3d(lineLength, lineLength, ResourceConstants.ReadDouble(100768));
            }
            if (directionName == StringTable.ReadInternedString(58195))
            {
                returnDirection = new Teigha.Geometry.Vector3d(-lineLength, ResourceConstants.ReadDouble(100776), ResourceConstants.ReadDouble(100784));
            }
            if (directionName == StringTable.ReadInternedString(106890))
            {
                returnDirection = new Teigha.Geometry.Vector3d(ResourceConstants.ReadDouble(100792), ResourceConstants.ReadDouble(100800), ResourceConstants.ReadDouble(100808));
            }
            if (directionName == StringTable.ReadInternedString(145570))
            {
                returnDirection = new Teigha.Geometry.Vector3d(lineLength, ResourceConstants.ReadDouble(100816), ResourceConstants.ReadDouble(100824));
            }
            if (directionName == StringTable.ReadInternedString(145573))
            {
                // This is the only branch that negates both X and Y.
                returnDirection = new Teigha.Geometry.Vector3d(-lineLength, -lineLength, ResourceConstants.ReadDouble(100832));
            }
            if (directionName == StringTable.ReadInternedString(145576))
            {
                returnDirection = new Teigha.Geometry.Vector3d(ResourceConstants.ReadDouble(100840), -lineLength, ResourceConstants.ReadDouble(100848));
            }
            if (directionName == StringTable.ReadInternedString(145579))
            {
                returnDirection = new Teigha.Geometry.Vector3d(lineLength, -lineLength, ResourceConstants.ReadDouble(100856));
            }
            // Each component is multiplied by length. For example, X = -lineLength with length 2
            // gives X = -2·lineLength.
            return returnDirection * length;
        }
    }
}
