using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class Profile_From_Contours_VM
    {
        public string wlExportPath { get; set; }
        public bool wlExportPoints { get; set; }
        public double wlRaisePro { get; set; }
        public string wlSectionName { get; set; }
        public List<string> wlSelectedProfileLabelStyles { get; set; }
        public SectionItem wlSelectedSection { get; set; }
        public bool wlSpecifyIP { get; set; }
    }

    /// <summary>A section line offered for the profile: its polyline id and name.</summary>
    public class SectionItem
    {
        public ObjectId id { get; set; }
        public string name { get; set; }
    }
}
