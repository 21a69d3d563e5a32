using CYLAVIO.Models.DataModel;
using Singletons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace CYLAVIO.ViewModels.DataModel_VMs
{
    /// <summary>
    /// The table the define-table window edits: its name (typed, or an existing table picked) and
    /// its fields; OK stores it in the drawing.
    /// </summary>
    public class DataTable_VM
    {
        private SP_DataTable _selectedTable;

        public DataTable_VM(List<SP_DataTable> tables)
        {
            Tables = tables;
        }
        public List<SP_DataTable> Tables { get; }
        public string TableName { get; set; }
        public ObservableCollection<SP_Field> Fields { get; } = new ObservableCollection<SP_Field>();

        /// <summary>Picking an existing table takes its name and puts its fields in the grid.</summary>
        public SP_DataTable SelectedTable
        {
            get => _selectedTable;
            set
            {
                _selectedTable = value;
                if (value == null) return;
                TableName = value.Name;
                Fields.Clear();
                foreach (SP_Field f in value.Fields) Fields.Add(f);
            }
        }

        /// <summary>Stores the table under its name (replacing a stored one of that name) and closes.</summary>
        public void Ok()
        {
            DrawingTableStore.PushTableToDocument(new SP_DataTable { Name = TableName, Fields = Fields.ToList() });
            CloseAction?.Invoke();
        }
        public Action CloseAction { get; set; }
    }
}
