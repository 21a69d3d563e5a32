/*
 * A WPF dialog that gathers the settings for a data-driven map atlas into one DdAtlasVM, which is
 * also its DataContext. The pick buttons hand control to the drawing editor to select a boundary
 * polyline, a viewport or placement points, and write the results into that view model. The
 * preview handlers and OK copy the view model into a LabelSettings and pass it to
 * SheetGridBuilder, which draws a layout sheet, the sheet numbers in model space, or every atlas
 * sheet. Sheet counts and drawings read the bounds, snap entity and scale that the pick handlers
 * stored, so those picks come first. The text-change handlers turn OK and Model Preview back on,
 * and ValidateInputs then switches them off on any remaining error.
 */
using System;
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using LanlaZa.Windows;
using CYLAVIO.Models.Carto;
using CYLAVIO.ViewModels.Cartography_VMs;
using Singletons;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Application = LanlaZa.ApplicationServices.Application;
using Color = Teigha.Colors.Color;
using Document = LanlaZa.ApplicationServices.Document;
using Window = System.Windows.Window;

namespace CYLAVIO.Views.Cartography_Views;

/// <summary>
/// Interaction logic for DDAtlas_View.xaml
/// </summary>
public partial class DDAtlas_View : Window
{
    /// <summary>
    /// The one view model for the dialog. Every handler reads from it or writes into it, and the
    /// XAML bindings use the same instance as their DataContext.
    /// </summary>
    readonly DdAtlasVM dd_VM;

    /// <summary>
    /// The layouts list must hold at least one name: the first entry is preselected, so an empty
    /// list throws before the dialog shows.
    /// </summary>
    public DDAtlas_View(List<string> layouts)
    {
        InitializeComponent();

        dd_VM = new DdAtlasVM();

        #region databinding

        Title = "Data Driven Atlas";

        OkButton.Content = "OK";
        CloseButton.Content = "Close";
        NumberLabel.Content = "Map Number";
        WidthLabel.Content = "Width";
        HeightLabel.Content = "Height";
        MarginLabel.Content = "Margin";
        ScaleLabel.Content = "Scale";
        LayoutLabel.Content = "Layout";
        ViewportLabel.Content = "Viewport";
        ColumnLabel.Content = "Columns";
        RowLabel.Content = "Rows";
        OffsetLabel.Content = "Offset";
        SheetLabel.Content = "Sheet";
        StatusLabel.Content = "Status";
        InfoLabel.Content = "Info";
        HintLabel.Content = "Hint";
        EntityButton.Content = "Select Boundary";
        ViewportButton.Content = "Select Viewport";
        ModelPreviewButton.Content = "Model Preview";

        // Clearing first drops any inlines the markup already holds, so each of these text blocks
        // ends up showing only its red run.
        TitleTextBlock.Inlines.Clear();
        TitleTextBlock.Inlines.Add(new System.Windows.Documents.Run(" Code ") { Foreground = System.Windows.Media.Brushes.Red });

        SubtitleTextBlock.Inlines.Clear();
        SubtitleTextBlock.Inlines.Add(new System.Windows.Documents.Run(" (response required)") { Foreground = System.Windows.Media.Brushes.Red });

        NoteTextBlock.Inlines.Clear();
        NoteTextBlock.Inlines.Add(new System.Windows.Documents.Run(" (response required)") { Foreground = System.Windows.Media.Brushes.Red });

        // Both the view model and the combo box start on the first layout, so the layout-based
        // handlers have a name even if the user never opens the list.
        dd_VM.layoutNames = layouts;
        DataContext = dd_VM;
        dd_VM.selectedLayout = layouts[0];
        LayoutComboBox.SelectedItem = layouts[0];

        // Close is attached only when nothing is subscribed yet, so the view model can close the
        // dialog by raising getModelExtents, and Close is never attached twice.
        if (dd_VM.getModelExtents == null) dd_VM.getModelExtents += Close;

        #endregion databinding
    }

    private void click_close(object sender, System.Windows.RoutedEventArgs e) { this.Close(); }

