/*
 * Defines shapefile field-type codes with explicit, non-sequential numbers, and a two-valued
 * direction enum whose default is Clockwise.
 */
namespace CYLAVIO.Models.ArcShapeFile
{
    public enum eFieldType
    {
        shpNumeric = 19,
        shpDate = 0x08,
        shpText = 0x0a,
        shpBoolean = 0x01,
        shpDouble = 0x07,
        shpLong = 0x04,
        shpInteger = 0x03,
        shpSingle = 0x06,
        shpFloat = 0x14
    }

    public enum eDirection
    {
        Clockwise = 0,
        AntiClockwise = 1
    }
}
