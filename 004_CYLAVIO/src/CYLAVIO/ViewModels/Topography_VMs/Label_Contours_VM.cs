
namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class Label_Contours_VM
    {
        public bool LabelIntermediate { get; set; }
        public string Placement { get; set; }
        public double labelInterval { get; set; }
        public int nod { get; set; }
        public string selIndexLayer { get; set; }
        public string selInterLayer { get; set; }
        public double textHeight { get; set; }
    }
}
