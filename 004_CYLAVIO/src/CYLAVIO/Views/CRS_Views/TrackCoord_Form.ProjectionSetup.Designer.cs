using Singletons;

namespace CYLAVIO.Views.CRS_Views
{
    public partial class TrackCoord_Form : System.Windows.Forms.UserControl
    {
        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.cancelButton = new System.Windows.Forms.Button();
            this.applyButton = new System.Windows.Forms.Button();
            this.coordinateGroup = new System.Windows.Forms.GroupBox();
            this.crsComboBox = new System.Windows.Forms.ComboBox();
            this.crsLabel = new System.Windows.Forms.Label();
            this.decimalsComboBox = new System.Windows.Forms.ComboBox();
            this.precisionLabel = new System.Windows.Forms.Label();
            this.linkCheckBox = new System.Windows.Forms.CheckBox();
            this.coordPanel = new System.Windows.Forms.Panel();
            this.leftLayout = new System.Windows.Forms.TableLayoutPanel();
            this.labelLonDegrees = new System.Windows.Forms.Label();
            this.labelLatDegrees = new System.Windows.Forms.Label();
            this.sourceZLabel = new System.Windows.Forms.Label();
            this.sourceUnitLabel = new System.Windows.Forms.Label();
            this.sourceFormatLabel = new System.Windows.Forms.Label();
            this.sourceDatumLabel = new System.Windows.Forms.Label();
            this.labelCoordText = new System.Windows.Forms.Label();
            this.labelRawValue = new System.Windows.Forms.Label();
            this.rightLayout = new System.Windows.Forms.TableLayoutPanel();
            this.labelXValue = new System.Windows.Forms.Label();
            this.targetZLabel = new System.Windows.Forms.Label();
            this.targetUnitLabel = new System.Windows.Forms.Label();
            this.targetFormatLabel = new System.Windows.Forms.Label();
            this.targetDatumLabel = new System.Windows.Forms.Label();
            this.labelSecondValue = new System.Windows.Forms.Label();
            this.labelThirdValue = new System.Windows.Forms.Label();
            this.labelYValue = new System.Windows.Forms.Label();
            this.labelSingleCoord = new System.Windows.Forms.Label();
            this.labelTargetCoord = new System.Windows.Forms.Label();
            this.noCrsLabel = new System.Windows.Forms.Label();
            this.coordinateGroup.SuspendLayout();
            this.coordPanel.SuspendLayout();
            this.leftLayout.SuspendLayout();
            this.rightLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35068), ResourceConstants.ReadInt32(35072));
            this.cancelButton.Name = StringTable.ReadInternedString(58003);
            this.cancelButton.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35076), ResourceConstants.ReadInt32(35080));
            this.cancelButton.TabIndex = ResourceConstants.ReadInt32(35084);
            this.cancelButton.Text = StringTable.ReadInternedString(58024);
            this.cancelButton.UseVisualStyleBackColor = ResourceConstants.ReadInt32(35088) != 0;
            this.cancelButton.Click += new System.EventHandler(this.HandleCoordinateRequest);
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35092), ResourceConstants.ReadInt32(35096));
            this.applyButton.Name = StringTable.ReadInternedString(58039);
            this.applyButton.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35100), ResourceConstants.ReadInt32(35104));
            this.applyButton.TabIndex = ResourceConstants.ReadInt32(35108);
            this.applyButton.Text = StringTable.ReadInternedString(58054);
            this.applyButton.UseVisualStyleBackColor = ResourceConstants.ReadInt32(35112) != 0;
            // 
            // coordinateGroup
            // 
            this.coordinateGroup.Controls.Add(this.crsComboBox);
            this.coordinateGroup.Controls.Add(this.crsLabel);
            this.coordinateGroup.Controls.Add(this.decimalsComboBox);
            this.coordinateGroup.Controls.Add(this.precisionLabel);
            this.coordinateGroup.Controls.Add(this.linkCheckBox);
            this.coordinateGroup.FlatStyle = (System.Windows.Forms.FlatStyle)ResourceConstants.ReadInt32(35116);
            this.coordinateGroup.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(35120), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(35124), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(35128), (byte)ResourceConstants.ReadInt32(35132));
            this.coordinateGroup.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35136), ResourceConstants.ReadInt32(35140));
            this.coordinateGroup.Name = StringTable.ReadInternedString(58067);
            this.coordinateGroup.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35144), ResourceConstants.ReadInt32(35148));
            this.coordinateGroup.TabIndex = ResourceConstants.ReadInt32(35152);
            this.coordinateGroup.TabStop = ResourceConstants.ReadInt32(35156) != 0;
            this.coordinateGroup.Text = StringTable.ReadInternedString(1975);
            // 
            // crsComboBox
            // 
            this.crsComboBox.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ResourceConstants.ReadInt32(35160);
            this.crsComboBox.FormattingEnabled = ResourceConstants.ReadInt32(35164) != 0;
            this.crsComboBox.Items.AddRange(new object[] {
            StringTable.ReadInternedString(58086),
            StringTable.ReadInternedString(58117)});
            this.crsComboBox.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35180), ResourceConstants.ReadInt32(35184));
            this.crsComboBox.Name = StringTable.ReadInternedString(58136);
            this.crsComboBox.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35188), ResourceConstants.ReadInt32(35192));
            this.crsComboBox.TabIndex = ResourceConstants.ReadInt32(35196);
            this.crsComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSecondaryNoop);
            // 
            // crsLabel
            // 
            this.crsLabel.AutoSize = ResourceConstants.ReadInt32(35200) != 0;
            this.crsLabel.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(35204), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(35208), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(35212), (byte)ResourceConstants.ReadInt32(35216));
            this.crsLabel.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35220), ResourceConstants.ReadInt32(35224));
            this.crsLabel.Name = StringTable.ReadInternedString(58155);
            this.crsLabel.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35228), ResourceConstants.ReadInt32(35232));
            this.crsLabel.TabIndex = ResourceConstants.ReadInt32(35236);
            this.crsLabel.Text = StringTable.ReadInternedString(58174);
            // 
            // decimalsComboBox
            // 
            this.decimalsComboBox.DropDownStyle = (System.Windows.Forms.ComboBoxStyle)ResourceConstants.ReadInt32(35240);
            this.decimalsComboBox.FormattingEnabled = ResourceConstants.ReadInt32(35244) != 0;
            this.decimalsComboBox.Items.AddRange(new object[] {
            StringTable.ReadInternedString(24620),
            StringTable.ReadInternedString(29082),
            StringTable.ReadInternedString(58189),
            StringTable.ReadInternedString(58192),
            StringTable.ReadInternedString(58195)});
            this.decimalsComboBox.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35272), ResourceConstants.ReadInt32(35276));
            this.decimalsComboBox.Name = StringTable.ReadInternedString(58198);
            this.decimalsComboBox.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35280), ResourceConstants.ReadInt32(35284));
            this.decimalsComboBox.TabIndex = ResourceConstants.ReadInt32(35288);
            this.decimalsComboBox.SelectedIndexChanged += new System.EventHandler(this.OnResizeNoop);
            // 
            // precisionLabel
            // 
            this.precisionLabel.AutoSize = ResourceConstants.ReadInt32(35292) != 0;
            this.precisionLabel.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(35296), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(35300), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(35304), (byte)ResourceConstants.ReadInt32(35308));
            this.precisionLabel.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35312), ResourceConstants.ReadInt32(35316));
            this.precisionLabel.Name = StringTable.ReadInternedString(58217);
            this.precisionLabel.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35320), ResourceConstants.ReadInt32(35324));
            this.precisionLabel.TabIndex = ResourceConstants.ReadInt32(35328);
            this.precisionLabel.Text = StringTable.ReadInternedString(58230);
            // 
            // linkCheckBox
            // 
            this.linkCheckBox.AutoSize = ResourceConstants.ReadInt32(35332) != 0;
            this.linkCheckBox.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(35336), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(35340), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(35344), (byte)ResourceConstants.ReadInt32(35348));
            this.linkCheckBox.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35352), ResourceConstants.ReadInt32(35356));
            this.linkCheckBox.Name = StringTable.ReadInternedString(58273);
            this.linkCheckBox.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35360), ResourceConstants.ReadInt32(35364));
            this.linkCheckBox.TabIndex = ResourceConstants.ReadInt32(35368);
            this.linkCheckBox.Text = StringTable.ReadInternedString(58292);
            this.linkCheckBox.UseVisualStyleBackColor = ResourceConstants.ReadInt32(35372) != 0;
            this.linkCheckBox.CheckedChanged += new System.EventHandler(this.OnLinkCheckedChanged);
            // 
            // coordPanel
            // 
            this.coordPanel.Controls.Add(this.leftLayout);
            this.coordPanel.Controls.Add(this.rightLayout);
            this.coordPanel.Controls.Add(this.labelSingleCoord);
            this.coordPanel.Controls.Add(this.labelTargetCoord);
            this.coordPanel.Dock = (System.Windows.Forms.DockStyle)ResourceConstants.ReadInt32(35376);
            this.coordPanel.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35380), ResourceConstants.ReadInt32(35384));
            this.coordPanel.Name = StringTable.ReadInternedString(58345);
            this.coordPanel.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35388), ResourceConstants.ReadInt32(35392));
            this.coordPanel.TabIndex = ResourceConstants.ReadInt32(35396);
            // 
            // leftLayout
            // 
            this.leftLayout.AutoSize = ResourceConstants.ReadInt32(35400) != 0;
            this.leftLayout.CellBorderStyle = (System.Windows.Forms.TableLayoutPanelCellBorderStyle)ResourceConstants.ReadInt32(35404);
            this.leftLayout.ColumnCount = ResourceConstants.ReadInt32(35408);
            this.leftLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.leftLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle((System.Windows.Forms.SizeType)ResourceConstants.ReadInt32(35412), ResourceConstants.ReadSingle(35416)));
            this.leftLayout.Controls.Add(this.labelLonDegrees, ResourceConstants.ReadInt32(35420), ResourceConstants.ReadInt32(35424));
            this.leftLayout.Controls.Add(this.labelLatDegrees, ResourceConstants.ReadInt32(35428), ResourceConstants.ReadInt32(35432));
            this.leftLayout.Controls.Add(this.sourceZLabel, ResourceConstants.ReadInt32(35436), ResourceConstants.ReadInt32(35440));
            this.leftLayout.Controls.Add(this.sourceUnitLabel, ResourceConstants.ReadInt32(35444), ResourceConstants.ReadInt32(35448));
            this.leftLayout.Controls.Add(this.sourceFormatLabel, ResourceConstants.ReadInt32(35452), ResourceConstants.ReadInt32(35456));
            this.leftLayout.Controls.Add(this.sourceDatumLabel, ResourceConstants.ReadInt32(35460), ResourceConstants.ReadInt32(35464));
            this.leftLayout.Controls.Add(this.labelCoordText, ResourceConstants.ReadInt32(35468), ResourceConstants.ReadInt32(35472));
            this.leftLayout.Controls.Add(this.labelRawValue, ResourceConstants.ReadInt32(35476), ResourceConstants.ReadInt32(35480));
            this.leftLayout.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35484), ResourceConstants.ReadInt32(35488));
            this.leftLayout.Name = StringTable.ReadInternedString(58358);
            this.leftLayout.RowCount = ResourceConstants.ReadInt32(35492);
            this.leftLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.leftLayout.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)ResourceConstants.ReadInt32(35496), ResourceConstants.ReadSingle(35500)));
            this.leftLayout.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)ResourceConstants.ReadInt32(35504), ResourceConstants.ReadSingle(35508)));
            this.leftLayout.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)ResourceConstants.ReadInt32(35512), ResourceConstants.ReadSingle(35516)));
            this.leftLayout.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35520), ResourceConstants.ReadInt32(35524));
            this.leftLayout.TabIndex = ResourceConstants.ReadInt32(35528);
            // 
            // labelLonDegrees
            // 
            this.labelLonDegrees.Anchor = (System.Windows.Forms.AnchorStyles)ResourceConstants.ReadInt32(35532);
            this.labelLonDegrees.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(35536), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(35540), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(35544), (byte)ResourceConstants.ReadInt32(35548));
            this.labelLonDegrees.ForeColor = System.Drawing.Color.Blue;
            this.labelLonDegrees.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35552), ResourceConstants.ReadInt32(35556));
            this.labelLonDegrees.Name = StringTable.ReadInternedString(58393);
            this.labelLonDegrees.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35560), ResourceConstants.ReadInt32(35564));
            this.labelLonDegrees.TabIndex = ResourceConstants.ReadInt32(35568);
            this.labelLonDegrees.Text = StringTable.ReadInternedString(58402);
            // 
            // labelLatDegrees
            // 
            this.labelLatDegrees.Anchor = (System.Windows.Forms.AnchorStyles)ResourceConstants.ReadInt32(35572);
            this.labelLatDegrees.BackColor = System.Drawing.Color.Transparent;
            this.labelLatDegrees.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(35576), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(35580), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(35584), (byte)ResourceConstants.ReadInt32(35588));
            this.labelLatDegrees.ForeColor = System.Drawing.Color.Blue;
            this.labelLatDegrees.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35592), ResourceConstants.ReadInt32(35596));
            this.labelLatDegrees.Name = StringTable.ReadInternedString(58419);
            this.labelLatDegrees.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35600), ResourceConstants.ReadInt32(35604));
            this.labelLatDegrees.TabIndex = ResourceConstants.ReadInt32(35608);
            this.labelLatDegrees.Text = StringTable.ReadInternedString(58402);
            // 
            // sourceZLabel
            // 
            this.sourceZLabel.Anchor = (System.Windows.Forms.AnchorStyles)ResourceConstants.ReadInt32(35612);
            this.sourceZLabel.AutoSize = ResourceConstants.ReadInt32(35616) != 0;
            this.sourceZLabel.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(35620), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(35624), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(35628), (byte)ResourceConstants.ReadInt32(35632));
            this.sourceZLabel.ForeColor = System.Drawing.Color.Gray;
            this.sourceZLabel.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35636), ResourceConstants.ReadInt32(35640));
            this.sourceZLabel.Name = StringTable.ReadInternedString(58428);
            this.sourceZLabel.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35644), ResourceConstants.ReadInt32(35648));
            this.sourceZLabel.TabIndex = ResourceConstants.ReadInt32(35652);
            this.sourceZLabel.Text = StringTable.ReadInternedString(58402);
            // 
            // sourceUnitLabel
            // 
            this.sourceUnitLabel.Anchor = (System.Windows.Forms.AnchorStyles)ResourceConstants.ReadInt32(35656);
            this.sourceUnitLabel.AutoSize = ResourceConstants.ReadInt32(35660) != 0;
            this.sourceUnitLabel.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(35664), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(35668), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(35672), (byte)ResourceConstants.ReadInt32(35676));
            this.sourceUnitLabel.ForeColor = System.Drawing.Color.Gray;
            this.sourceUnitLabel.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35680), ResourceConstants.ReadInt32(35684));
            this.sourceUnitLabel.Name = StringTable.ReadInternedString(58437);
            this.sourceUnitLabel.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35688), ResourceConstants.ReadInt32(35692));
            this.sourceUnitLabel.TabIndex = ResourceConstants.ReadInt32(35696);
            this.sourceUnitLabel.Text = StringTable.ReadInternedString(58446);
            // 
            // sourceFormatLabel
            // 
            this.sourceFormatLabel.Anchor = (System.Windows.Forms.AnchorStyles)ResourceConstants.ReadInt32(35700);
            this.sourceFormatLabel.AutoSize = ResourceConstants.ReadInt32(35704) != 0;
            this.sourceFormatLabel.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(35708), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(35712), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(35716), (byte)ResourceConstants.ReadInt32(35720));
            this.sourceFormatLabel.ForeColor = System.Drawing.Color.Gray;
            this.sourceFormatLabel.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35724), ResourceConstants.ReadInt32(35728));
            this.sourceFormatLabel.Name = StringTable.ReadInternedString(58465);
            this.sourceFormatLabel.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35732), ResourceConstants.ReadInt32(35736));
            this.sourceFormatLabel.TabIndex = ResourceConstants.ReadInt32(35740);
            this.sourceFormatLabel.Text = StringTable.ReadInternedString(58478);
            // 
            // sourceDatumLabel
            // 
            this.sourceDatumLabel.Anchor = (System.Windows.Forms.AnchorStyles)ResourceConstants.ReadInt32(35744);
            this.sourceDatumLabel.AutoSize = ResourceConstants.ReadInt32(35748) != 0;
            this.sourceDatumLabel.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(35752), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(35756), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(35760), (byte)ResourceConstants.ReadInt32(35764));
            this.sourceDatumLabel.ForeColor = System.Drawing.Color.Gray;
            this.sourceDatumLabel.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35768), ResourceConstants.ReadInt32(35772));
            this.sourceDatumLabel.Name = StringTable.ReadInternedString(58497);
            this.sourceDatumLabel.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35776), ResourceConstants.ReadInt32(35780));
            this.sourceDatumLabel.TabIndex = ResourceConstants.ReadInt32(35784);
            this.sourceDatumLabel.Text = StringTable.ReadInternedString(58510);
            // 
            // labelCoordText
            // 
            this.labelCoordText.Anchor = (System.Windows.Forms.AnchorStyles)ResourceConstants.ReadInt32(35788);
            this.labelCoordText.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(35792), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(35796), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(35800), (byte)ResourceConstants.ReadInt32(35804));
            this.labelCoordText.ForeColor = System.Drawing.Color.Blue;
            this.labelCoordText.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35808), ResourceConstants.ReadInt32(35812));
            this.labelCoordText.Name = StringTable.ReadInternedString(58531);
            this.labelCoordText.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35816), ResourceConstants.ReadInt32(35820));
            this.labelCoordText.TabIndex = ResourceConstants.ReadInt32(35824);
            this.labelCoordText.Text = StringTable.ReadInternedString(58402);
            // 
            // labelRawValue
            // 
            this.labelRawValue.Anchor = (System.Windows.Forms.AnchorStyles)ResourceConstants.ReadInt32(35828);
            this.labelRawValue.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(35832), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(35836), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(35840), (byte)ResourceConstants.ReadInt32(35844));
            this.labelRawValue.ForeColor = System.Drawing.Color.Blue;
            this.labelRawValue.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35848), ResourceConstants.ReadInt32(35852));
            this.labelRawValue.Name = StringTable.ReadInternedString(58544);
            this.labelRawValue.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35856), ResourceConstants.ReadInt32(35860));
            this.labelRawValue.TabIndex = ResourceConstants.ReadInt32(35864);
            this.labelRawValue.Text = StringTable.ReadInternedString(58402);
            // 
            // rightLayout
            // 
            this.rightLayout.AutoSize = ResourceConstants.ReadInt32(35868) != 0;
            this.rightLayout.CellBorderStyle = (System.Windows.Forms.TableLayoutPanelCellBorderStyle)ResourceConstants.ReadInt32(35872);
            this.rightLayout.ColumnCount = ResourceConstants.ReadInt32(35876);
            this.rightLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.rightLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle((System.Windows.Forms.SizeType)ResourceConstants.ReadInt32(35880), ResourceConstants.ReadSingle(35884)));
            this.rightLayout.Controls.Add(this.labelXValue, ResourceConstants.ReadInt32(35888), ResourceConstants.ReadInt32(35892));
            this.rightLayout.Controls.Add(this.targetZLabel, ResourceConstants.ReadInt32(35896), ResourceConstants.ReadInt32(35900));
            this.rightLayout.Controls.Add(this.targetUnitLabel, ResourceConstants.ReadInt32(35904), ResourceConstants.ReadInt32(35908));
            this.rightLayout.Controls.Add(this.targetFormatLabel, ResourceConstants.ReadInt32(35912), ResourceConstants.ReadInt32(35916));
            this.rightLayout.Controls.Add(this.targetDatumLabel, ResourceConstants.ReadInt32(35920), ResourceConstants.ReadInt32(35924));
            this.rightLayout.Controls.Add(this.labelSecondValue, ResourceConstants.ReadInt32(35928), ResourceConstants.ReadInt32(35932));
            this.rightLayout.Controls.Add(this.labelThirdValue, ResourceConstants.ReadInt32(35936), ResourceConstants.ReadInt32(35940));
            this.rightLayout.Controls.Add(this.labelYValue, ResourceConstants.ReadInt32(35944), ResourceConstants.ReadInt32(35948));
            this.rightLayout.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(35952), ResourceConstants.ReadInt32(35956));
            this.rightLayout.Name = StringTable.ReadInternedString(58557);
            this.rightLayout.RowCount = ResourceConstants.ReadInt32(35960);
            this.rightLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.rightLayout.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)ResourceConstants.ReadInt32(35964), ResourceConstants.ReadSingle(35968)));
            this.rightLayout.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)ResourceConstants.ReadInt32(35972), ResourceConstants.ReadSingle(35976)));
            this.rightLayout.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)ResourceConstants.ReadInt32(35980), ResourceConstants.ReadSingle(35984)));
            this.rightLayout.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(35988), ResourceConstants.ReadInt32(35992));
            this.rightLayout.TabIndex = ResourceConstants.ReadInt32(35996);
            // 
            // labelXValue
            // 
            this.labelXValue.Anchor = (System.Windows.Forms.AnchorStyles)ResourceConstants.ReadInt32(36000);
            this.labelXValue.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(36004), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(36008), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(36012), (byte)ResourceConstants.ReadInt32(36016));
            this.labelXValue.ForeColor = System.Drawing.Color.Blue;
            this.labelXValue.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(36020), ResourceConstants.ReadInt32(36024));
            this.labelXValue.Name = StringTable.ReadInternedString(58592);
            this.labelXValue.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(36028), ResourceConstants.ReadInt32(36032));
            this.labelXValue.TabIndex = ResourceConstants.ReadInt32(36036);
            this.labelXValue.Text = StringTable.ReadInternedString(58402);
            // 
            // targetZLabel
            // 
            this.targetZLabel.Anchor = (System.Windows.Forms.AnchorStyles)ResourceConstants.ReadInt32(36040);
            this.targetZLabel.AutoSize = ResourceConstants.ReadInt32(36044) != 0;
            this.targetZLabel.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(36048), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(36052), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(36056), (byte)ResourceConstants.ReadInt32(36060));
            this.targetZLabel.ForeColor = System.Drawing.Color.Gray;
            this.targetZLabel.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(36064), ResourceConstants.ReadInt32(36068));
            this.targetZLabel.Name = StringTable.ReadInternedString(58603);
            this.targetZLabel.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(36072), ResourceConstants.ReadInt32(36076));
            this.targetZLabel.TabIndex = ResourceConstants.ReadInt32(36080);
            this.targetZLabel.Text = StringTable.ReadInternedString(58402);
            // 
            // targetUnitLabel
            // 
            this.targetUnitLabel.Anchor = (System.Windows.Forms.AnchorStyles)ResourceConstants.ReadInt32(36084);
            this.targetUnitLabel.AutoSize = ResourceConstants.ReadInt32(36088) != 0;
            this.targetUnitLabel.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(36092), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(36096), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(36100), (byte)ResourceConstants.ReadInt32(36104));
            this.targetUnitLabel.ForeColor = System.Drawing.Color.Gray;
            this.targetUnitLabel.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(36108), ResourceConstants.ReadInt32(36112));
            this.targetUnitLabel.Name = StringTable.ReadInternedString(58614);
            this.targetUnitLabel.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(36116), ResourceConstants.ReadInt32(36120));
            this.targetUnitLabel.TabIndex = ResourceConstants.ReadInt32(36124);
            this.targetUnitLabel.Text = StringTable.ReadInternedString(58446);
            // 
            // targetFormatLabel
            // 
            this.targetFormatLabel.Anchor = (System.Windows.Forms.AnchorStyles)ResourceConstants.ReadInt32(36128);
            this.targetFormatLabel.AutoSize = ResourceConstants.ReadInt32(36132) != 0;
            this.targetFormatLabel.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(36136), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(36140), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(36144), (byte)ResourceConstants.ReadInt32(36148));
            this.targetFormatLabel.ForeColor = System.Drawing.Color.Gray;
            this.targetFormatLabel.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(36152), ResourceConstants.ReadInt32(36156));
            this.targetFormatLabel.Name = StringTable.ReadInternedString(58625);
            this.targetFormatLabel.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(36160), ResourceConstants.ReadInt32(36164));
            this.targetFormatLabel.TabIndex = ResourceConstants.ReadInt32(36168);
            this.targetFormatLabel.Text = StringTable.ReadInternedString(58478);
            // 
            // targetDatumLabel
            // 
            this.targetDatumLabel.Anchor = (System.Windows.Forms.AnchorStyles)ResourceConstants.ReadInt32(36172);
            this.targetDatumLabel.AutoSize = ResourceConstants.ReadInt32(36176) != 0;
            this.targetDatumLabel.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(36180), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(36184), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(36188), (byte)ResourceConstants.ReadInt32(36192));
            this.targetDatumLabel.ForeColor = System.Drawing.Color.Gray;
            this.targetDatumLabel.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(36196), ResourceConstants.ReadInt32(36200));
            this.targetDatumLabel.Name = StringTable.ReadInternedString(58638);
            this.targetDatumLabel.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(36204), ResourceConstants.ReadInt32(36208));
            this.targetDatumLabel.TabIndex = ResourceConstants.ReadInt32(36212);
            this.targetDatumLabel.Text = StringTable.ReadInternedString(58510);
            // 
            // labelSecondValue
            // 
            this.labelSecondValue.Anchor = (System.Windows.Forms.AnchorStyles)ResourceConstants.ReadInt32(36216);
            this.labelSecondValue.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(36220), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(36224), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(36228), (byte)ResourceConstants.ReadInt32(36232));
            this.labelSecondValue.ForeColor = System.Drawing.Color.Blue;
            this.labelSecondValue.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(36236), ResourceConstants.ReadInt32(36240));
            this.labelSecondValue.Name = StringTable.ReadInternedString(58651);
            this.labelSecondValue.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(36244), ResourceConstants.ReadInt32(36248));
            this.labelSecondValue.TabIndex = ResourceConstants.ReadInt32(36252);
            this.labelSecondValue.Text = StringTable.ReadInternedString(58402);
            // 
            // labelThirdValue
            // 
            this.labelThirdValue.Anchor = (System.Windows.Forms.AnchorStyles)ResourceConstants.ReadInt32(36256);
            this.labelThirdValue.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(36260), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(36264), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(36268), (byte)ResourceConstants.ReadInt32(36272));
            this.labelThirdValue.ForeColor = System.Drawing.Color.Blue;
            this.labelThirdValue.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(36276), ResourceConstants.ReadInt32(36280));
            this.labelThirdValue.Name = StringTable.ReadInternedString(58666);
            this.labelThirdValue.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(36284), ResourceConstants.ReadInt32(36288));
            this.labelThirdValue.TabIndex = ResourceConstants.ReadInt32(36292);
            this.labelThirdValue.Text = StringTable.ReadInternedString(58402);
            // 
            // labelYValue
            // 
            this.labelYValue.Anchor = (System.Windows.Forms.AnchorStyles)ResourceConstants.ReadInt32(36296);
            this.labelYValue.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(36300), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(36304), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(36308), (byte)ResourceConstants.ReadInt32(36312));
            this.labelYValue.ForeColor = System.Drawing.Color.Blue;
            this.labelYValue.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(36316), ResourceConstants.ReadInt32(36320));
            this.labelYValue.Name = StringTable.ReadInternedString(58681);
            this.labelYValue.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(36324), ResourceConstants.ReadInt32(36328));
            this.labelYValue.TabIndex = ResourceConstants.ReadInt32(36332);
            this.labelYValue.Text = StringTable.ReadInternedString(58402);
            // 
            // labelSingleCoord
            // 
            this.labelSingleCoord.AutoSize = ResourceConstants.ReadInt32(36336) != 0;
            this.labelSingleCoord.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(36340), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(36344), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(36348), (byte)ResourceConstants.ReadInt32(36352));
            this.labelSingleCoord.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(36356), ResourceConstants.ReadInt32(36360));
            this.labelSingleCoord.Name = StringTable.ReadInternedString(58692);
            this.labelSingleCoord.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(36364), ResourceConstants.ReadInt32(36368));
            this.labelSingleCoord.TabIndex = ResourceConstants.ReadInt32(36372);
            this.labelSingleCoord.Text = StringTable.ReadInternedString(58717);
            // 
            // labelTargetCoord
            // 
            this.labelTargetCoord.AutoSize = ResourceConstants.ReadInt32(36376) != 0;
            this.labelTargetCoord.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(36380), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(36384), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(36388), (byte)ResourceConstants.ReadInt32(36392));
            this.labelTargetCoord.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(36396), ResourceConstants.ReadInt32(36400));
            this.labelTargetCoord.Name = StringTable.ReadInternedString(58736);
            this.labelTargetCoord.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(36404), ResourceConstants.ReadInt32(36408));
            this.labelTargetCoord.TabIndex = ResourceConstants.ReadInt32(36412);
            this.labelTargetCoord.Text = StringTable.ReadInternedString(58761);
            // 
            // noCrsLabel
            // 
            this.noCrsLabel.AutoSize = ResourceConstants.ReadInt32(36416) != 0;
            this.noCrsLabel.Font = new System.Drawing.Font(StringTable.ReadInternedString(3383), ResourceConstants.ReadSingle(36420), (System.Drawing.FontStyle)ResourceConstants.ReadInt32(36424), (System.Drawing.GraphicsUnit)ResourceConstants.ReadInt32(36428), (byte)ResourceConstants.ReadInt32(36432));
            this.noCrsLabel.ForeColor = System.Drawing.Color.FromArgb(ResourceConstants.ReadInt32(36436), ResourceConstants.ReadInt32(36440), ResourceConstants.ReadInt32(36444));
            this.noCrsLabel.Location = new System.Drawing.Point(ResourceConstants.ReadInt32(36448), ResourceConstants.ReadInt32(36452));
            this.noCrsLabel.Name = StringTable.ReadInternedString(58780);
            this.noCrsLabel.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(36456), ResourceConstants.ReadInt32(36460));
            this.noCrsLabel.TabIndex = ResourceConstants.ReadInt32(36464);
            this.noCrsLabel.Text = StringTable.ReadInternedString(58797);
            // 
            // TrackCoord_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(ResourceConstants.ReadSingle(36468), ResourceConstants.ReadSingle(36472));
            this.AutoScaleMode = (System.Windows.Forms.AutoScaleMode)ResourceConstants.ReadInt32(36476);
            this.Controls.Add(this.coordPanel);
            this.Controls.Add(this.noCrsLabel);
            this.Name = StringTable.ReadInternedString(58856);
            this.Size = new System.Drawing.Size(ResourceConstants.ReadInt32(36480), ResourceConstants.ReadInt32(36484));
            this.coordinateGroup.ResumeLayout(ResourceConstants.ReadInt32(36488) != 0);
            this.coordinateGroup.PerformLayout();
            this.coordPanel.ResumeLayout(ResourceConstants.ReadInt32(36492) != 0);
            this.coordPanel.PerformLayout();
            this.leftLayout.ResumeLayout(ResourceConstants.ReadInt32(36496) != 0);
            this.leftLayout.PerformLayout();
            this.rightLayout.ResumeLayout(ResourceConstants.ReadInt32(36500) != 0);
            this.rightLayout.PerformLayout();
            this.ResumeLayout(ResourceConstants.ReadInt32(36504) != 0);
            this.PerformLayout();

        }

        #endregion
    }
}
