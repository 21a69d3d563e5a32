namespace CYLAVIO.ViewModels.PG_VMs
{
    /// <summary>One condition of a FilterViewModel: a column, its comparison operator and the value.</summary>
    public class FilterCondition
    {
        public string Column { get; set; }
        public string Operator { get; set; }
        public string Value { get; set; }
    }
}