    /// <summary>
    /// Makes the preview layout current, then draws sheet 1 of the grid on it. The grid comes from
    /// the boundary corners, with one page measured in drawing units.
    /// </summary>
    private void getLayoutPreview(object sender, System.EventArgs e)
    {
        Document doc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = doc.Editor;
        Database db = doc.Database;
        EditorUserInteraction inter = ed.StartUserInteraction(this);

        try
        {
            // The layout named by previewName is made current before drawing, so the new sheet is
            // built on that layout.
            Teigha.DatabaseServices.LayoutManager.Current.CurrentLayout = dd_VM.previewName;

            double top = dd_VM.mapTop;
            double bottom = dd_VM.mapBottom;
            double left = dd_VM.mapLeft;
            double right = dd_VM.mapRight;

            Point3d mapExtent = new Point3d(dd_VM.mapEasting, dd_VM.mapNorthing, 0);

            TBLR mapExtent_TBLR = new TBLR(top, bottom, left, right);

            LabelSettings lbl = new LabelSettings();
            lbl.totalSheets = dd_VM.totalSheets;
            lbl.firstSheet = dd_VM.firstSheet;
            lbl.Exsheets = dd_VM.Exsheets;
            lbl.showMapNumber = dd_VM.showMapNumber;
            lbl.mapNumber = dd_VM.mapNumber;
            lbl.showMapIndex = dd_VM.showMapIndex;
            lbl.locateMapIndex = dd_VM.locateMapIndex;
            lbl.texScale = dd_VM.texScale;
            lbl.showScale = dd_VM.showScale;
            lbl.locateScale = dd_VM.locateScale;
            lbl.showGrid = dd_VM.showGrid;
            lbl.pageWidth = dd_VM.pageWidth;
            lbl.pageHeight = dd_VM.pageHeight;
            lbl.mapOrigin = new Point3d(dd_VM.mapEasting, dd_VM.mapNorthing, 0);
            lbl.showLegend = dd_VM.showLegend;
            // The label text height is the text scale times 2.5. For example, a texScale of 2
            // gives a height of 5.
            lbl.textHeight = dd_VM.texScale * 2.5;

            Point3d bottomLeft = new Point3d(mapExtent_TBLR.left, mapExtent_TBLR.bottom, 0);
            Point3d topRight = new Point3d(mapExtent_TBLR.right, mapExtent_TBLR.top, 0);

            List<CartoSheet> grids = new List<CartoSheet>();

            // Each cell is a page enlarged by the map scale. For example, pageWidth 420 and
            // mapScale 500 give cells 210000 units wide, tiled from bottomLeft to topRight and
            // snapped on the selected boundary entity.
            grids = GEOM.getSheetPolygons(bottomLeft, topRight, (dd_VM.pageWidth * dd_VM.mapScale), (dd_VM.pageHeight * dd_VM.mapScale), dd_VM.SingleSnapPoint);

            CartoSheet[,] grd = GEOM.getSheetPolygonsArray(bottomLeft, topRight, (dd_VM.pageWidth * dd_VM.mapScale), (dd_VM.pageHeight * dd_VM.mapScale), dd_VM.SingleSnapPoint);

            // Only the sheet numbered 1 is previewed. Find returns null when no cell carries that
            // number, and null is then passed on as the sheet.
            CartoSheet sheet = grids.Find(s => s.SheetNumber == 1);

            // The factor passed is 1000 divided by the map scale. For example, a mapScale of 500
            // gives 2.
            SheetGridBuilder.newLayout((1000 / dd_VM.mapScale), dd_VM.previewName, lbl, sheet, dd_VM);

            // End is reached only when nothing above throws. The finally block disposes the
            // interaction either way.
            inter.End();
        }
        finally { inter?.Dispose(); }
    }

