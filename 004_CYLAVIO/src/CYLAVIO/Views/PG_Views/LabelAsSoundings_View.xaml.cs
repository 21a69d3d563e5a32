/*
 * Opens a dialog for labelling a point group as soundings, binding it to a LabelAsSoundings_VM
 * built for that group and giving the view model this window's Close method when it has none.
 */
using CYLAVIO.Models.PointGroup;
using CYLAVIO.ViewModels.PG_VMs;
using System.Windows;

namespace CYLAVIO.Views.PG_Views
{
    /// <summary>
    /// Interaction logic for LabelAsSoundings_View.xaml
    /// </summary>
    public partial class LabelAsSoundings_View : Window
    {
        private LabelAsSoundings_VM VM;
        public LabelAsSoundings_View(PointGroup pg)
        {
            InitializeComponent();
            VM = new LabelAsSoundings_VM(pg);
            this.DataContext = VM;

            if (VM?.Close == null) VM.Close = Close;
        }
    }
}
