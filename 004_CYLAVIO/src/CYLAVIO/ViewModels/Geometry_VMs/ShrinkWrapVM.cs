namespace CYLAVIO.ViewModels.Geometry_VMs
{
    public class ShrinkWrapVM
    {
        public double ShaveValue { get; set; }
        /// <summary>The objects picked for the shrink wrap.</summary>
        public Teigha.DatabaseServices.ObjectIdCollection SelectedIds { get; set; }
    }
}
