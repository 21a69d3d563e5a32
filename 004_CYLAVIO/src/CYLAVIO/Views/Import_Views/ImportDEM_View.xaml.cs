/*
 * A WPF dialog for importing a DEM raster into the drawing, bound either to an ImportDEM_VM
 * (passed in, built from a TiffReader, or built from an attributes dictionary) or to an
 * IDEM_PG_VM. Each constructor hooks the view model's buttonCloseForm action to Close, so the view
 * model can shut the window. The OK button runs vm.DoOK and then closes. The boundary checkbox
 * draws a transient rectangle and label from the view model's topLeft and bottomRight, asks the
 * user for a polyline or the Whole keyword, and stores the chosen ObjectId on the view model
 * before erasing that preview.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;


using LanlaZa.EditorInput;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using Teigha.Runtime;
using Teigha.Colors;
using Teigha.Geometry;
using CYLAVIO.Extensions;
using CYLAVIO.ViewModels.Import_VMs;
using CYLAVIO.Models.Raster;
using CYLAVIO.ViewModels.PG_VMs;

using Singletons;
using Acap = LanlaZa.ApplicationServices.Application;




namespace CYLAVIO.Views.Import_Views
{
    /// <summary>
    /// Interaction logic for ImportDEM_View.xaml
    /// </summary>
    public partial class ImportDEM_View : Window
    {
        /// <summary>
        /// Set by the ImportDEM_VM, TiffReader and attributes constructors. The handlers below read
        /// topLeft, bottomRight, xSize and NameOnly through it, and write selectedPoly and
        /// useBoundary.
        /// </summary>
        public ImportDEM_VM vm;
        /// <summary>
        /// Filled only by the dictionary constructor, from its "CRS" entry.
        /// </summary>
        private string NamedCRS;

        public ImportDEM_View(ImportDEM_VM tvm)
        {
            this.InitializeComponent();

            // Clearing first makes the bold resource text the only inline, replacing whatever the
            // XAML placed there.
            InfoText.Inlines.Clear();
            Run infoRun = new Run($"\t\t{Archive.vagrantLibs.Properties.Resources.vag34572}");
            infoRun.FontWeight = FontWeights.Bold;
            InfoText.Inlines.Add(infoRun);

            ResampleCheck.Content = new Run($"{Archive.vagrantLibs.Properties.Resources.vag122870}");
            PointSettingsCheck.Content = new Run($"{Archive.vagrantLibs.Properties.Resources.vag24286}");
            TinSettingsCheck.Content = new Run($"{Archive.vagrantLibs.Properties.Resources.vag30689}");
            ContourSettingsCheck.Content = new Run($"{Archive.vagrantLibs.Properties.Resources.vag106212}");
            SelectBoundaryCheck.Content = new Run($"{Archive.vagrantLibs.Properties.Resources.vag122930}");

            PointGroup.Header = new Run($"{Archive.vagrantLibs.Properties.Resources.vag96883}");
            OkButton.Content = new Run($"{Archive.vagrantLibs.Properties.Resources.vag116697}");
            CloseButton.Content = new Run($"{Archive.vagrantLibs.Properties.Resources.vag116704}");

            this.Title = $"{Archive.vagrantLibs.Properties.Resources.vag123108}";








            
            this.vm = tvm;
            // Bindings in the XAML resolve against the view model passed in.
            this.DataContext = vm;


           








            // Close is attached only while the action is still null, so a view model that already
            // has a handler keeps it and this window is not added to it.
            if(this.vm.buttonCloseForm == null)
            {
                this.vm.buttonCloseForm += new Action(Close);
            }
     

           

        }
        public ImportDEM_View(IDEM_PG_VM pvm) 
        {
            this.InitializeComponent();

            InfoText.Inlines.Clear();
            Run infoRun = new Run($"\t\t{Archive.vagrantLibs.Properties.Resources.vag34572}");
            infoRun.FontWeight = FontWeights.Bold;
            InfoText.Inlines.Add(infoRun);

            ResampleCheck.Content = new Run($"{Archive.vagrantLibs.Properties.Resources.vag122870}");
            PointSettingsCheck.Content = new Run($"{Archive.vagrantLibs.Properties.Resources.vag24286}");
            TinSettingsCheck.Content = new Run($"{Archive.vagrantLibs.Properties.Resources.vag30689}");
            ContourSettingsCheck.Content = new Run($"{Archive.vagrantLibs.Properties.Resources.vag106212}");
            SelectBoundaryCheck.Content = new Run($"{Archive.vagrantLibs.Properties.Resources.vag122930}");

            PointGroup.Header = new Run($"{Archive.vagrantLibs.Properties.Resources.vag96883}");
            OkButton.Content = new Run($"{Archive.vagrantLibs.Properties.Resources.vag116697}");
            CloseButton.Content = new Run($"{Archive.vagrantLibs.Properties.Resources.vag116704}");

            // The point group is hidden for the point-group view model.
            PointGroup.Visibility = Visibility.Collapsed;

            this.Title = $"{Archive.vagrantLibs.Properties.Resources.vag123108}";


            
            this.DataContext = pvm;
           
 
            
            
            if (pvm.buttonCloseForm == null)
            {
                pvm.buttonCloseForm += new Action(Close);
            }
            


           

        }

        public ImportDEM_View(TiffReader r)
        {
            
            // Unlike the first two constructors, this one sets no resource text, so labels and
            // title keep their XAML values.
            this.InitializeComponent();


            this.vm = new ImportDEM_VM(r);
            this.DataContext = vm;





            if (this.vm.buttonCloseForm == null)
            {
                this.vm.buttonCloseForm += new Action(Close);
            }
     

           

        }


        public ImportDEM_View(Dictionary<string, object> attributes)
        {
            this.InitializeComponent();
            
            // The dictionary indexer throws KeyNotFoundException when there is no "CRS" key,
            // before the view model is built.
            this.NamedCRS = Convert.ToString(attributes["CRS"]);

           
            this.vm = new ImportDEM_VM(attributes);
            this.DataContext = vm;




            if (this.vm.buttonCloseForm == null)
            {
                this.vm.buttonCloseForm += new Action(Close);
            }
     

           

        }

        private void LABEL_UnChecked(object sender, RoutedEventArgs e)
        {
            
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void LABEL_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The button is re-enabled first and then disabled if either box reports a validation
        /// error, so fixing both boxes turns it back on.
        /// </summary>
        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            OkButton.IsEnabled = true;


            if (Validation.GetHasError(FirstNumberBox))
                OkButton.IsEnabled = false;

            if (Validation.GetHasError(SecondNumberBox))
                OkButton.IsEnabled = false;

        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            
            
            
            // Closing happens only after DoOK returns; an exception from DoOK leaves the window
            // open.
            vm.DoOK();


            Close();
        }




        private void MakeSquare_click(object sender, RoutedEventArgs e)
        {



            // Only checking acts; unchecking leaves both sizes as they are. The second box's text
            // is copied from the first so the display matches the squared grid size.
            if (sender is CheckBox tag)
            {
                if(tag.IsChecked == true)
                {
                    vm.makeGridSizeSquare(vm.xSize);
                    SecondNumberBox.Text = FirstNumberBox.Text;
                }
            }
        }


        /// <summary>
        /// Preview entities are drawn through the current transient manager, with this integer
        /// collection passed to every add and erase call.
        /// </summary>
        TransientManager tsm = TransientManager.CurrentTransientManager;
        IntegerCollection ints = new IntegerCollection();

        /// <summary>
        /// Holds the polyline and text of the current preview; it stays null until a boundary
        /// selection starts.
        /// </summary>
        DBObjectCollection ents = null;


        /// <summary>
        /// Despite the name, this clears the preview: it erases each transient with the empty
        /// integer collection, then disposes the entity. Calling it when no preview exists does
        /// nothing.
        /// </summary>
        private void LoadBoundaries()
        {
            if (ents != null)
            {
                foreach (DBObject ent in ents)
                {
                    // Each transient is erased before its entity is disposed, so the manager never
                    // keeps a disposed object on screen.
                    tsm.EraseTransient(ent, ints);
                    ent.Dispose();
                }
            }
        }

        private void Select_Boundary(object sender, RoutedEventArgs e)
        {
            Document doc = Acap.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
           Database db = doc.Database;
            CheckBox cBox = sender as CheckBox;
            bool? isCheched = cBox.IsChecked;



            // Unchecking does nothing here; a previously chosen selectedPoly stays on the view
            // model.
            if (isCheched == false) { }
            else
            {
                // The user interaction lets the editor take input while this window is shown;
                // disposing it at the end of the using block ends that interaction.
                using (EditorUserInteraction eUser = ed.StartUserInteraction(this))
                {


                    ents = new DBObjectCollection();

                    Polyline poly = new Polyline();


                    // Corners run clockwise from top-left. For example, topLeft (0,100) and
                    // bottomRight (200,0) give (0,100), (200,100), (200,0), (0,0), each with no
                    // bulge and a width of 1.
                    poly.AddVertexAt(poly.NumberOfVertices, new Point2d(vm.topLeft.X, vm.topLeft.Y), 0, 1, 1);
                    poly.AddVertexAt(poly.NumberOfVertices, new Point2d(vm.bottomRight.X, vm.topLeft.Y), 0, 1, 1);
                    poly.AddVertexAt(poly.NumberOfVertices, new Point2d(vm.bottomRight.X, vm.bottomRight.Y), 0, 1, 1);
                    poly.AddVertexAt(poly.NumberOfVertices, new Point2d(vm.topLeft.X, vm.bottomRight.Y), 0, 1, 1);

                    poly.Closed = true;
                    poly.Color = Teigha.Colors.Color.FromColor(System.Drawing.Color.Aqua);
                    poly.ConstantWidth = 1;

                    DBText text = new DBText();
                    // The label sits at the polyline's start point, the top-left corner.
                    text.Position = poly.StartPoint;
                    text.TextString = vm.NameOnly;
                    // The text height is one seventeenth of the rectangle's height, so a height of
                    // 100 gives about 5.88.
                    text.Height = Math.Abs(vm.topLeft.Y - vm.bottomRight.Y) / 17;
                    text.Color = Teigha.Colors.Color.FromColor(System.Drawing.Color.YellowGreen);
  


                    // The returned index is not read afterwards.
                    int tIndex = ents.Add(poly);
                    ents.Add(text);

                    tsm.AddTransient(poly, TransientDrawingMode.DirectTopmost, 128, ints);
                    tsm.AddTransient(text, TransientDrawingMode.DirectTopmost, 128, ints);

                    // Zooming to the rectangle's extents keeps the preview in view while the user
                    // picks.
                    ed.Zoom(poly.GeometricExtents);

                    PromptEntityOptions peo = new PromptEntityOptions($"\n{IdEditorReactor.LanguageSettings.LMAN_SelectAFile} {vm.NameOnly} ({IdEditorReactor.LanguageSettings.LMAN_preffered} In/CM)");
                    peo.SetRejectMessage("\nThe selected entity is not a polyline.");


                    // Passing true for exact match allows only Polyline itself and rejects derived
                    // classes.
                    peo.AddAllowedClass(typeof(Polyline), true);

                    // Whole is offered as the default keyword, so the prompt can end with a
                    // keyword result instead of an entity.
                    peo.Keywords.Add("Whole");
                    peo.Keywords.Default = "Whole";
                    peo.AppendKeywordsToMessage = true;
                    PromptEntityResult per = ed.GetEntity(peo);

                    // On cancel the preview is removed and the box unchecked, and return leaves
                    // before the Regen below runs.
                    if (per.Status == PromptStatus.Cancel)
                    {
                        LoadBoundaries();
                        cBox.IsChecked = false;
                        return ;
                        
                    }

                        

                    if (per.Status == PromptStatus.OK)
                    {
                        // The picked polyline's id is stored; the preview is erased once a choice
                        // has been made.
                        this.vm.selectedPoly = per.ObjectId;
                        cBox.IsChecked = true;

                        LoadBoundaries();
                    }
                    else if (per.StringResult == "Whole")
                    {
                        ObjectId newPoly = ObjectId.Null;
                        // The polyline comes from PolylineCommands2. A null id is treated as no
                        // polyline created.
                        newPoly = PolylineCommands2.AddPolylineToModelSpace();

                        if (newPoly == ObjectId.Null)
                        {
                            // With no polyline the boundary is switched off and the box unchecked,
                            // so the view model and the checkbox agree.
                            this.vm.useBoundary = false;
                            cBox.IsChecked = false;
                            LoadBoundaries();
                        }
                        else
                        {
                            this.vm.selectedPoly = newPoly;
                            cBox.IsChecked = true;
                            LoadBoundaries();
                        }
                    }

                    eUser.End();
                }
                    
                // Regen redraws the view after the transients have been erased.
                ed.Regen();
            }
               

        }



        private void Check_Resample(object sender, RoutedEventArgs e)
        {

            CheckBox cb = sender as CheckBox;
            bool? chk_isChecked = cb.IsChecked;



            // Only an explicit true enables the options; false or an indeterminate null disables
            // them.
            if (chk_isChecked == true)
            {
                ResampleOptionsGrid.IsEnabled = true;
            }
            else
            {
                ResampleOptionsGrid.IsEnabled = false;
            }


        }

       
    }

}
