/*
 * Runs the point-group manager window, which is bound to a PGM_VM and acts on point groups in the
 * active drawing. Its buttons and menu items look up a group either by the name passed as a
 * CommandParameter or through the view model's selected group, then zoom to it, delete it, export
 * its points, or show or hide it. The block-inserting event starts a command in the drawing when
 * points already exist there and waits for that command's cancellation before going on. Closing
 * the window only hides it, so the same instance and its view model stay alive.
 */
using LanlaZa.Windows;
using CYLAVIO.Extensions;
using CYLAVIO.Helpers;
using CYLAVIO.Models.PointGroup;
using CYLAVIO.ViewModels;
using CYLAVIO.ViewModels.PG_VMs;
using CYLAVIO.Views.Topography_Views;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using static CYLAVIO.Interface.Helpers.CADHelpers;
using Application = LanlaZa.ApplicationServices.Application;
using MessageBox = System.Windows.Forms.MessageBox;

namespace CYLAVIO.Views.PG_Views
{
    /// <summary>
    /// Lógica de interacción para PGM_View.xaml
    /// </summary>
    public partial class PGM_View : Window
    {
        private bool _disposed = false;
        private Action Preparation = null;
        public event BeginBlockInsertingEventHandler BeginBlockInserting;
        public PointGroup SelectedPointGroup { get; set; }
        private PGM_VM pgmVM;
        /// <summary>
        /// Set while a CommandCancelled subscription is pending, so repeated block-inserting events
        /// cannot add the handler twice.
        /// </summary>
        private bool waitingForCancel = false;
        private string currentpath = null;

        public PGM_View(PGM_VM vm)
        {
            this.InitializeComponent();

            // The window subscribes to its own event, so each raise of BeginBlockInserting runs
            // the handler below.
            this.BeginBlockInserting += this.BlkPalette_BeginBlockInserting;
            this.pgmVM = vm;
            this.DataContext = vm;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancelling the close and hiding the window keeps the instance for reuse, and
            // Close_Click therefore hides it as well.
            e.Cancel = true;
            this.Hide();
            base.OnClosing(e);
        }

        /// <summary>
        /// Reapplies the localized text to each menu item, column and header, using the Spanish
        /// keys passed to LanguageManager.
        /// </summary>
        public void updateTranslations()
        {
            blockMenuItemFirst.Header = LanguageManager.GetString("Archivo");
            blockMenuItemSecond.Header = LanguageManager.GetString("Guardar");
            blockMenuItemThird.Header = LanguageManager.GetString("Guardar como");
            zoomMenuItemFirst.Header = LanguageManager.GetString("Importar");
            zoomMenuItemSecond.Header = LanguageManager.GetString("Empezar a dibujar");
            pointsMenuItemFirst.Header = LanguageManager.GetString("Crear grupo");
            pointsMenuItemSecond.Header = LanguageManager.GetString("Editar grupo");
            pointsMenuItemThird.Header = LanguageManager.GetString("Editar puntos por grupo");
            pointsMenuItemFourth.Header = LanguageManager.GetString("Editar puntos por código");
            pointsMenuItemFifth.Header = LanguageManager.GetString("Establecer por defecto");
            deleteMenuItemFirst.Header = LanguageManager.GetString("Mostrar todos los puntos");
            deleteMenuItemSecond.Header = LanguageManager.GetString("Mostrar grupo");
            deleteMenuItemThird.Header = LanguageManager.GetString("Ocultar grupo");
            exportMenuItemFirst.Header = LanguageManager.GetString("Editar estilo de grupo");
            exportMenuItemSecond.Header = LanguageManager.GetString("Editar estilo de punto");
            exportMenuItemThird.Header = LanguageManager.GetString("Eliminar grupo");
            exportMenuItemFourth.Header = LanguageManager.GetString("Eliminar puntos en el dibujo");
            exportMenuItemFifth.Header = LanguageManager.GetString("Eliminar puntos en el grupo");
            nameColumn.Header = LanguageManager.GetString("Acción");
            detailsExpander.Header = LanguageManager.GetString("Acción");
            this.Title = LanguageManager.GetString("Puntos");
            int totalPoints = pgmVM.TotalPoints;
            // For example, if the key resolves to "Total points" and TotalPoints is 12, the text
            // becomes "Total points (12)".
            pgmVM.TotalPointsText = LanguageManager.GetString("Total de puntos") + " (" + totalPoints.ToString() + ")";
        }

