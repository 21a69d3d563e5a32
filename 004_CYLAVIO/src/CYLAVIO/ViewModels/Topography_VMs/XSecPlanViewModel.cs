using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using OSGeo.OGR;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class XSecPlanViewModel
    {
        public bool IsExtended { get; set; }
        public ObjectId ObjID { get; set; }
        public LayerMapItem cLayerMapVM { get; set; }
        public List<XSECLINE> c_ProfLineList { get; set; }
        public List<XSection> c_XSectList { get; set; }
        public List<string> c_AlignList { get; set; }
        public System.Action Close { get; set; }

        public XSecPlanViewModel(List<XSection> xsecs, List<string> aligns)
        {
            c_XSectList = xsecs;
            c_AlignList = aligns;
        }
    }

    /// <summary>The layer the plan view of the sections is drawn on.</summary>
    public class LayerMapItem
    {
        public string Layer { get; set; }
    }
}
