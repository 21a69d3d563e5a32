using System.Collections.Generic;

namespace CYLAVIO.Models.DataModel
{
    /// <summary>Values of one entity (EntityId) in a table, by field name.</summary>
    public class SP_Record
    {
        public string Id { get; set; }
        public string EntityId { get; set; }
        public string TableName { get; set; }
        public Dictionary<string, object> Values { get; set; } = new Dictionary<string, object>();

        public object GetField(string name) => Values.TryGetValue(name, out object v) ? v : null;
    }
}
