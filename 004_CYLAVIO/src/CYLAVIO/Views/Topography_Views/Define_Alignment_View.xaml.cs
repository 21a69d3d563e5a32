/*
 * Builds a list of alignments from polylines picked in the active drawing and keeps it in an
 * AlignmentViewModel2 that is bound as the window's DataContext. Select hands input to the drawing
 * editor, measures the picked polyline in a transaction, gives it the first free "AL_n" name and
 * adds it unless an alignment already points at that entity. Row buttons carry the entity handle
 * in their Tag, and zoom, color and remove each turn that Tag back into an ObjectId of the active
 * drawing. Validate rejects blank or repeated names before calling the view model's OK command.
 */
using LanlaZa.EditorInput;
using LanlaZa.Windows;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels;
using Singletons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Color = Teigha.Colors.Color;
using Document = LanlaZa.ApplicationServices.Document;
using Application = LanlaZa.ApplicationServices.Application;
using CYLAVIO.Extensions;
namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>
    /// Interaction logic for Define_Alignment_View.xaml
    /// </summary>
    public partial class Define_Alignment_View : Window
    {
        /// <summary>
        /// Created in the constructor and shared by every handler; its allAlignments collection is
        /// the list this window edits.
        /// </summary>
        private AlignmentViewModel2 viewModel;
        public List<string> names = new List<string>();
        public Define_Alignment_View(string name, List<string> names)
        {
            InitializeComponent();
            // Captions come from LanguageManager at run time; the header indexes 0 to 3 need the
            // grid view to define at least four columns in this order.
            Title = LanguageManager.GetString("Define_Alignment");
            ValidateButton.Content = LanguageManager.GetString("Validate");
            StatusLabel.Content = LanguageManager.GetString("Alignments");
            GetEntityButton.Content = LanguageManager.GetString("Select");
            ((GridView)AlignmentList.View).Columns[0].Header = LanguageManager.GetString("Name");
            ((GridView)AlignmentList.View).Columns[1].Header = LanguageManager.GetString("Length");
            ((GridView)AlignmentList.View).Columns[2].Header = LanguageManager.GetString("Color");
            ((GridView)AlignmentList.View).Columns[3].Header = LanguageManager.GetString("Actions");
            viewModel = new AlignmentViewModel2(name, names);
            DataContext = viewModel;
            this.names = names;
            // A close action the view model already holds is kept.
            if (viewModel.CloseAction == null)
            {
                // The window's Close method is handed over as a delegate, so the view model can
                // close this window.
                viewModel.CloseAction = Close;
            }
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void getEntity_Click(object sender, EventArgs e)
        {
            Document document = Application.DocumentManager.MdiActiveDocument;
            Editor editor = document.Editor;
            Database database = document.Database;
            // Lets the user work in the drawing editor while this window waits; the finally block
            // disposes it on every path.
            EditorUserInteraction userInteraction = editor.StartUserInteraction(this);
            try
            {
                PromptEntityOptions promptEntityOptions = new PromptEntityOptions("\n" + LanguageManager.GetString("SelectAnything"));
                // The reject message is set before the allowed class, because the options need it
                // in place first.
                promptEntityOptions.SetRejectMessage("\n" + LanguageManager.GetString("SelectCorretly"));
                // Passing false lets classes derived from Polyline through as well as Polyline
                // itself.
                promptEntityOptions.AddAllowedClass(typeof(Polyline), false);
                PromptEntityResult promptEntityResult = editor.GetEntity(promptEntityOptions);
                // Cancelling or an error ends the interaction and leaves the alignment list
                // unchanged.
                if (promptEntityResult.Status == PromptStatus.Cancel || promptEntityResult.Status == PromptStatus.Error)
                {
                    userInteraction.End();
                    return;
                }
                Handle handle = promptEntityResult.ObjectId.Handle;
                double lengthOfPolyline = getLengthOfPolyline(promptEntityResult.ObjectId);
                // The picked entity is stored on the view model before the duplicate check, so it
                // is stored even when it is already listed.
                viewModel.PolylineId = promptEntityResult.ObjectId;
                viewModel.PolylineHnd = handle;
                viewModel.lengthOfAlignment1 = lengthOfPolyline;
                int num2 = 1;
                string searchName = "";
                string name = "AL_";
                List<string> list = viewModel.allAlignments.Select((Alignment a) => a.Name).ToList();
                // Counts up from 1 until a name is found that no alignment uses; with AL_1 and
                // AL_3 taken, AL_1 is skipped and AL_2 is chosen. Names are compared exactly, so
                // case matters.
                while (true)
                {
                    searchName = "AL_" + num2.ToString();
                    if (list.FindAll((string s) => s == searchName).Count == 0)
                    {
                        name = searchName;
                        break;
                    }
                    num2 += 1;
                }
                Alignment alignment = new Alignment(name, lengthOfPolyline, promptEntityResult.ObjectId);
                alignment.clr = viewModel.PolylineId.getEntityColor();
                alignment.setXdata();
                // Duplicates are found by drawing object id, not by name: the new object is
                // dropped and the user is told the name of the existing entry.
                if (!Enumerable.Any(viewModel.allAlignments, (Alignment a) => a.DWG_Id == alignment.DWG_Id))
                {
                    viewModel.allAlignments.Add(alignment);
                }
                else
                {
                    alignment = Enumerable.FirstOrDefault(Enumerable.Where(viewModel.allAlignments, (Alignment a) => a.DWG_Id == alignment.DWG_Id));
                    Util.Msgbox(LanguageManager.GetString("AddedTo") + alignment.Name);
                }
                userInteraction.End();
            }
            finally
            {
                if (userInteraction != null)
                {
                    userInteraction.Dispose();
                }
            }
        }
        /// <summary>
        /// Opens the entity for read in the working database and never commits; disposing the
        /// transaction ends it. The id must refer to a Polyline, otherwise the cast throws.
        /// </summary>
        public static double getLengthOfPolyline(ObjectId id)
        {
            double result = 0.0;
            Database database = HostApplicationServices.WorkingDatabase;
            Transaction transaction = database.TransactionManager.StartTransaction();
            try
            {
                Polyline polyline = (Polyline)transaction.GetObject(id, OpenMode.ForRead);
                result = polyline.Length;
            }
            finally
            {
                if (transaction != null)
                {
                    transaction.Dispose();
                }
            }
            return result;
        }
        private void validateData(object sender, RoutedEventArgs e)
        {
            // The alignments are copied into a plain list before the checks run.
            List<Alignment> list = new List<Alignment>();
            foreach (Alignment item in viewModel.allAlignments)
            {
                list.Add(item);
            }
            // Names are trimmed, so a name made only of spaces counts as blank.
            List<Alignment> list2 = Enumerable.ToList(Enumerable.Where(list, (Alignment a) => a.Name.Trim() == ""));
            // The check fires when any alignment has a blank name.
            if (Enumerable.Count(list2) > 0)
            {
                Util.Msgbox(LanguageManager.GetString("ExistingAlignments"));
                viewModel.isDataValid = false;
                return;
            }
            List<Alignment> list3 = Enumerable.ToList(list.getAllRepeated((Alignment a) => a.Name));
            // The message shows the name of the first repeated entry; isDataValid is not changed
            // on this path.
            if (Enumerable.Count(list3) > 1)
            {
                Util.Msgbox(LanguageManager.GetString("RepeatedAlignment") + "((" + Enumerable.First(list3).Name + LanguageManager.GetString("SelectValidAlignment"));
                return;
            }
            // Acceptance is reported to the view model only after both checks pass; its OK then
            // writes the alignments' xdata.
            viewModel.isDataValid = true;
            // Called with a null parameter once validation has passed.
            viewModel.ExecuteOk(null);
        }
        private void Zoom_Click(object sender, RoutedEventArgs e)
        {
            Button obj = sender as Button;
            Document document = Application.DocumentManager.MdiActiveDocument;
            Database database = document.Database;
            // The Tag holds the handle as decimal text; it is parsed to a double, then cast to
            // long, so "617" gives handle 617. Passing false looks up the existing object without
            // creating one.
            ObjectId id = database.GetObjectId(false, new Handle((long)Convert.ToDouble(obj.Tag)), 0);
            Utils.ZoomToObject(id, 0.8);
        }

        private void Color_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog colorDialog = new ColorDialog();
            Button obj = sender as Button;
            Document document = Application.DocumentManager.MdiActiveDocument;
            Database database = document.Database;
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            ObjectId id = database.GetObjectId(false, new Handle((long)Convert.ToDouble(obj.Tag)), 0);
            var h = new ColorDialog();
            // Only colors picked by index are applied; a true-color pick changes nothing.
            if (h.ShowDialog() == System.Windows.Forms.DialogResult.OK && h.Color.IsByAci)
            {
                short colorIndex = h.Color.ColorIndex;
                byte b = Convert.ToByte(colorIndex);
                // LookUpRgb returns a packed RGB value. For 16744448 (0xFF8000), num2 = 0 (blue,
                // bits 0 to 7), num3 = 128 (green, bits 8 to 15) and num4 = 255 (red, bits 16 and
                // up). The entity therefore gets an RGB color, not the color index.
                int num = EntityColor.LookUpRgb(b);
                int num2 = num & 255;
                int num3 = (num & 65280) >> 8;
                int num4 = num >> 16;
                Teigha.Colors.Color color = Teigha.Colors.Color.FromRgb((byte)num4, (byte)num3, (byte)num2);
                SetObjColor(id, color);
                // The button background is set to the same RGB value, so the row shows the new
                // color.
                obj.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)num4, (byte)num3, (byte)num2));
                // Regen redraws the drawing so the new color is visible.
                editor.Regen();
            }
        }

        public static void SetObjColor(ObjectId ObjId, Teigha.Colors.Color NewColor)
        {
            Database dwgDb = Application.DocumentManager.MdiActiveDocument.Database;

            Transaction t = dwgDb.TransactionManager.StartTransaction();
            using (t)
            {
                // The third argument true also opens erased objects; the change only takes effect
                // through Commit.
                Entity oE = t.GetObject(ObjId, OpenMode.ForWrite, true) as Entity;
                oE.Color = NewColor;
                t.Commit();
            }

        }

        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            Button obj = sender as Button;
            Document document = Application.DocumentManager.MdiActiveDocument;
            Database database = document.Database;
            // Uses the same Tag-to-handle parsing as Zoom_Click, then finds the alignment whose
            // DWG_Id matches.
            ObjectId objectId = database.GetObjectId(false, new Handle((long)Convert.ToDouble(obj.Tag)), 0);
            Alignment obj2 = Enumerable.FirstOrDefault(Enumerable.Where(viewModel.allAlignments, (Alignment a) => a.DWG_Id == objectId));
            // The prompt joins the localized question, the alignment name and a second localized
            // text, with "\n" and NewLine between them.
            string[] text = new string[6]
            {
                LanguageManager.GetString("RemoveAlignment?"),
                "((",
                obj2.Name,
                "\n",
                Environment.NewLine,
                LanguageManager.GetString("Troca_Alinhamento")
            };
            System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(string.Concat(text), "Alignment", System.Windows.Forms.MessageBoxButtons.YesNo);
            if (dialogResult == System.Windows.Forms.DialogResult.Yes)
            {
                if (obj2 != null)
                {
                    // On Yes, three steps run in order: the xdata under the alignment application
                    // is removed, the cross sections drawn for the alignment are removed (found by
                    // its id and by names built from its name), and the entry is dropped from the
                    // list.
                    objectId.RemoveXdataForApplication(XdataApps.xdataAlignApp);
                    CrossSectionDrawer.RemoveExistingSections(obj2.DWG_Id, obj2.Name + StringTable.ReadInternedString(100086), obj2.Name);
                    viewModel.allAlignments.Remove(obj2);
                }

                // The drawing is regenerated whenever the user answers Yes.
                Application.DocumentManager.MdiActiveDocument.Editor.Regen();
            }

        }
        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            // Only runs when the combo box has items. It reaches into the templates by their part
            // names "toggleButton" and "templateRoot". If the root is not a Border, nothing is
            // changed; otherwise it gets a white background and a gray border.
            if (comboBox.Items.Count > 0)
            {
                ControlTemplate template = comboBox.Template;
                ToggleButton toggleButton = template.FindName("toggleButton", comboBox) as ToggleButton;
                ControlTemplate template2 = toggleButton.Template;
                if (template2.FindName("templateRoot", toggleButton) is Border border)
                {
                    border.Background = new SolidColorBrush(Colors.White);
                    border.BorderBrush = new SolidColorBrush(Colors.Gray);
                }
            }
        }
    }
}
