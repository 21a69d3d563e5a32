using System;
using System.ComponentModel;
using System.Data;

namespace CYLAVIO.ViewModels.DataModel_VMs
{
    /// <summary>
    /// The query of the select-by-attribute dialog: double-clicked field names and values are
    /// appended to the where clause.
    /// </summary>
    public class SearchByQuery_VM : INotifyPropertyChanged
    {
        private string _whereClause = string.Empty;

        public SearchByQuery_VM(DataTable table)
        {
            Table = table;
        }

        public DataTable Table { get; }

        public void AddField(string field) => whereClause += field;

        public void AddGetValues(string value) => whereClause += value;

        public Action FireRequestClose { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public string whereClause
        {
            get => _whereClause;
            set
            {
                _whereClause = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(whereClause)));
            }
        }
    }
}
