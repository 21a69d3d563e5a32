using CYLAVIO.Models.DataModel;
using System;
using System.Collections.Generic;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.DataModel_VMs
{
    public class TableSelectionViewModel
    {
        public TableSelectionViewModel(List<SP_DataTable> tables, bool addMode)
        {
            Tables = tables;
            AddMode = addMode;
        }
        public List<SP_DataTable> Tables { get; }
        public ObjectIdCollection Features { get; } = new ObjectIdCollection();

        public void AddFeatures(SelectionSet selection)
        {
            foreach (ObjectId id in selection.GetObjectIds()) Features.Add(id);
        }
        public bool AddMode { get; set; }
        public Action CloseAction { get; set; }
        public SP_DataTable SelectedRow { get; set; }
        public static string TableName { get; set; }
    }
}
