using System;

namespace CYLAVIO.ViewModels.PG_VMs
{
    public class CogoPointFilterViewModel
    {
        public Action ClearQueryTextBox { get; set; }
        public string Query { get; set; }
    }
}
