namespace ZENMETRA.Services.Settings.ControlPanel
{
	partial class uscGroups
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(uscGroups));
			this.radSplitContainer1 = new Telerik.WinControls.UI.RadSplitContainer();
			this.splitPanel1 = new Telerik.WinControls.UI.SplitPanel();
			this.splitPanel2 = new Telerik.WinControls.UI.SplitPanel();
			this.lwSettingsMenu = new Telerik.WinControls.UI.RadListView();
			this.radCommandBar1 = new Telerik.WinControls.UI.RadCommandBar();
			this.commandBarRowElement1 = new Telerik.WinControls.UI.CommandBarRowElement();
			this.commandBarStripElement1 = new Telerik.WinControls.UI.CommandBarStripElement();
			this.lblSort = new Telerik.WinControls.UI.CommandBarLabel();
			this.commandBarDropDownSort = new Telerik.WinControls.UI.CommandBarDropDownList();
			this.commandBarSeparator1 = new Telerik.WinControls.UI.CommandBarSeparator();
			this.lblGroup = new Telerik.WinControls.UI.CommandBarLabel();
			this.commandBarDropDownGroup = new Telerik.WinControls.UI.CommandBarDropDownList();
			this.commandBarSeparator2 = new Telerik.WinControls.UI.CommandBarSeparator();
			this.commandBarSeparator3 = new Telerik.WinControls.UI.CommandBarSeparator();
			this.txtFilter = new Telerik.WinControls.UI.CommandBarTextBox();
			this.commandBarRowElement2 = new Telerik.WinControls.UI.CommandBarRowElement();
			this.commandBarRowElement3 = new Telerik.WinControls.UI.CommandBarRowElement();
			this.btnListView = new Telerik.WinControls.UI.CommandBarToggleButton();
			this.btnIconView = new Telerik.WinControls.UI.CommandBarToggleButton();
			this.btnDetailView = new Telerik.WinControls.UI.CommandBarToggleButton();
			this.cbbDetailSearch = new Telerik.WinControls.UI.CommandBarButton();
			this.cbbRefresh = new Telerik.WinControls.UI.CommandBarButton();
			this.btnServices = new Telerik.WinControls.UI.CommandBarButton();
			this.cbLanguage = new Telerik.WinControls.UI.CommandBarDropDownButton();
			this.rmbTurkish = new Telerik.WinControls.UI.RadMenuButtonItem();
			this.rmbEnglish = new Telerik.WinControls.UI.RadMenuButtonItem();
			this.rmbRussian = new Telerik.WinControls.UI.RadMenuButtonItem();
			this.rmbAzericeLatin = new Telerik.WinControls.UI.RadMenuButtonItem();
			this.rmbAzericeKiril = new Telerik.WinControls.UI.RadMenuButtonItem();
			((System.ComponentModel.ISupportInitialize)(this.radSplitContainer1)).BeginInit();
			this.radSplitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitPanel2)).BeginInit();
			this.splitPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lwSettingsMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radCommandBar1)).BeginInit();
			this.SuspendLayout();
			// 
			// radSplitContainer1
			// 
			this.radSplitContainer1.Controls.Add(this.splitPanel1);
			this.radSplitContainer1.Controls.Add(this.splitPanel2);
			this.radSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.radSplitContainer1.Location = new System.Drawing.Point(0, 0);
			this.radSplitContainer1.Name = "radSplitContainer1";
			this.radSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.radSplitContainer1.RootElement.MinSize = new System.Drawing.Size(25, 25);
			this.radSplitContainer1.Size = new System.Drawing.Size(1105, 556);
			this.radSplitContainer1.SplitterWidth = 4;
			this.radSplitContainer1.TabIndex = 0;
			this.radSplitContainer1.TabStop = false;
			this.radSplitContainer1.Text = "radSplitContainer1";
			// 
			// splitPanel1
			// 
			this.splitPanel1.BackColor = System.Drawing.Color.Transparent;
			this.splitPanel1.Location = new System.Drawing.Point(0, 0);
			this.splitPanel1.Name = "splitPanel1";
			this.splitPanel1.RootElement.MinSize = new System.Drawing.Size(25, 25);
			this.splitPanel1.Size = new System.Drawing.Size(1105, 34);
			this.splitPanel1.SizeInfo.AbsoluteSize = new System.Drawing.Size(200, 34);
			this.splitPanel1.SizeInfo.AutoSizeScale = new System.Drawing.SizeF(0F, -0.3314607F);
			this.splitPanel1.SizeInfo.SizeMode = Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Absolute;
			this.splitPanel1.SizeInfo.SplitterCorrection = new System.Drawing.Size(0, -343);
			this.splitPanel1.TabIndex = 0;
			this.splitPanel1.TabStop = false;
			this.splitPanel1.Text = "splitPanel1";
			// 
			// splitPanel2
			// 
			this.splitPanel2.Controls.Add(this.lwSettingsMenu);
			this.splitPanel2.Location = new System.Drawing.Point(0, 38);
			this.splitPanel2.Name = "splitPanel2";
			this.splitPanel2.RootElement.MinSize = new System.Drawing.Size(25, 25);
			this.splitPanel2.Size = new System.Drawing.Size(1105, 518);
			this.splitPanel2.SizeInfo.AutoSizeScale = new System.Drawing.SizeF(0F, -0.01145038F);
			this.splitPanel2.SizeInfo.SplitterCorrection = new System.Drawing.Size(0, 343);
			this.splitPanel2.TabIndex = 1;
			this.splitPanel2.TabStop = false;
			this.splitPanel2.Text = "splitPanel2";
			// 
			// lwSettingsMenu
			// 
			this.lwSettingsMenu.AllowColumnReorder = false;
			this.lwSettingsMenu.AllowEdit = false;
			this.lwSettingsMenu.AllowRemove = false;
			this.lwSettingsMenu.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lwSettingsMenu.EnableGrouping = true;
			this.lwSettingsMenu.EnableSorting = true;
			this.lwSettingsMenu.FullRowSelect = false;
			this.lwSettingsMenu.ImageScalingSize = new System.Drawing.Size(64, 64);
			this.lwSettingsMenu.ItemSize = new System.Drawing.Size(120, 120);
			this.lwSettingsMenu.ItemSpacing = 10;
			this.lwSettingsMenu.Location = new System.Drawing.Point(0, 0);
			this.lwSettingsMenu.Name = "lwSettingsMenu";
			this.lwSettingsMenu.SelectLastAddedItem = false;
			this.lwSettingsMenu.ShowColumnHeaders = false;
			this.lwSettingsMenu.ShowGridLines = true;
			this.lwSettingsMenu.ShowGroups = true;
			this.lwSettingsMenu.Size = new System.Drawing.Size(1105, 518);
			this.lwSettingsMenu.TabIndex = 0;
			this.lwSettingsMenu.Text = "radListView1";
			this.lwSettingsMenu.ViewType = Telerik.WinControls.UI.ListViewType.IconsView;
			this.lwSettingsMenu.SelectedItemChanged += new System.EventHandler(this.lwSettingsMenu_SelectedItemChanged);
			this.lwSettingsMenu.ViewTypeChanged += new System.EventHandler(this.lwSettingsMenu_ViewTypeChanged);
			this.lwSettingsMenu.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lwSettingsMenu_KeyDown);
			// 
			// radCommandBar1
			// 
			this.radCommandBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.radCommandBar1.Location = new System.Drawing.Point(0, 0);
			this.radCommandBar1.Name = "radCommandBar1";
			this.radCommandBar1.Rows.AddRange(new Telerik.WinControls.UI.CommandBarRowElement[] {
            this.commandBarRowElement1});
			this.radCommandBar1.Size = new System.Drawing.Size(1105, 57);
			this.radCommandBar1.TabIndex = 5;
			// 
			// commandBarRowElement1
			// 
			this.commandBarRowElement1.DisplayName = null;
			this.commandBarRowElement1.MinSize = new System.Drawing.Size(25, 25);
			this.commandBarRowElement1.Strips.AddRange(new Telerik.WinControls.UI.CommandBarStripElement[] {
            this.commandBarStripElement1});
			this.commandBarRowElement1.Text = "";
			// 
			// commandBarStripElement1
			// 
			this.commandBarStripElement1.DisplayName = "commandBarStripElement1";
			this.commandBarStripElement1.EnableDragging = false;
			this.commandBarStripElement1.Items.AddRange(new Telerik.WinControls.UI.RadCommandBarBaseItem[] {
            this.lblSort,
            this.commandBarDropDownSort,
            this.commandBarSeparator1,
            this.lblGroup,
            this.commandBarDropDownGroup,
            this.commandBarSeparator2,
            this.btnListView,
            this.btnIconView,
            this.btnDetailView,
            this.commandBarSeparator3,
            this.txtFilter,
            this.cbbDetailSearch,
            this.cbbRefresh,
            this.btnServices,
            this.cbLanguage});
			this.commandBarStripElement1.Name = "commandBarStripElement1";
			this.commandBarStripElement1.OverflowButton.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
			this.commandBarStripElement1.StretchHorizontally = true;
			this.commandBarStripElement1.Text = "";
			((Telerik.WinControls.UI.RadCommandBarOverflowButton)(this.commandBarStripElement1.GetChildAt(2))).Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
			// 
			// lblSort
			// 
			this.lblSort.AccessibleDescription = "Sort By:";
			this.lblSort.AccessibleName = "Sort By:";
			this.lblSort.DisplayName = "commandBarLabel1";
			this.lblSort.Name = "lblSort";
			this.lblSort.Padding = new System.Windows.Forms.Padding(3);
			this.lblSort.Text = "Sırala:";
			this.lblSort.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			// 
			// commandBarDropDownSort
			// 
			this.commandBarDropDownSort.AccessibleDescription = "None";
			this.commandBarDropDownSort.AccessibleName = "None";
			this.commandBarDropDownSort.AutoSize = false;
			this.commandBarDropDownSort.Bounds = new System.Drawing.Rectangle(0, 0, 150, 22);
			this.commandBarDropDownSort.DisplayName = "commandBarDropDownList1";
			this.commandBarDropDownSort.DropDownAnimationEnabled = true;
			this.commandBarDropDownSort.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
			this.commandBarDropDownSort.MaxDropDownItems = 0;
			this.commandBarDropDownSort.Name = "commandBarDropDownSort";
			this.commandBarDropDownSort.Padding = new System.Windows.Forms.Padding(3);
			this.commandBarDropDownSort.Text = "";
			this.commandBarDropDownSort.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			this.commandBarDropDownSort.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.commandBarDropDownSort_SelectedIndexChanged);
			// 
			// commandBarSeparator1
			// 
			this.commandBarSeparator1.AccessibleDescription = "commandBarSeparator1";
			this.commandBarSeparator1.AccessibleName = "commandBarSeparator1";
			this.commandBarSeparator1.DisplayName = "commandBarSeparator1";
			this.commandBarSeparator1.Name = "commandBarSeparator1";
			this.commandBarSeparator1.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			this.commandBarSeparator1.VisibleInOverflowMenu = false;
			// 
			// lblGroup
			// 
			this.lblGroup.AccessibleDescription = "Group By:";
			this.lblGroup.AccessibleName = "Group By:";
			this.lblGroup.DisplayName = "commandBarLabel2";
			this.lblGroup.Name = "lblGroup";
			this.lblGroup.Padding = new System.Windows.Forms.Padding(3);
			this.lblGroup.Text = "Grupla:";
			this.lblGroup.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			// 
			// commandBarDropDownGroup
			// 
			this.commandBarDropDownGroup.AccessibleDescription = "Seçiniz...";
			this.commandBarDropDownGroup.AccessibleName = "Seçiniz...";
			this.commandBarDropDownGroup.AutoSize = false;
			this.commandBarDropDownGroup.Bounds = new System.Drawing.Rectangle(0, 0, 150, 22);
			this.commandBarDropDownGroup.DisplayName = "commandBarDropDownList2";
			this.commandBarDropDownGroup.DropDownAnimationEnabled = true;
			this.commandBarDropDownGroup.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
			this.commandBarDropDownGroup.MaxDropDownItems = 0;
			this.commandBarDropDownGroup.Name = "commandBarDropDownGroup";
			this.commandBarDropDownGroup.Padding = new System.Windows.Forms.Padding(3);
			this.commandBarDropDownGroup.Text = "";
			this.commandBarDropDownGroup.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			this.commandBarDropDownGroup.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.commandBarDropDownGroup_SelectedIndexChanged);
			// 
			// commandBarSeparator2
			// 
			this.commandBarSeparator2.AccessibleDescription = "commandBarSeparator2";
			this.commandBarSeparator2.AccessibleName = "commandBarSeparator2";
			this.commandBarSeparator2.DisplayName = "commandBarSeparator2";
			this.commandBarSeparator2.Name = "commandBarSeparator2";
			this.commandBarSeparator2.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			this.commandBarSeparator2.VisibleInOverflowMenu = false;
			// 
			// commandBarSeparator3
			// 
			this.commandBarSeparator3.AccessibleDescription = "commandBarSeparator3";
			this.commandBarSeparator3.AccessibleName = "commandBarSeparator3";
			this.commandBarSeparator3.DisplayName = "commandBarSeparator3";
			this.commandBarSeparator3.Name = "commandBarSeparator3";
			this.commandBarSeparator3.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			this.commandBarSeparator3.VisibleInOverflowMenu = false;
			// 
			// txtFilter
			// 
			this.txtFilter.DisplayName = "commandBarTextBox1";
			this.txtFilter.MinSize = new System.Drawing.Size(200, 0);
			this.txtFilter.Name = "txtFilter";
			this.txtFilter.NullText = "Filtrele...";
			this.txtFilter.Padding = new System.Windows.Forms.Padding(3);
			this.txtFilter.StretchHorizontally = true;
			this.txtFilter.Text = "";
			this.txtFilter.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			this.txtFilter.TextChanged += new System.EventHandler(this.commandBarTextBoxFilter_TextChanged);
			// 
			// commandBarRowElement2
			// 
			this.commandBarRowElement2.MinSize = new System.Drawing.Size(25, 25);
			// 
			// commandBarRowElement3
			// 
			this.commandBarRowElement3.MinSize = new System.Drawing.Size(25, 25);
			// 
			// btnListView
			// 
			this.btnListView.AccessibleDescription = "commandBarToggleButton1";
			this.btnListView.AccessibleName = "commandBarToggleButton1";
			this.btnListView.DisplayName = "commandBarToggleButton1";
			this.btnListView.Image = global::ZENMETRA.Services.Settings.ControlPanel.Properties.Resources.tiles_icon;
			this.btnListView.Name = "btnListView";
			this.btnListView.Padding = new System.Windows.Forms.Padding(3);
			this.btnListView.Text = "commandBarToggleButton1";
			this.btnListView.ToolTipText = "Liste Görünümü";
			this.btnListView.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			this.btnListView.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.ViewToggleButton_ToggleStateChanged);
			this.btnListView.ToggleStateChanging += new Telerik.WinControls.UI.StateChangingEventHandler(this.ViewToggleButton_ToggleStateChanging);
			// 
			// btnIconView
			// 
			this.btnIconView.AccessibleDescription = "commandBarToggleButton2";
			this.btnIconView.AccessibleName = "commandBarToggleButton2";
			this.btnIconView.DisplayName = "commandBarToggleButton2";
			this.btnIconView.Image = global::ZENMETRA.Services.Settings.ControlPanel.Properties.Resources.list_icon;
			this.btnIconView.Name = "btnIconView";
			this.btnIconView.Padding = new System.Windows.Forms.Padding(3);
			this.btnIconView.Text = "commandBarToggleButton2";
			this.btnIconView.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
			this.btnIconView.ToolTipText = "İkon Görünümü";
			this.btnIconView.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			this.btnIconView.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.ViewToggleButton_ToggleStateChanged);
			this.btnIconView.ToggleStateChanging += new Telerik.WinControls.UI.StateChangingEventHandler(this.ViewToggleButton_ToggleStateChanging);
			// 
			// btnDetailView
			// 
			this.btnDetailView.AccessibleDescription = "commandBarToggleButton3";
			this.btnDetailView.AccessibleName = "commandBarToggleButton3";
			this.btnDetailView.DisplayName = "commandBarToggleButton3";
			this.btnDetailView.Image = global::ZENMETRA.Services.Settings.ControlPanel.Properties.Resources.details_icon;
			this.btnDetailView.Name = "btnDetailView";
			this.btnDetailView.Padding = new System.Windows.Forms.Padding(3);
			this.btnDetailView.Text = "commandBarToggleButton3";
			this.btnDetailView.ToolTipText = "Detaylı Görünüm";
			this.btnDetailView.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			this.btnDetailView.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.ViewToggleButton_ToggleStateChanged);
			this.btnDetailView.ToggleStateChanging += new Telerik.WinControls.UI.StateChangingEventHandler(this.ViewToggleButton_ToggleStateChanging);
			// 
			// cbbDetailSearch
			// 
			this.cbbDetailSearch.AccessibleDescription = "Detay Arama";
			this.cbbDetailSearch.AccessibleName = "Detay Arama";
			this.cbbDetailSearch.DisplayName = "Detay Arama";
			this.cbbDetailSearch.DrawText = true;
			this.cbbDetailSearch.Image = global::ZENMETRA.Services.Settings.ControlPanel.Properties.Resources.filter;
			this.cbbDetailSearch.ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.cbbDetailSearch.Name = "cbbDetailSearch";
			this.cbbDetailSearch.Text = "Detaylı Arama";
			this.cbbDetailSearch.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
			this.cbbDetailSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.cbbDetailSearch.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			this.cbbDetailSearch.Click += new System.EventHandler(this.cbbDetailSearch_Click);
			// 
			// cbbRefresh
			// 
			this.cbbRefresh.AccessibleDescription = "Güncelle";
			this.cbbRefresh.AccessibleName = "Güncelle";
			this.cbbRefresh.DisplayName = "Güncelle";
			this.cbbRefresh.DrawText = true;
			this.cbbRefresh.Image = global::ZENMETRA.Services.Settings.ControlPanel.Properties.Resources.view_refresh;
			this.cbbRefresh.ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.cbbRefresh.Name = "cbbRefresh";
			this.cbbRefresh.Padding = new System.Windows.Forms.Padding(10, 0, 5, 0);
			this.cbbRefresh.Text = "Yenile";
			this.cbbRefresh.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
			this.cbbRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.cbbRefresh.ToolTipText = "Güncelle";
			this.cbbRefresh.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			this.cbbRefresh.Click += new System.EventHandler(this.cbbRefresh_Click);
			// 
			// btnServices
			// 
			this.btnServices.AccessibleDescription = "commandBarButton1";
			this.btnServices.AccessibleName = "commandBarButton1";
			this.btnServices.DisplayName = "commandBarButton1";
			this.btnServices.DrawText = true;
			this.btnServices.Image = global::ZENMETRA.Services.Settings.ControlPanel.Properties.Resources.Services;
			this.btnServices.ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnServices.Name = "btnServices";
			this.btnServices.Padding = new System.Windows.Forms.Padding(10, 0, 5, 0);
			this.btnServices.Text = "Servisler";
			this.btnServices.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
			this.btnServices.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnServices.ToolTipText = "Servisler";
			this.btnServices.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			this.btnServices.Click += new System.EventHandler(this.commandBarButton1_Click);
			// 
			// cbLanguage
			// 
			this.cbLanguage.AccessibleDescription = "commandBarDropDownButton1";
			this.cbLanguage.AccessibleName = "commandBarDropDownButton1";
			this.cbLanguage.DisplayName = "commandBarDropDownButton1";
			this.cbLanguage.DrawText = true;
			this.cbLanguage.Image = ((System.Drawing.Image)(resources.GetObject("cbLanguage.Image")));
			this.cbLanguage.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.rmbTurkish,
            this.rmbEnglish,
            this.rmbRussian,
            this.rmbAzericeLatin,
            this.rmbAzericeKiril});
			this.cbLanguage.Name = "cbLanguage";
			this.cbLanguage.Padding = new System.Windows.Forms.Padding(10, 0, 5, 0);
			this.cbLanguage.Text = "Türkçe";
			this.cbLanguage.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.cbLanguage.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			// 
			// rmbTurkish
			// 
			this.rmbTurkish.AccessibleDescription = "Türkçe";
			this.rmbTurkish.AccessibleName = "Türkçe";
			this.rmbTurkish.ButtonElement.AccessibleDescription = "Türkçe";
			this.rmbTurkish.ButtonElement.AccessibleName = "Türkçe";
			this.rmbTurkish.Image = global::ZENMETRA.Services.Settings.ControlPanel.Properties.Resources.Turkish;
			this.rmbTurkish.Name = "rmbTurkish";
			this.rmbTurkish.Text = "Türkçe";
			this.rmbTurkish.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			// 
			// rmbEnglish
			// 
			this.rmbEnglish.AccessibleDescription = "English";
			this.rmbEnglish.AccessibleName = "English";
			this.rmbEnglish.ButtonElement.AccessibleDescription = "English";
			this.rmbEnglish.ButtonElement.AccessibleName = "English";
			this.rmbEnglish.Image = global::ZENMETRA.Services.Settings.ControlPanel.Properties.Resources.English;
			this.rmbEnglish.Name = "rmbEnglish";
			this.rmbEnglish.Text = "English";
			this.rmbEnglish.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			// 
			// rmbRussian
			// 
			this.rmbRussian.AccessibleDescription = "Russian";
			this.rmbRussian.AccessibleName = "Russian";
			this.rmbRussian.ButtonElement.AccessibleDescription = "Russian";
			this.rmbRussian.ButtonElement.AccessibleName = "Russian";
			this.rmbRussian.Image = global::ZENMETRA.Services.Settings.ControlPanel.Properties.Resources.russian_federation;
			this.rmbRussian.Name = "rmbRussian";
			this.rmbRussian.Text = "Pусский";
			this.rmbRussian.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			// 
			// rmbAzericeLatin
			// 
			this.rmbAzericeLatin.AccessibleDescription = "Azerice Latin";
			this.rmbAzericeLatin.AccessibleName = "Azerice Latin";
			this.rmbAzericeLatin.ButtonElement.AccessibleDescription = "Azerice Latin";
			this.rmbAzericeLatin.ButtonElement.AccessibleName = "Azerice Latin";
			this.rmbAzericeLatin.Image = global::ZENMETRA.Services.Settings.ControlPanel.Properties.Resources.azerbaijan;
			this.rmbAzericeLatin.Name = "rmbAzericeLatin";
			this.rmbAzericeLatin.Text = "Azərbaycan (latin)";
			this.rmbAzericeLatin.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			// 
			// rmbAzericeKiril
			// 
			this.rmbAzericeKiril.AccessibleDescription = "Azerice Kiril";
			this.rmbAzericeKiril.AccessibleName = "rmbAzericeKiril";
			this.rmbAzericeKiril.ButtonElement.AccessibleDescription = "Azerice Kiril";
			this.rmbAzericeKiril.ButtonElement.AccessibleName = "Azerice Kiril";
			this.rmbAzericeKiril.Image = global::ZENMETRA.Services.Settings.ControlPanel.Properties.Resources.azerbaijan;
			this.rmbAzericeKiril.Name = "rmbAzericeKiril";
			this.rmbAzericeKiril.Text = "Azərbaycan (Kiril)";
			this.rmbAzericeKiril.Visibility = Telerik.WinControls.ElementVisibility.Visible;
			// 
			// uscGroups
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.radCommandBar1);
			this.Controls.Add(this.radSplitContainer1);
			this.Name = "uscGroups";
			this.Size = new System.Drawing.Size(1105, 556);
			((System.ComponentModel.ISupportInitialize)(this.radSplitContainer1)).EndInit();
			this.radSplitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splitPanel2)).EndInit();
			this.splitPanel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.lwSettingsMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radCommandBar1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Telerik.WinControls.UI.RadSplitContainer radSplitContainer1;
		private Telerik.WinControls.UI.SplitPanel splitPanel2;
		private Telerik.WinControls.UI.RadListView lwSettingsMenu;
		private Telerik.WinControls.UI.SplitPanel splitPanel1;
		private Telerik.WinControls.UI.RadCommandBar radCommandBar1;
		private Telerik.WinControls.UI.CommandBarRowElement commandBarRowElement1;
		private Telerik.WinControls.UI.CommandBarStripElement commandBarStripElement1;
		private Telerik.WinControls.UI.CommandBarLabel lblSort;
		private Telerik.WinControls.UI.CommandBarDropDownList commandBarDropDownSort;
		private Telerik.WinControls.UI.CommandBarSeparator commandBarSeparator1;
		private Telerik.WinControls.UI.CommandBarLabel lblGroup;
		private Telerik.WinControls.UI.CommandBarDropDownList commandBarDropDownGroup;
		private Telerik.WinControls.UI.CommandBarSeparator commandBarSeparator2;
		private Telerik.WinControls.UI.CommandBarToggleButton btnListView;
		private Telerik.WinControls.UI.CommandBarToggleButton btnIconView;
		private Telerik.WinControls.UI.CommandBarToggleButton btnDetailView;
		private Telerik.WinControls.UI.CommandBarSeparator commandBarSeparator3;
		private Telerik.WinControls.UI.CommandBarTextBox txtFilter;
		private Telerik.WinControls.UI.CommandBarButton btnServices;
		private Telerik.WinControls.UI.CommandBarButton cbbRefresh;
		private Telerik.WinControls.UI.CommandBarButton cbbDetailSearch;
		private Telerik.WinControls.UI.CommandBarRowElement commandBarRowElement2;
		private Telerik.WinControls.UI.CommandBarRowElement commandBarRowElement3;
		private Telerik.WinControls.UI.CommandBarDropDownButton cbLanguage;
		private Telerik.WinControls.UI.RadMenuButtonItem rmbTurkish;
		private Telerik.WinControls.UI.RadMenuButtonItem rmbEnglish;
		private Telerik.WinControls.UI.RadMenuButtonItem rmbRussian;
		private Telerik.WinControls.UI.RadMenuButtonItem rmbAzericeLatin;
		private Telerik.WinControls.UI.RadMenuButtonItem rmbAzericeKiril;
	}
}
