using System;
using System.Collections.Generic;
using System.Data;
using CYLAVIO.Models.PointGroup;

namespace CYLAVIO.ViewModels.PG_VMs
{
    public class ImportFromFile_VM
    {
        public ImportFromFile_VM(DataTable table, List<string> fields, PointGroup pointGroup, string pointType)
        {
        }
        public Action Close { get; set; }
    }
}
