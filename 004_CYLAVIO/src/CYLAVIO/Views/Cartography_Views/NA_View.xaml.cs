/*
 * A WPF window for choosing a north-arrow symbol and either returning it or placing it as a block
 * in the active drawing. Each of the three constructors creates a NorthArrowVM (plain,
 * select-only, or editing an existing arrow by ObjectId), binds it as DataContext, and gives it
 * the window's Close as its CloseAction. On confirm, the list selection and both text boxes are
 * parsed into the VM. In select-only mode the chosen arrow's image goes back through the VM;
 * otherwise the block is inserted at a picked point or where the edited arrow stood.
 */
using System;
using System.Windows;
using LanlaZa.EditorInput;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using CYLAVIO.ViewModels.Cartography_VMs;
using Application = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Views.Cartography_Views
{
    /// <summary>
    /// Interaction logic for NA_View.xaml
    /// </summary>
    public partial class NA_View : Window, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// View model shared by every handler; each constructor assigns it before any handler can
        /// run.
        /// </summary>
        public NorthArrowVM nvm;
        public NA_View()
        {
            InitializeComponent();
            nvm = new NorthArrowVM();
            DataContext = nvm;
            this.Title = "title_text";
            confirmButton.Content = "confirm_text";
            closeButton.Content = "close_text";
            rotationLabel.Content = "rotation_label_text";
            scaleLabel.Content = "scale_label_text";
            selectButton.Content = "select_text";
            // Preselects the first arrow so confirm has a name even if the user never touches the
            // list.
            this.settingsList.SelectedIndex = 0;
            this.rotationText.Text = "rotation_text";
            this.scaleText.Text = "scale_text";

            // Close is registered only when the VM has not already set its own CloseAction;
            // confirm_Click ends through this delegate in both modes.
            if (nvm.CloseAction is null)
                nvm.CloseAction = this.Close; // <-- register VM request

        }
        public NA_View(bool justSelect)
        {
            InitializeComponent();
            nvm = new NorthArrowVM(justSelect);
            DataContext = nvm;
            this.Title = "title_text";
            confirmButton.Content = "confirm_text";
            closeButton.Content = "close_text";
            rotationLabel.Content = "rotation_label_text";
            scaleLabel.Content = "scale_label_text";
            selectButton.Content = "select_text";
            this.settingsList.SelectedIndex = 0;
            this.rotationText.Text = "rotation_text";
            this.scaleText.Text = "scale_text";
            // The returned-image area is shown only when the window is opened for selection alone.
            nvm.returnImageVisibility = justSelect==true?Visibility.Visible:Visibility.Collapsed ;
            if (nvm.CloseAction is null)
                nvm.CloseAction = this.Close; // <-- register VM request

        }

        public NA_View(double scale, double rotation, string name, Teigha.DatabaseServices.ObjectId id)
        {
            InitializeComponent();
            nvm = new NorthArrowVM(scale, rotation, name,false, id);
            DataContext = nvm;
            // The list is selected by name here, and the text boxes are filled from the arrow's
            // current values rather than the placeholder texts.
            this.settingsList.SelectedItem = name;
            // Set the TextBox values
            this.rotationText.Text = rotation.ToString();
            this.scaleText.Text = scale.ToString();
            if (nvm.CloseAction is null)
                nvm.CloseAction = this.Close; // <-- register VM request
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// OK: in select-only mode the picked arrow goes back to the caller; otherwise the arrow's
        /// block is placed at a picked point, or in place of the arrow being modified.
        /// </summary>
        private void confirm_Click(object sender, RoutedEventArgs e)
        {
            nvm.Name = this.settingsList.SelectedItem as string;
            nvm.Scale = Convert.ToDouble(this.scaleText.Text);
            nvm.Rotation = Convert.ToDouble(this.rotationText.Text);
            if (nvm.JustSelect)
            {
                // The list's selected index is used directly into Arrows, so both must hold arrows
                // in the same order.
                nvm.UrlSourcePath = nvm.Arrows[this.settingsList.SelectedIndex].filePath;
                nvm.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(nvm.UrlSourcePath));
                nvm.Size = nvm.Scale;
                nvm.IsConfirmed = true;
                nvm.CloseAction();
                return;
            }
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Teigha.Geometry.Point3d position;
            // A non-null Id means the editing constructor was used, so the new block takes the old
            // arrow's position.
            if (!nvm.Id.IsNull)
            {
                // The arrow being modified is replaced by the new one at its position.
                using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
                {
                    // The cast throws InvalidCastException if the Id does not refer to a
                    // BlockReference.
                    var old = (BlockReference)tr.GetObject(nvm.Id, OpenMode.ForWrite);
                    position = old.Position;
                    old.Erase();
                    tr.Commit();
                }
            }
            else
            {
                using (EditorUserInteraction userInteraction = doc.Editor.StartUserInteraction(this))
                {
                    PromptPointResult ppr = doc.Editor.GetPoint("\nNorth arrow position: ");
                    // On cancel the method returns early, so the window stays open and nothing is
                    // inserted.
                    if (ppr.Status != PromptStatus.OK)
                        return;
                    position = ppr.Value;
                }
            }
            // Rotation is entered in degrees and converted to radians, e.g. 90 gives 90·π/180 ≈
            // 1.5708.
            Singletons.SymbolPlacer.InsertBlock(Settings.Paths.NorthArrowDwgFilePath, nvm.Name, position, nvm.Scale, nvm.Rotation * Math.PI / 180);
            nvm.CloseAction();
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void getDialogueResult_Click(object sender, EventArgs e)
        {
        }

        private void getViewport_Click(object sender, EventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;
            EditorUserInteraction userInteraction = ed.StartUserInteraction(this);
            using (userInteraction)
            {
                PromptEntityOptions peo = new PromptEntityOptions(Properties.Settings.Default.resx_selectvp);
                peo.SetRejectMessage(Properties.Settings.Default.resx_notvp);
                peo.AddAllowedClass(typeof(Viewport), true);

                PromptEntityResult per = ed.GetEntity(peo);
                if (per.Status != PromptStatus.OK)
                    return;

                ObjectId selid = per.ObjectId;
                Transaction tr = db.TransactionManager.StartTransaction();

                using (tr)
                {
                    Viewport vp = (Viewport)tr.GetObject(selid, OpenMode.ForRead);
                    // Worked example: CustomScale 0.001 gives 0.001·5000/6 ≈ 0.8333, so the stored
                    // value is 1/0.8333 = 1.2.
                    this.nvm.textBox_selNAscale = 1/(vp.CustomScale * 5000/6);
                    tr.Commit();
                }
            }

        }

        private void TxtNumber_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Allow continue button only if both contain text
            confirmButton.IsEnabled = true;
            // Only an exactly empty string disables confirm; whitespace or non-numeric text still
            // enables it.
            if (this.rotationText.Text == "")
            {
                confirmButton.IsEnabled = false;
            }

            if (this.scaleText.Text == "")
            {
                confirmButton.IsEnabled = false;
            }
        }
    }
}
