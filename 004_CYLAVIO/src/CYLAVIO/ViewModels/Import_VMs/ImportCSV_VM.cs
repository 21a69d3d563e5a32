using System;
using System.Collections.Generic;
using System.Data;

namespace CYLAVIO.ViewModels.Import_VMs
{
    public class ImportCSV_VM
    {
        public ImportCSV_VM(DataTable table, List<string> fields, bool crsAssigned)
        {
        }
        public DataTable CSVTable { get; set; }
        public string CSVaddHeader { get; set; }
        public bool CreateLayerPoints { get; set; }
        public List<string> CsvFields { get; set; }
        public Action SaveFields { get; set; }
        public DataTable cSVFile { get; set; }
        public bool cb_imp_att { get; set; }
        public bool chkGeodetic_Coordinate { get; set; }
        public bool chkImport_HasCode { get; set; }
        public bool chkImport_HasPointID { get; set; }
        public int cmbCode { get; set; }
        public int cmbPointID { get; set; }
        public int cmbX_Coordinate { get; set; }
        public int cmbY_Coordinate { get; set; }
        public int cmbZ_Coordinate { get; set; }
        public bool cmb_pointCodeLayer { get; set; }
        public bool doZ_Coordinate { get; set; }
    }
}
