using System;
using System.Data;

namespace CYLAVIO.ViewModels.DataModel_VMs
{
    public class SearchByQuery_VM
    {
        public SearchByQuery_VM(DataTable table)
        {
        }
        public void AddField(string field) => whereClause += field;
        public void AddGetValues(string value) => whereClause += value;
        public Action FireRequestClose { get; set; }
        public Action PropertyChanged { get; set; }
        public string whereClause { get; set; }
    }
}
