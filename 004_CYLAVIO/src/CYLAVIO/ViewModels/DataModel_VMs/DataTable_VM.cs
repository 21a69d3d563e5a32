using System;
using System.Collections.Generic;
using CYLAVIO.Models.DataModel;

namespace CYLAVIO.ViewModels.DataModel_VMs
{
    public class DataTable_VM
    {
        public DataTable_VM(List<SP_DataTable> tables)
        {
        }
        public Action CloseAction { get; set; }
    }
}
