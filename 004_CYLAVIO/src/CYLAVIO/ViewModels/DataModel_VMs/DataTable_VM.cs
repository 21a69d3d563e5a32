using CYLAVIO.Models.DataModel;
using System;
using System.Collections.Generic;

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