        private void BlkPalette_BeginBlockInserting(object sender, BeginBlockInsertingEventArgs e)
        {
            // An empty block name makes the handler do nothing, which is what happens when
            // Zoom_Click raises the event with "".
            if (!string.IsNullOrEmpty(e.BlockName))
            {
                var doc = Application.DocumentManager.MdiActiveDocument;
                currentpath = e.BlockName;
                Preparation = Preparing(e.BlockName);
                // When the drawing already holds points, a command is sent and the rest of the
                // work waits until it is cancelled. Otherwise the prepared action, if any, runs at
                // once.
                int pointCount = ReadPointsFromCurrentDWGFile().Count;
                if (pointCount > 0)
                {
                    if (!waitingForCancel)
                    {
                        waitingForCancel = true;
                        // The subscription is made before the command string is sent, so the
                        // cancellation of that command is caught.
                        doc.CommandCancelled += new CommandEventHandler(Dwg_CommandCancelled);
                        doc.SendStringToExecute("_PointSFCad ", false, false, true);
                    }
                }
                else
                    Preparation?.Invoke();
            }
        }

        private void Dwg_CommandCancelled(object sender, CommandEventArgs e)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            // Only the first cancellation after a send is handled. The handler unsubscribes
            // itself, so later cancellations in the document do nothing here.
            if (waitingForCancel)
            {
                waitingForCancel = false;
                doc.CommandCancelled -= Dwg_CommandCancelled;
                InsertPoints();
            }
        }


        private Action Preparing(string BlockName) => null;

        void InsertPoints()
        {
            currentpath = null;
        }

        private void Zoom_Click(object sender, RoutedEventArgs e)
        {
            BeginBlockInserting?.Invoke(sender, new BeginBlockInsertingEventArgs(""));

            var doc = Application.DocumentManager.MdiActiveDocument;
            // The sender must be a Button whose CommandParameter holds the group's name. The first
            // group with that name supplies the extents used for the zoom.
            object groupName = (sender as Button).CommandParameter;

            var pntGroup = pgmVM.PointGroups.Where(x => x.Name == groupName.ToString()).FirstOrDefault();
            var extntGroup = pntGroup.getExtents();
            doc.Editor.Zoom(extntGroup);
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;

            // The list's button and the ribbon item both give the group's name as their CommandParameter.
            object groupName = (sender as ICommandSource).CommandParameter;

            // The group is looked up in EntryPoint.pgmVM, not in the view model this window was
            // built with.
            var pntGroup = EntryPoint.pgmVM.PointGroups.ToList().Where(x => x.Name == groupName.ToString()).FirstOrDefault();

            if (pntGroup != null)
            {
                // Choosing No returns before anything is deleted or refreshed.
                if (MessageBox.Show(LanguageManager.GetString("Eliminar_grupo") + " '" + pntGroup.Name + "'?", "Eliminar", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                    return;

                pntGroup.DeletePointGroup();
            }

            // The refresh runs even when no group matched the name.
            EntryPoint.pgmVM.RefreshPointGroups();
        }

        // The ribbon items act on the group picked in the list (Mostrar todos: on every group).
        private void SaveAs_Click(object sender, RoutedEventArgs e)
        {
            // With no group selected, the null-conditional passes null as the point list.
            PointGroupHelper.ExportPointsUsingDialog(pgmVM.SelectedPointGroup?.points);
        }

        private void ShowAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (PointGroup pg in pgmVM.PointGroups)
                SetVisible(pg, true);
        }

        private void ShowGroup_Click(object sender, RoutedEventArgs e) => SetVisible(pgmVM.SelectedPointGroup, true);

        private void HideGroup_Click(object sender, RoutedEventArgs e) => SetVisible(pgmVM.SelectedPointGroup, false);

        private static void SetVisible(PointGroup pg, bool visible)
        {
            // Guards the Show and Hide items when nothing is selected in the list.
            if (pg == null)
                return;
            // The flag is set first, so TogglePointGroup receives the group already carrying its
            // new value.
            pg.Visible = visible;
            PgStatistics.TogglePointGroup(pg);
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Help_Click(object sender, RoutedEventArgs e)
        {
            ProcessStartInfo sInfo = new ProcessStartInfo();
            sInfo.FileName = "https://help.example/Ayuda/manual.pdf#page=43";
            // Shell execution lets Process.Start open the address with the system's default
            // handler instead of treating it as an executable.
            sInfo.UseShellExecute = true;
            Process.Start(sInfo);
        }

        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a single click starts a drag, so a double click on the title bar does not call
            // DragMove.
            if (e.ClickCount == 1)
            {
                DragMove();
            }
        }
    }
}
