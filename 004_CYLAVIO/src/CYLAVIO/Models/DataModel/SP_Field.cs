using CYLAVIO.Enums;

namespace CYLAVIO.Models.DataModel
{
    /// <summary>Field of an SP_DataTable: name, data type, default value and description.</summary>
    public class SP_Field
    {
        public string Name { get; set; }
        public FieldDataType FieldType { get; set; }
        public string DefaultValue { get; set; }
        public string Description { get; set; }

        public string FieldName { get => Name; set => Name = value; }
        public FieldDataType FieldDataType { get => FieldType; set => FieldType = value; }
    }
}
