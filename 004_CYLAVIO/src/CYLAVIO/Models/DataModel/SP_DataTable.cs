using System.Collections.Generic;

namespace CYLAVIO.Models.DataModel
{
    /// <summary>
    /// User data table kept in the drawing: its name and its fields. Records (SP_Record) are
    /// attached to entities and name the table they belong to.
    /// </summary>
    public class SP_DataTable
    {
        public string Name { get; set; }
        public List<SP_Field> Fields { get; set; } = new List<SP_Field>();

        public string TableName { get => Name; set => Name = value; }

        public SP_Field[] GetAllData() => Fields.ToArray();
    }
}
