/*
 * Pairs a field name with its field type; the constructor sets both, and both can still be changed
 * afterwards.
 */
namespace CYLAVIO.Models.SHP
{
    public class shpField
    {
        public shpField(string name,
                        CYLAVIO.Models.ArcShapeFile.eFieldType fldType)
        {
            this.name = name;
            this.fldType = fldType;
        }

        public string name { get; set; }
        public CYLAVIO.Models.ArcShapeFile.eFieldType fldType { get; set; }
    }
}