    /// <summary>
    /// Switches to model space and plots the sheet numbers over the map area, holding a document
    /// lock for the whole plot because it writes to the drawing.
    /// </summary>
    private void getModelPreview(object sender, System.EventArgs e)
    {
        Document doc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = doc.Editor;
        Database db = doc.Database;
        // The lock is taken before the editor interaction starts and released in the outer
        // finally, after the interaction is disposed.
        var spDocLock = doc.LockDocument();

        try
        {
            EditorUserInteraction inter = ed.StartUserInteraction(this);

            try
            {
                Teigha.DatabaseServices.LayoutManager.Current.CurrentLayout = "Model";

                double top = dd_VM.mapTop;
                double bottom = dd_VM.mapBottom;
                double left = dd_VM.mapLeft;
                double right = dd_VM.mapRight;

                Point3d mapExtent = new Point3d(dd_VM.mapEasting, dd_VM.mapNorthing, 0);

                // The extent takes its top and left from the view fields and its bottom and right
                // from the boundary. OK and the sheet count handlers build the same extent, so the
                // counts match what is drawn.
                TBLR mapExtent_TBLR = new TBLR(dd_VM.viewTop, bottom, dd_VM.viewLeft, right);

                LabelSettings lbl = new LabelSettings();
                lbl.totalSheets = dd_VM.totalSheets;
                lbl.firstSheet = dd_VM.firstSheet;
                lbl.Exsheets = dd_VM.Exsheets;
                lbl.showMapNumber = dd_VM.showMapNumber;
                lbl.mapNumber = dd_VM.mapNumber;
                lbl.showMapIndex = dd_VM.showMapIndex;
                lbl.locateMapIndex = dd_VM.locateMapIndex;
                lbl.texScale = dd_VM.texScale;
                lbl.showScale = dd_VM.showScale;
                lbl.locateScale = dd_VM.locateScale;
                lbl.showGrid = dd_VM.showGrid;
                lbl.pageWidth = dd_VM.pageWidth;
                lbl.pageHeight = dd_VM.pageHeight;
                lbl.mapOrigin = new Point3d(dd_VM.mapEasting, dd_VM.mapNorthing, 0);

                // Labels are drawn in the colour picked through Color_Click. That field is never
                // set while only true colours or no colour have been chosen.
                SheetGridBuilder.PlotSheetNumbers(mapExtent_TBLR, dd_VM.pageHeight, dd_VM.pageWidth, mapExtent, dd_VM.mapScale, dd_VM.previewName, dd_VM.SingleSnapPoint, lbl, dd_VM.labelColor);

                inter.End();
            }
            finally { inter?.Dispose(); }
        }
        finally
        {
            spDocLock?.Dispose();
        }
    }

    /// <summary>
    /// Lets the user pick a viewport on the layout chosen in the combo box, then stores its centre,
    /// size, scale, layout and id in the view model.
    /// </summary>
    private void getViewport_Click(object sender, System.EventArgs e)
    {
        Document doc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = doc.Editor;
        Database db = doc.Database;

        EditorUserInteraction usr = ed.StartUserInteraction(this);

        try
        {
            // The lock covers only the layout switch. The viewport is later just read inside a
            // transaction.
            using (doc.LockDocument())
            {
                Teigha.DatabaseServices.LayoutManager.Current.CurrentLayout = LayoutComboBox.Text;
            }

            PromptEntityOptions peo = new PromptEntityOptions("\nSelect Viewport: ");
            peo.SetRejectMessage("\nSelect a viewport only.");
            peo.AddAllowedClass(typeof(Viewport), true);
            PromptEntityResult per = ed.GetEntity(peo);

            // On a cancelled or failed pick the interaction is ended and nothing in the view model
            // changes.
            if (per.Status != LanlaZa.EditorInput.PromptStatus.OK)
            {
                usr.End();
                return;
            }

            ObjectId vpId = per.ObjectId;

            Layout lt = Drawing.getLayout(LayoutComboBox.Text);

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Viewport vp = (Viewport)tr.GetObject(vpId, OpenMode.ForRead);
                Point3d vpCenter = vp.CenterPoint;
                double width = vp.Width;
                double height = vp.Height;

                dd_VM.viewportCenter_X = vpCenter.X;
                dd_VM.viewportCenter_Y = vpCenter.Y;
                dd_VM.viewportWidth = width;
                dd_VM.viewportHeight = height;
                // The viewport's custom scale is kept as text. getScaleFromVP reads the scale
                // again through the stored viewportId.
                dd_VM.viewportScale = vp.CustomScale.ToString();
                dd_VM.vp_Layout = LayoutComboBox.Text;
                dd_VM.viewportId = vpId;
                // CIsValid marks that a viewport is now known. resetRun is then called on the view
                // model, as after a boundary pick.
                dd_VM.CIsValid = true;
                dd_VM.resetRun();
            }
            usr.End();
        }
        finally
        {
            usr?.Dispose();
        }
    }

    /// <summary>
    /// Opens a colour dialog. Only a colour chosen by index is applied: its RGB becomes the label
    /// colour and the button background.
    /// </summary>
    private void Color_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        ColorDialog colorDialog = new ColorDialog();
        var button = sender as System.Windows.Controls.Button;
        Document doc = Application.DocumentManager.MdiActiveDocument;
        Database db = doc.Database!;
        Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
        ColorDialog sp = new ColorDialog();

        // A cancelled dialog leaves the current label colour and button as they were.
        if (sp.ShowDialog() != System.Windows.Forms.DialogResult.OK)
        {
            //Do nothing...
        }
        else if (!sp.Color.IsByAci)
        {
            if (sp.Color.IsByBlock)
            {
                ed.WriteMessage("\n----THIS COLOR TYPE IS NOT SUPPORTED: BY BLOCK  ");
            }
            else if (sp.Color.IsByLayer)
            {
                ed.WriteMessage("\n----THIS COLOR TYPE IS NOT SUPPORTED: BY LAYER  ");
            }
            else
            {
                // A true colour is only echoed to the command line as R,G,B. The label colour and
                // the button stay unchanged.
                ed.WriteMessage(sp.Color.Red + "," + sp.Color.Green + "," + sp.Color.Blue + "\n");
            }
        }
        else
        {
            var color = sp.Color.ColorIndex;

            // LookUpRgb returns the index colour as one packed number, which the masks below
            // split. For example, 0xFF8000 gives Red 255, Green 128 and Blue 0.
            var decColor = EntityColor.LookUpRgb(Convert.ToByte(color));

            long Blue = (decColor & 0xFF);
            long Green = ((decColor & 0xFF00) >> 8);
            long Red = (decColor >> 16);

            ed.WriteMessage(Red + "," + Green + "," + Blue + "\n");

            Color acColor = Color.FromRgb((byte)Red, (byte)Green, (byte)Blue);

            // The button shows the same RGB that is stored, so its background tells which label
            // colour is set.
            button.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)Red, (byte)Green, (byte)Blue));

            // Both the raw colour value and the colour object are stored. The preview and sheet
            // number plots use labelColor.
            dd_VM.labelColorValue = acColor.ColorValue;
            dd_VM.labelColor = acColor;

            // The editor is regenerated once the label colour has been stored.
            ed.Regen();
        }
    }

    /// <summary>
    /// Lets the user pick a polyline in model space. Its bounding rectangle becomes the map area,
    /// and its id becomes the snap entity for every sheet grid.
    /// </summary>
    private void getEntity_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        Document doc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = doc.Editor;
        Database db = doc.Database;

        TBLR maprectangle = new TBLR();

        EditorUserInteraction inter = ed.StartUserInteraction(this);

        try
        {
            using (doc.LockDocument())
            {
                // Model space is made current before the prompt, so the polyline is picked from
                // the map rather than from a layout.
                Teigha.DatabaseServices.LayoutManager.Current.CurrentLayout = "Model";
            }

            PromptEntityOptions peo = new PromptEntityOptions("\nSelect Polyline: ");
            peo.SetRejectMessage("\nYou must select a Polyline.");
            peo.AddAllowedClass(typeof(Polyline), true);
            PromptEntityResult per = ed.GetEntity(peo);

            if (per.Status != LanlaZa.EditorInput.PromptStatus.OK)
            {
                inter.End();
                return;
            }

            // The bounds are read from the picked polyline. Bottom, top, left and right feed the
            // sheet grid and the extents used later.
            maprectangle = SheetGridBuilder.GetPolylineBounds(per.ObjectId);

            dd_VM.mapBottom = maprectangle.bottom;
            dd_VM.mapTop = maprectangle.top;
            dd_VM.mapLeft = maprectangle.left;
            dd_VM.mapRight = maprectangle.right;

            // The grid number margins start at the boundary's left edge and top edge.
            dd_VM.xGridNumberMarginSpace = maprectangle.left;
            dd_VM.yGridNumberMarginSpace = maprectangle.top;

            // SingleSnapPoint holds the polyline's id, not a point. Every sheet grid call receives
            // it.
            dd_VM.SingleSnapPoint = per.ObjectId;

            ScaleTextBox.Text = maprectangle.bottom.ToString();
            WidthTextBox.Text = maprectangle.top.ToString();
            HeightTextBox.Text = maprectangle.left.ToString();
            MarginTextBox.Text = maprectangle.right.ToString();

            // boundarySelected records that a boundary has been picked. resetRun is then called on
            // the view model.
            dd_VM.boundarySelected = true;
            dd_VM.resetRun();

            inter.End();
        }
        finally { inter?.Dispose(); }

    }

    /// <summary>
    /// OK: draws every sheet of the atlas into model space, from the values gathered as the model
    /// preview gathers them, and closes the dialog.
    /// </summary>
    private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        TBLR mapExtent_TBLR = new TBLR(dd_VM.viewTop, dd_VM.mapBottom, dd_VM.viewLeft, dd_VM.mapRight);
        Point3d mapExtent = new Point3d(dd_VM.mapEasting, dd_VM.mapNorthing, 0);

        LabelSettings lbl = new LabelSettings();
        lbl.totalSheets = dd_VM.totalSheets;
        lbl.firstSheet = dd_VM.firstSheet;
        lbl.Exsheets = dd_VM.Exsheets;
        lbl.showMapNumber = dd_VM.showMapNumber;
        lbl.mapNumber = dd_VM.mapNumber;
        lbl.showMapIndex = dd_VM.showMapIndex;
        lbl.locateMapIndex = dd_VM.locateMapIndex;
        lbl.texScale = dd_VM.texScale;
        lbl.showScale = dd_VM.showScale;
        lbl.locateScale = dd_VM.locateScale;
        lbl.showGrid = dd_VM.showGrid;
        lbl.pageWidth = dd_VM.pageWidth;
        lbl.pageHeight = dd_VM.pageHeight;
        lbl.mapOrigin = new Point3d(dd_VM.mapEasting, dd_VM.mapNorthing, 0);

        SheetGridBuilder.DrawAtlasSheets(dd_VM, mapExtent_TBLR, dd_VM.pageHeight, dd_VM.pageWidth, mapExtent, dd_VM.mapScale, dd_VM.previewName, dd_VM.SingleSnapPoint, lbl);
        // The dialog closes only after DrawAtlasSheets returns. If drawing throws, the dialog
        // stays open.
        Close();
    }

    /// <summary>
    /// Makes the combo box's layout current and stores one picked point as the location of the
    /// sheet number.
    /// </summary>
    private void getSheetNumberLocation_Click(object sender, System.EventArgs e)
    {
        Document doc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = doc.Editor;
        Database db = doc.Database;

        EditorUserInteraction uim = ed.StartUserInteraction(this);

        try
        {
            Teigha.DatabaseServices.LayoutManager.Current.CurrentLayout = LayoutComboBox.Text;

            PromptPointOptions pto = new PromptPointOptions("\nSelect Location Point: ");
            PromptPointResult ptg = ed.GetPoint(pto);

            // A cancelled pick returns at once and keeps the earlier location. The interaction is
            // still disposed in the finally block.
            if (ptg.Status != LanlaZa.EditorInput.PromptStatus.OK) return;

            Point3d pt = ptg.Value;

            dd_VM.locateSheetNumber_X = pt.X;
            dd_VM.locateSheetNumber_Y = pt.Y;

            uim.End();
        }
        finally { uim?.Dispose(); }
    }

    /// <summary>
    /// Takes an origin point, then a corner from that origin. The origin becomes the QR code
    /// position and the horizontal gap between the two points becomes its width.
    /// </summary>
    private void getQrCodeLocation_Click(object sender, System.EventArgs e)
    {
        Document doc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = doc.Editor;
        Database db = doc.Database;

        EditorUserInteraction uim = ed.StartUserInteraction(this);

        try
        {
            Teigha.DatabaseServices.LayoutManager.Current.CurrentLayout = LayoutComboBox.Text;

            PromptPointOptions pto = new PromptPointOptions("\nSet Origin for Sheet Number: ");
            PromptPointResult ptg = ed.GetPoint(pto);

            if (ptg.Status != LanlaZa.EditorInput.PromptStatus.OK) return;

            Point3d ptOrigin = ptg.Value;

            PromptCornerOptions pco = new PromptCornerOptions("\nSet Corner y of Index Map: ", ptOrigin);
            PromptPointResult ptgCorner = ed.GetCorner(pco);

            if (ptgCorner.Status != LanlaZa.EditorInput.PromptStatus.OK) return;

            Point3d ptCorner = ptgCorner.Value;

            dd_VM.locateQRCode_X = ptOrigin.X;
            dd_VM.locateQRCode_Y = ptOrigin.Y;
            // Only the X distance counts, and Abs keeps it positive either way. For example, an
            // origin X of 10 and a corner X of 4 give a width of 6.
            dd_VM.QRCode_width = Math.Abs(ptCorner.X - ptOrigin.X);

            uim.End();
        }
        finally { uim?.Dispose(); }
    }

    /// <summary>
    /// Takes two opposite corners of the index map on the chosen layout. Stores their lower-left
    /// point, their width and a height that follows the page's proportions.
    /// </summary>
    private void getIndexPlanLocation_Click(object sender, System.EventArgs e)
    {
        Document doc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = doc.Editor;
        Database db = doc.Database;

        EditorUserInteraction uim = ed.StartUserInteraction(this);

        try
        {
            Teigha.DatabaseServices.LayoutManager.Current.CurrentLayout = LayoutComboBox.Text;

            PromptPointOptions pto = new PromptPointOptions("\nSet Origin for Sheet Number: ");
            PromptPointResult ptg = ed.GetPoint(pto);

            if (ptg.Status != LanlaZa.EditorInput.PromptStatus.OK) return;

            Point3d ptOriginY = ptg.Value;

            PromptCornerOptions pco = new PromptCornerOptions("\nSet Corner y of Index Map: ", ptOriginY);
            PromptPointResult ptgCorner = ed.GetCorner(pco);

            if (ptgCorner.Status != LanlaZa.EditorInput.PromptStatus.OK) return;

            Point3d ptCorner = ptgCorner.Value;

            // The smaller X and the smaller Y are kept, so the stored location is the lower-left
            // corner whichever way the user dragged. For example, (50,80) and (20,120) give
            // (20,80).
            dd_VM.locateIndexMap_X = ptOriginY.X < ptCorner.X ? ptOriginY.X : ptCorner.X;
            dd_VM.locateIndexMap_Y = ptOriginY.Y < ptCorner.Y ? ptOriginY.Y : ptCorner.Y;
            dd_VM.IndexMapWidth = Math.Abs(ptCorner.X - ptOriginY.X);
            // The height keeps the page's aspect ratio and ignores the corner's Y. For example, a
            // width of 100 on a 420 × 297 page gives a height of about 70.7.
            dd_VM.IndexMapHeight = dd_VM.IndexMapWidth * (dd_VM.pageHeight / dd_VM.pageWidth);

            // This flag marks that the index map location has been set.
            dd_VM.getIndexMapLocation = true;

            uim.End();
        }
        finally { uim?.Dispose(); }
    }

    /// <summary>
    /// Stores one picked point as the scale bar location and sets the scale bar factor from the
    /// current map scale.
    /// </summary>
    private void getScaleBarLocation_Click(object sender, System.EventArgs e)
    {
        Document doc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = doc.Editor;
        Database db = doc.Database;

        EditorUserInteraction uim = ed.StartUserInteraction(this);

        try
        {
            Teigha.DatabaseServices.LayoutManager.Current.CurrentLayout = LayoutComboBox.Text;

            PromptPointOptions pto = new PromptPointOptions("\nSelect Location Point: ");
            PromptPointResult ptg = ed.GetPoint(pto);

            if (ptg.Status != LanlaZa.EditorInput.PromptStatus.OK) return;

            Point3d pt = ptg.Value;

            dd_VM.locateScalebar_X = pt.X;
            dd_VM.locateScalebar_Y = pt.Y;
            // The factor is 1000 divided by the map scale, as in the layout preview. A mapScale of
            // 1000 gives 1.
            dd_VM.ScalebarProps.ScaleFactor = 1000 / dd_VM.mapScale;

            uim.End();
        }
        finally { uim?.Dispose(); }
    }

    /// <summary>
    /// Opens the scale bar dialog on the current properties. Only an accepted dialog replaces them.
    /// </summary>
    private void selectScaleBar_Click(object sender, System.EventArgs e)
    {
        ScaleBarView sb = new ScaleBarView(true, dd_VM.ScalebarProps);

        bool? dlgResult = Application.ShowModalWindow(this, sb);

        if (dlgResult == true)
        {
            dd_VM.ScalebarProps = sb.vm;
            // The factor is set again after the dialog's properties are taken, so it always
            // follows the current map scale.
            dd_VM.ScalebarProps.ScaleFactor = 1000 / dd_VM.mapScale;
        }

    }

    /// <summary>
    /// Takes the north arrow properties from the dialog only when it returns true. A cancel or
    /// close keeps the old ones.
    /// </summary>
    private void selectNorthArrow_Click(object sender, System.EventArgs e)
    {
        NA_View nv = new NA_View(true);

        bool? _dlgResult = Application.ShowModalWindow(this, nv);

        if (_dlgResult == true)
        {
            dd_VM.NorthArrowProps = nv.nvm;
        }
    }

    /// <summary>
    /// Reads the map scale from the stored viewport. With that scale it recomputes the orthogonal
    /// sheet counts and the number of sheets in the area over the same extent that OK draws.
    /// </summary>
    private void getScaleFromVP(object sender, System.Windows.RoutedEventArgs e)
    {
        ObjectId vpId = dd_VM.viewportId;

        TBLR vpCoords;
        vpCoords = new TBLR();

        // The scale comes from the viewport id saved by getViewport_Click. The remaining steps all
        // use this new scale.
        dd_VM.mapScale = SheetGridBuilder.GetViewportScale(dd_VM.viewportId);

        vpCoords = new TBLR(dd_VM.viewTop, dd_VM.mapBottom, dd_VM.viewLeft, dd_VM.mapRight);

        // getSheetsOrthoganal returns at least two counts. The first becomes mapSheets and the
        // second becomes totalSheets, which the label settings later carry.
        int[] orxPages = Carto_fncntns.getSheetsOrthoganal(vpCoords, dd_VM.pageHeight, dd_VM.pageWidth, dd_VM.mapScale, dd_VM.SingleSnapPoint);

        dd_VM.mapSheets = orxPages[0];
        dd_VM.totalSheets = orxPages[1];

        // sheetsInArea is counted separately, over the same extent, page size, scale and snap
        // entity.
        dd_VM.sheetsInArea = SheetGridBuilder.CountSheetsInArea(vpCoords, dd_VM.pageHeight, dd_VM.pageWidth, dd_VM.mapScale, dd_VM.SingleSnapPoint);
    }

    /// <summary>
    /// The buttons are enabled first and ValidateInputs only ever disables them, so this order lets
    /// one error anywhere keep them off.
    /// </summary>
    // The sheet counts of getScaleFromVP, at the scale already set.
    private void Calc_Sheets(object sender, System.Windows.RoutedEventArgs e)
    {
        // Unlike getScaleFromVP, no viewport is read, so the scale currently held by the view
        // model is used as it stands.
        TBLR vpCoords = new TBLR(dd_VM.viewTop, dd_VM.mapBottom, dd_VM.viewLeft, dd_VM.mapRight);
        int[] orxPages = Carto_fncntns.getSheetsOrthoganal(vpCoords, dd_VM.pageHeight, dd_VM.pageWidth, dd_VM.mapScale, dd_VM.SingleSnapPoint);
        dd_VM.mapSheets = orxPages[0];
        dd_VM.totalSheets = orxPages[1];
        dd_VM.sheetsInArea = SheetGridBuilder.CountSheetsInArea(vpCoords, dd_VM.pageHeight, dd_VM.pageWidth, dd_VM.mapScale, dd_VM.SingleSnapPoint);
    }

    /// <summary>
    /// Handles edits to the map number. Both action buttons are turned on, then the number box's
    /// own error and ValidateInputs can turn them off.
    /// </summary>
    private void TxtNumber_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        OkButton.IsEnabled = true;
        ModelPreviewButton.IsEnabled = true;

        if (System.Windows.Controls.Validation.GetHasError(NumberTextBox))
        {
            OkButton.IsEnabled = false;
            ModelPreviewButton.IsEnabled = false;
        }

        ValidateInputs();
    }

    /// <summary>
    /// Does the same work as the EventArgs overload above, with the signature for routed events. A
    /// change made to one has to be made to the other to keep the two the same.
    /// </summary>
    private void getModelPreview(object sender, System.Windows.RoutedEventArgs e)
    {
        Document doc = Application.DocumentManager.MdiActiveDocument;
        Editor ed = doc.Editor;
        Database db = doc.Database;
        var spDocLock = doc.LockDocument();

        try
        {
            EditorUserInteraction inter = ed.StartUserInteraction(this);

            try
            {
                Teigha.DatabaseServices.LayoutManager.Current.CurrentLayout = "Model";

                double top = dd_VM.mapTop;
                double bottom = dd_VM.mapBottom;
                double left = dd_VM.mapLeft;
                double right = dd_VM.mapRight;

                Point3d mapExtent = new Point3d(dd_VM.mapEasting, dd_VM.mapNorthing, 0);

                TBLR mapExtent_TBLR = new TBLR(dd_VM.viewTop, bottom, dd_VM.viewLeft, right);

                LabelSettings lbl = new LabelSettings();
                lbl.totalSheets = dd_VM.totalSheets;
                lbl.firstSheet = dd_VM.firstSheet;
                lbl.Exsheets = dd_VM.Exsheets;
                lbl.showMapNumber = dd_VM.showMapNumber;
                lbl.mapNumber = dd_VM.mapNumber;
                lbl.showMapIndex = dd_VM.showMapIndex;
                lbl.locateMapIndex = dd_VM.locateMapIndex;
                lbl.texScale = dd_VM.texScale;
                lbl.showScale = dd_VM.showScale;
                lbl.locateScale = dd_VM.locateScale;
                lbl.showGrid = dd_VM.showGrid;
                lbl.pageWidth = dd_VM.pageWidth;
                lbl.pageHeight = dd_VM.pageHeight;
                lbl.mapOrigin = new Point3d(dd_VM.mapEasting, dd_VM.mapNorthing, 0);

                SheetGridBuilder.PlotSheetNumbers(mapExtent_TBLR, dd_VM.pageHeight, dd_VM.pageWidth, mapExtent, dd_VM.mapScale, dd_VM.previewName, dd_VM.SingleSnapPoint, lbl, dd_VM.labelColor);

                inter.End();
            }
            finally { inter?.Dispose(); }
        }
        finally
        {
            spDocLock?.Dispose();
        }
    }

    /// <summary>
    /// Turns off OK and Model Preview when any bound input has a validation error or the view model
    /// reports an error or is not valid. It never turns them on.
    /// </summary>
    private void ValidateInputs()
    {
        if (System.Windows.Controls.Validation.GetHasError(ScaleTextBox))
        {
            OkButton.IsEnabled = false;
            ModelPreviewButton.IsEnabled = false;
        }
        if (System.Windows.Controls.Validation.GetHasError(WidthTextBox))
        {
            OkButton.IsEnabled = false;
            ModelPreviewButton.IsEnabled = false;
        }
        if (System.Windows.Controls.Validation.GetHasError(HeightTextBox))
        {
            OkButton.IsEnabled = false;
            ModelPreviewButton.IsEnabled = false;
        }
        if (System.Windows.Controls.Validation.GetHasError(MarginTextBox))
        {
            OkButton.IsEnabled = false;
            ModelPreviewButton.IsEnabled = false;
        }
        if (System.Windows.Controls.Validation.GetHasError(ViewportTextBox))
        {
            OkButton.IsEnabled = false;
            ModelPreviewButton.IsEnabled = false;
        }
        if (System.Windows.Controls.Validation.GetHasError(ColumnTextBox))
        {
            OkButton.IsEnabled = false;
            ModelPreviewButton.IsEnabled = false;
        }
        if (System.Windows.Controls.Validation.GetHasError(RowTextBox))
        {
            OkButton.IsEnabled = false;
            ModelPreviewButton.IsEnabled = false;
        }
        if (System.Windows.Controls.Validation.GetHasError(OffsetTextBox))
        {
            OkButton.IsEnabled = false;
            ModelPreviewButton.IsEnabled = false;
        }
        if (System.Windows.Controls.Validation.GetHasError(SheetComboBox))
        {
            OkButton.IsEnabled = false;
            ModelPreviewButton.IsEnabled = false;
        }
        // Besides the per-control errors, the view model's own HasErrors and IsValid checks can
        // disable both buttons.
        if (dd_VM.HasErrors || !dd_VM.IsValid)
        {
            OkButton.IsEnabled = false;
            ModelPreviewButton.IsEnabled = false;
        }
        // A map scale of 1 or less disables Calc Sheets and OK but leaves Model Preview as the
        // checks above left it. For example, a mapScale of 1 disables both buttons, while 2 turns
        // Calc Sheets back on.
        if (dd_VM.mapScale <= 1)
        {
            CalcSheetsButton.IsEnabled = false;
            OkButton.IsEnabled = false;
        }
        else
        {
            CalcSheetsButton.IsEnabled = true;
        }
    }

    /// <summary>
    /// Handles edits typed into an editable combo box. It works like TxtNumber_TextChanged but
    /// skips the number box check and goes straight to ValidateInputs.
    /// </summary>
    private void PART_EditableTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        OkButton.IsEnabled = true;
        ModelPreviewButton.IsEnabled = true;

        ValidateInputs();
    }
}
