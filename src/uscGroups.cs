/*
 * Shows settings entries from the settings proxy in a list view under a toolbar, where the user
 * can sort, group, filter, switch between list, icon and details layouts, open an entry, and
 * change the UI language. LoadMenus is the central refresh: it empties the temp folder's
 * subdirectories, rebuilds the group lookup, rebuilds the items (which read group names from that
 * lookup), and then replays the view toggle so the current layout applies to the new items. The
 * shared request object carries paging and search criteria between loads. A language change
 * re-translates captions, reloads the list, recreates the settings app domain and then raises
 * OnChangeCurrentCultureInfo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ZENMETRA.Common.Localization;
using ZENMETRA.Common.Localization.Extensions;
using ZENMETRA.Common.Types.Patterns;
using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Services.Settings.ControlPanel.Constants;
using ZENMETRA.Services.Settings.ControlPanel.Forms;
using ZENMETRA.Services.Settings.ControlPanel.Managers;
using ZENMETRA.Services.Settings.ControlPanel.Properties;
using ZENMETRA.Services.Settings.ControlPanel.Resources;
using ZENMETRA.Services.Settings.ControlPanel.Settings;
using ZENMETRA.Services.Settings.Contracts.ServiceHost;
using Telerik.WinControls;
using Telerik.WinControls.Data;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using Translator = ZENMETRA.Services.Settings.ControlPanel.Resources.Translator;

namespace ZENMETRA.Services.Settings.ControlPanel
{
	public partial class uscGroups : UserControl
	{
		#region [ Variables ]

		/// <summary>
		/// Group lookup rebuilt by AddGroupsToMenu, with each Tag holding a SettingsGroupDTO; it
		/// must be filled before AddItemsToMenu runs, because GetGroup searches it by Id.
		/// </summary>
		private List<ListViewDataItemGroup> groups = new List<ListViewDataItemGroup>();
		string imagePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/Icons/";

		/// <summary>
		/// True only while the toggle handler turns the other view buttons Off, so the Changing
		/// handler lets an On button go Off and the nested Changed events return early.
		/// </summary>
		private bool updatingToggleState;

		/// <summary>
		/// Criteria passed to GetAllSettings on every load: paging is set once in the constructor,
		/// the substrings are set by detail search and cleared by refresh.
		/// </summary>
		SearchSettingsRequest request = new SearchSettingsRequest();

		#endregion

		#region [ Events ]

		/// <summary>
		/// Raised last in ChangeCultureInfo with the chosen language, after the list has been
		/// reloaded and the app domain recreated.
		/// </summary>
		public event ChangeCurrentCultureInfo OnChangeCurrentCultureInfo;

		#endregion

		#region [ Constructor ]

		public uscGroups()
		{
			InitializeComponent();

			// Page 1 with a size of 10000 lets one request cover up to 10000 visible entries.
			this.request.PageNumber = 1;
			this.request.PageSize = 10000;
			this.request.IsVisible = true;

			// The search icon sits at the right inside the filter box; TextBoxItem_PropertyChanged
			// narrows the hosted text box so typed text and this icon share the row.
			var imagePrimitive = new ImagePrimitive { Image = Properties.Resources.Search, Alignment = ContentAlignment.MiddleRight};

			this.txtFilter.TextBoxElement.StretchHorizontally = true; 
			this.txtFilter.TextBoxElement.Alignment = ContentAlignment.MiddleCenter;
			this.txtFilter.TextBoxElement.Children.Add(imagePrimitive);

            this.txtFilter.TextBoxElement.TextBoxItem.Alignment = ContentAlignment.MiddleLeft;
			this.txtFilter.TextBoxElement.TextBoxItem.PropertyChanged += TextBoxItem_PropertyChanged;

            // The sort dropdown handler detaches this subscription while it edits the descriptors
            // itself, so its own Clear does not bounce back and reset the dropdown.
            this.lwSettingsMenu.SortDescriptors.CollectionChanged += SortDescriptors_CollectionChanged;

            this.lwSettingsMenu.ItemMouseDoubleClick += lwSettingsMenu_ItemMouseDoubleClick;
            this.lwSettingsMenu.CellFormatting += lwSettingsMenu_CellFormatting;

			// Overrides the designer value so the details view shows the headers of the columns
			// that InitializeResource creates.
			this.lwSettingsMenu.ShowColumnHeaders = true;

			// Fills the columns and dropdowns; setting their SelectedIndex fires the sort and
			// group handlers before any items exist.
			this.InitializeResource();

            this.rmbTurkish.Click += RmbTurkish_Click;
            this.rmbEnglish.Click += RmbEnglish_Click;
		    this.rmbRussian.Click += RmbRussian_Click;
		    this.rmbAzericeLatin.Click += RmbAzericeLatin_Click;
		    this.rmbAzericeKiril.Click += RmbAzericeKiril_Click;

		    // Applying the saved language also performs the first load, since ChangeCultureInfo
		    // calls LoadMenus, saves the settings and recreates the app domain.
		    this.ChangeCultureInfo(ControlPanelSettingsProxy.Instance().Settings.CurrentLanguage);
		}

		#endregion

        /// <summary>
        /// Each language menu item routes to ChangeCultureInfo with its own enum value; the
        /// dropdown button itself has no click handler.
        /// </summary>
        private void RmbAzericeKiril_Click(object sender, EventArgs e)
        {
            this.ChangeCultureInfo(LanguageTypeEnum.AzericeKiril);
        }

		private void RmbAzericeLatin_Click(object sender, EventArgs e)
		{
			this.ChangeCultureInfo(LanguageTypeEnum.AzericeLatin);
		}

		private void RmbRussian_Click(object sender, EventArgs e)
		{
			this.ChangeCultureInfo(LanguageTypeEnum.Russian);
		}

		private void RmbEnglish_Click(object sender, EventArgs e)
		{
			this.ChangeCultureInfo(LanguageTypeEnum.English);
		}

		private void RmbTurkish_Click(object sender, EventArgs e)
		{
			this.ChangeCultureInfo(LanguageTypeEnum.Turkish);
		}

	    /// <summary>
	    /// A language value without a case leaves the button's image and text unchanged, but the
	    /// culture, saved setting, captions and list are still updated.
	    /// </summary>
	    private void ChangeCultureInfo(LanguageTypeEnum lType)
		{
			switch (lType)
            {
                case LanguageTypeEnum.Turkish:
					this.cbLanguage.Image = this.rmbTurkish.Image;
					this.cbLanguage.Text = this.rmbTurkish.Text;
                    break;

                case LanguageTypeEnum.English:
					this.cbLanguage.Image = this.rmbEnglish.Image;
					this.cbLanguage.Text = this.rmbEnglish.Text;
                    break;

                case LanguageTypeEnum.Russian:
					this.cbLanguage.Image = this.rmbRussian.Image;
					this.cbLanguage.Text = this.rmbRussian.Text;
                    break;
                case LanguageTypeEnum.AzericeLatin:
                    this.cbLanguage.Image = this.rmbAzericeLatin.Image;
                    this.cbLanguage.Text = this.rmbAzericeLatin.Text;
					break;

                case LanguageTypeEnum.AzericeKiril:
                    this.cbLanguage.Image = this.rmbAzericeKiril.Image;
                    this.cbLanguage.Text = this.rmbAzericeKiril.Text;
                    break;
            }

			// The culture is set before the captions are re-translated and the list is reloaded,
			// so both run under the new culture.
			System.Threading.Thread.CurrentThread.CurrentUICulture = lType.ToCultureInfo();
			ControlPanelSettingsProxy.Instance().Settings.CurrentLanguage = lType;
			ControlPanelSettingsProxy.Instance().SaveSettings();

			this.InitializeResource();
			this.LoadMenus();

		    this.Invalidate(true);
		    this.Refresh();

			// Every settings app domain is released and a new one is created; the returned guid is
			// not used here.
			SettingsAppDomainManager.Instance().ReleaseAllAppDomains();
			Guid guid;
			SettingsAppDomainManager.Instance().GetSettingsClassProxyFromNewAppDomain(out guid);

			if (this.OnChangeCurrentCultureInfo.Assigned())
			{
				this.OnChangeCurrentCultureInfo(lType);
			}
		}

		#region [ Events ]

		#region [ Inner Events ]

        /// <summary>
        /// Gives every details-view cell a left-aligned image before its text, whatever alignment
        /// ReorganizeItems put on the items.
        /// </summary>
        private void lwSettingsMenu_CellFormatting(object sender, ListViewCellFormattingEventArgs e)
        {
            e.CellElement.TextImageRelation = TextImageRelation.ImageBeforeText;
	        e.CellElement.TextAlignment = ContentAlignment.MiddleLeft;
	        e.CellElement.ImageAlignment = ContentAlignment.MiddleLeft;
        }

		private void TextBoxItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only bounds changes matter; the hosted box is capped 28 pixels narrower than the
			// element, e.g. a desired width of 228 gives a maximum of 200, and a height of 0
			// leaves the height uncapped.
			if (e.PropertyName == StringConstants.Bounds)
			{
				this.txtFilter.TextBoxElement.TextBoxItem.HostedControl.MaximumSize = new Size((int)this.txtFilter.DesiredSize.Width - 28, 0);
			}
		}

		#endregion

		#region [ Component Events ]

		private void lwSettingsMenu_ItemMouseDoubleClick(object sender, ListViewItemEventArgs e)
		{
            // The Tag is the SettingsDTO stored by AddItemsToMenu; Enter in lwSettingsMenu_KeyDown
            // opens entries the same way.
            SettingsSerializationManager.OpenSelectedSetting(this, (SettingsDTO)e.Item.Tag);
		}

		/// <summary>
		/// Runs after the toggle handler sets ViewType; each setup changes only its own values, so
		/// for example the details ItemSize of (0, 100) stays until the icons view restores
		/// 120x120.
		/// </summary>
		private void lwSettingsMenu_ViewTypeChanged(object sender, EventArgs e)
		{
			switch (this.lwSettingsMenu.ViewType)
			{
				case ListViewType.ListView:
					this.SetupSimpleListView();
					break;

				case ListViewType.IconsView:
					this.SetupIconsView();
					break;

				case ListViewType.DetailsView:
					this.SetupDetailsView();
					break;
			}
		}

		/// <summary>
		/// Makes the three buttons behave as a radio group. Clicking list while icon is On: list
		/// goes Off to On, this handler sets the flag, turns detail and icon Off (their nested
		/// events return early), clears the flag, and then only list is On, so items get left
		/// alignment and the view becomes ListView.
		/// </summary>
		private void ViewToggleButton_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			if (this.updatingToggleState)
			{
				return;
			}
            
			updatingToggleState = true;
			if (this.btnDetailView != sender)
			{
				this.btnDetailView.ToggleState = Telerik.WinControls.Enumerations.ToggleState.Off;
			}
			if (this.btnListView != sender)
			{
				this.btnListView.ToggleState = Telerik.WinControls.Enumerations.ToggleState.Off;
			}
			if (this.btnIconView != sender)
			{
				this.btnIconView.ToggleState = Telerik.WinControls.Enumerations.ToggleState.Off;
			}
			updatingToggleState = false;

			// After the loop only the sender can still be On, so at most one branch runs; the
			// items are realigned before ViewType changes, which triggers
			// lwSettingsMenu_ViewTypeChanged.
			if (this.btnDetailView.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
			{
				this.ReorganizeItems(TextImageRelation.ImageBeforeText, ContentAlignment.MiddleLeft, ContentAlignment.MiddleRight);
				this.lwSettingsMenu.ViewType = ListViewType.DetailsView;
			}
			if (this.btnListView.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
			{
				this.ReorganizeItems(TextImageRelation.ImageBeforeText, ContentAlignment.MiddleLeft, ContentAlignment.MiddleLeft);
				this.lwSettingsMenu.ViewType = ListViewType.ListView;
			}
			if (this.btnIconView.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On)
			{
				this.ReorganizeItems(TextImageRelation.ImageAboveText, ContentAlignment.MiddleCenter, ContentAlignment.MiddleCenter);
				this.lwSettingsMenu.ViewType = ListViewType.IconsView;
			}
		}

		private void ViewToggleButton_ToggleStateChanging(object sender, StateChangingEventArgs args)
		{
			// Refuses to let the user click the active button Off, so one view always stays
			// selected; the flag lets the toggle handler switch buttons Off.
			if (!this.updatingToggleState && args.OldValue == Telerik.WinControls.Enumerations.ToggleState.On)
			{
				args.Cancel = true;
			}
		}

		private void commandBarDropDownSort_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
		{
			if (this.commandBarDropDownSort.SelectedValue.NotAssigned())
				return;

            // Detached so that Clear, which empties the descriptors, does not make
            // SortDescriptors_CollectionChanged set the dropdown back to index 0 mid-change.
            this.lwSettingsMenu.SortDescriptors.CollectionChanged -= SortDescriptors_CollectionChanged;

            this.lwSettingsMenu.SortDescriptors.Clear();

			// None leaves the descriptors empty and EnableSorting unchanged; every other choice
			// adds one ascending descriptor on a column key.
			switch ((SortAndGroupType)this.commandBarDropDownSort.SelectedValue)
			{
				case SortAndGroupType.Name:
					this.lwSettingsMenu.SortDescriptors.Add(new SortDescriptor(StringConstants.Name, ListSortDirection.Ascending));
					this.lwSettingsMenu.EnableSorting = true;
					break;

				case SortAndGroupType.Category:
					this.lwSettingsMenu.SortDescriptors.Add(new SortDescriptor(StringConstants.Group, ListSortDirection.Ascending));
					this.lwSettingsMenu.EnableSorting = true;
					break;

				case SortAndGroupType.Version:
					this.lwSettingsMenu.SortDescriptors.Add(new SortDescriptor(StringConstants.Version, ListSortDirection.Ascending));
					this.lwSettingsMenu.EnableSorting = true;
					break;
			}

		    this.lwSettingsMenu.SortDescriptors.CollectionChanged += SortDescriptors_CollectionChanged;
		}

		/// <summary>
		/// Keeps the dropdown in step when the sort descriptors change outside the dropdown
		/// handler. An empty collection selects index 0, which InitializeResource fills with None.
		/// Otherwise the first descriptor's column header text is matched against the dropdown
		/// items, e.g. a sort on the Group column gives the translated Category header and so the
		/// Category item. Selecting it runs the dropdown handler, which rebuilds the sort as one
		/// ascending descriptor.
		/// </summary>
		private void SortDescriptors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
            if (this.lwSettingsMenu.SortDescriptors.Count == 0)
            {
			    this.commandBarDropDownSort.SelectedIndex = 0; 
                return;
            }

            var headerText = this.lwSettingsMenu.Columns[this.lwSettingsMenu.SortDescriptors[0].PropertyName].HeaderText;
            var itemFinded = this.commandBarDropDownSort.ListElement.FindItemExact(headerText, false);

            if (itemFinded.NotAssigned())
                return;

            this.commandBarDropDownSort.SelectedItem = itemFinded;
		}

		private void commandBarDropDownGroup_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
		{
			if (this.commandBarDropDownGroup.SelectedValue.NotAssigned())
				return;

			// Grouping is rebuilt from scratch; None turns grouping and group display off,
			// Category and Version each add a single ascending group on their column.
			this.lwSettingsMenu.GroupDescriptors.Clear();

			switch ((SortAndGroupType)this.commandBarDropDownGroup.SelectedValue)
			{
				case SortAndGroupType.None:

					this.lwSettingsMenu.EnableGrouping = false;
					this.lwSettingsMenu.ShowGroups = false;
					break;

				case SortAndGroupType.Category:
					this.lwSettingsMenu.GroupDescriptors.Add(new GroupDescriptor(new SortDescriptor(StringConstants.Group, ListSortDirection.Ascending)));
					this.lwSettingsMenu.EnableGrouping = true;
					this.lwSettingsMenu.ShowGroups = true;
					break;

				case SortAndGroupType.Version:
					this.lwSettingsMenu.GroupDescriptors.Add(new GroupDescriptor(new SortDescriptor(StringConstants.Version, ListSortDirection.Ascending)));
					this.lwSettingsMenu.EnableGrouping = true;
					this.lwSettingsMenu.ShowGroups = true;
					break;
			}
		}

		private void commandBarTextBoxFilter_TextChanged(object sender, EventArgs e)
		{
			// Empty text clears the filter and disables filtering; otherwise an item stays visible
			// if any of the name, version or group columns contains the text, since the three
			// descriptors are joined with Or.
			this.lwSettingsMenu.FilterDescriptors.Clear();

			if (string.IsNullOrEmpty(this.txtFilter.Text))
			{
				this.lwSettingsMenu.EnableFiltering = false;
				return;
			}

			this.lwSettingsMenu.FilterDescriptors.LogicalOperator = FilterLogicalOperator.Or;
			this.lwSettingsMenu.FilterDescriptors.Add(StringConstants.Name, Telerik.WinControls.Data.FilterOperator.Contains, this.txtFilter.Text);
			this.lwSettingsMenu.FilterDescriptors.Add(StringConstants.Version, Telerik.WinControls.Data.FilterOperator.Contains, this.txtFilter.Text);
			this.lwSettingsMenu.FilterDescriptors.Add(StringConstants.Group, Telerik.WinControls.Data.FilterOperator.Contains, this.txtFilter.Text);
			this.lwSettingsMenu.EnableFiltering = true;
		}


		private void lwSettingsMenu_SelectedItemChanged(object sender, EventArgs e)
		{
			// Every item is reset to transparent first, so only the current selection is gray; no
			// selection leaves all of them transparent.
			foreach (ListViewDataItem item in this.lwSettingsMenu.Items)
			{
				item.BackColor = Color.Transparent;
			}

			if (this.lwSettingsMenu.SelectedItem != null)
			{
				this.lwSettingsMenu.SelectedItem.BackColor = Color.LightGray;
			}
		}

		private void commandBarButton1_Click(object sender, EventArgs e)
		{
			// Shown modally and disposed once it closes.
			var frmServicesDashBoard = new ServicesDashBoard();
			frmServicesDashBoard.ShowDialog();
			frmServicesDashBoard.Dispose();
		}

        private void lwSettingsMenu_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && this.lwSettingsMenu.SelectedItem != null)
            {
                SettingsSerializationManager.OpenSelectedSetting(this, (SettingsDTO)this.lwSettingsMenu.SelectedItem.Tag);
            }
        }

        private void cbbRefresh_Click(object sender, EventArgs e)
        {
            // Drops the detail search criteria, keeping paging and IsVisible, then reloads.
            this.request.DisplayNameSubstring = null;
            this.request.GroupNameSubstring = null;
            this.request.IdSubstring = null;
            this.request.VersionSubstring = null;

            this.LoadMenus();
        }

        private void cbbDetailSearch_Click(object sender, EventArgs e)
        {
            var frm = new DetailSearchForm();
			// Cancel disposes the form and leaves the request and list untouched.
			if (frm.ShowDialog() != DialogResult.OK)
            {
                frm.Dispose();
                return;
            }
            
            // Blank fields become empty strings after Trim, whereas refresh sets the criteria to
            // null.
            this.request.DisplayNameSubstring = frm.txtName.Text.Trim();
            this.request.GroupNameSubstring = frm.txtGrup.Text.Trim();
            this.request.IdSubstring = frm.txtCode.Text.Trim();
            this.request.VersionSubstring = frm.txtVersion.Text.Trim();

            this.LoadMenus();
		    frm.Dispose();
        }

		#endregion

		#endregion

		#region [ Methods ]

		/// <summary>
		/// Re-translates captions and tooltips, then rebuilds the columns and both dropdowns. The
		/// column keys Name, Group and Version are the property names that the sort, group and
		/// filter descriptors use. Because the dropdowns are refilled and reselected, each language
		/// change resets sorting to Name and grouping to Category.
		/// </summary>
		public void InitializeResource()
		{
			lblSort.Text = Translator.Translate(ContentEnum.Sort1);
			lblGroup.Text = Translator.Translate(ContentEnum.Group);
			btnDetailView.Text = Translator.Translate(ContentEnum.FindDetail);
            cbbDetailSearch.Text = Translator.Translate(ContentEnum.FindDetail);
            btnServices.Text = Translator.Translate(ContentEnum.Services);
			txtFilter.NullText = Translator.Translate(ContentEnum.Filter);
		    cbbRefresh.Text = Translator.Translate(ContentEnum.Refresh);
		    cbbRefresh.ToolTipText = Translator.Translate(ContentEnum.Refresh);
		    btnServices.ToolTipText = Translator.Translate(ContentEnum.Services);

            btnDetailView.ToolTipText = Translator.Translate(ContentEnum.DetailView);
            btnIconView.ToolTipText = Translator.Translate(ContentEnum.IconView);
            btnListView.ToolTipText = Translator.Translate(ContentEnum.ListView);


			this.lwSettingsMenu.Columns.Clear();

			// Column order must match the values array built in AddItemsToMenu: name, group text,
			// version.
			this.lwSettingsMenu.Columns.Add(StringConstants.Name, Translator.Translate(ContentEnum.Name));
			this.lwSettingsMenu.Columns[0].Width = 400;

			this.lwSettingsMenu.Columns.Add(StringConstants.Group, Translator.Translate(ContentEnum.Category));
			this.lwSettingsMenu.Columns.Add(StringConstants.Version, Translator.Translate(ContentEnum.Version));

			this.commandBarDropDownSort.Items.Clear();
			// None must stay first, because SortDescriptors_CollectionChanged selects index 0 when
			// no sort remains.
			this.commandBarDropDownSort.Items.Add(new RadListDataItem(Translator.Translate(ContentEnum.None), SortAndGroupType.None));
			this.commandBarDropDownSort.Items.Add(new RadListDataItem(Translator.Translate(ContentEnum.Name), SortAndGroupType.Name));
			this.commandBarDropDownSort.Items.Add(new RadListDataItem(Translator.Translate(ContentEnum.Version), SortAndGroupType.Version));
			this.commandBarDropDownSort.Items.Add(new RadListDataItem(Translator.Translate(ContentEnum.Category), SortAndGroupType.Category));

			this.commandBarDropDownGroup.Items.Clear();
			this.commandBarDropDownGroup.Items.Add(new RadListDataItem(Translator.Translate(ContentEnum.None), SortAndGroupType.None));
			this.commandBarDropDownGroup.Items.Add(new RadListDataItem(Translator.Translate(ContentEnum.Category), SortAndGroupType.Category));
			this.commandBarDropDownGroup.Items.Add(new RadListDataItem(Translator.Translate(ContentEnum.Version), SortAndGroupType.Version));

			// Index 1 selects Category grouping and Name sorting, and firing their handlers
			// applies both.
			this.commandBarDropDownGroup.SelectedIndex = 1;
			this.commandBarDropDownSort.SelectedIndex = 1;
		    
		}

        /// <summary>
        /// Errors from any step are shown in a message box and swallowed, so a failure while adding
        /// items can leave the list partly filled.
        /// </summary>
        public void LoadMenus()
        {
            try
            {
                // Errors in this step are reported inside ClearTempFolder itself, so loading
                // continues after them.
                this.ClearTempFolder();

                this.AddGroupsToMenu();
                this.AddItemsToMenu();

                // Replays the toggle with the active view button as sender, so it stays on and its
                // layout is applied to the items just added.
                var activeViewButton = this.btnListView.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On ? this.btnListView : this.btnDetailView.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On ? this.btnDetailView : this.btnIconView;
                this.ViewToggleButton_ToggleStateChanged(activeViewButton, new StateChangedEventArgs(Telerik.WinControls.Enumerations.ToggleState.On));
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(this, ex.Message, Translator.Translate(ContentEnum.Error), MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

		/// <summary>
		/// These groups are never added to the list view; they only supply the group names that
		/// AddItemsToMenu looks up by Id.
		/// </summary>
		private void AddGroupsToMenu()
		{
			this.groups.Clear();
			ListViewDataItemGroup group = null;
		    foreach (var dto in SettingsConnectProxy.GetAllSettingsGroup())
		    {
				group = new ListViewDataItemGroup(dto.Name);
				group.Tag = dto;
		        group.BackColor = Color.Transparent;
				this.groups.Add(group);
		    }
		}

		/// <summary>
		/// A width of 0 with a height of 100 sets the row size for the details view.
		/// </summary>
		private void SetupDetailsView()
		{
			this.lwSettingsMenu.ItemSize = new Size(0, 100);
		}

		private void SetupIconsView()
		{
			// Restores the icon size that the other views may have changed, with spacing 20 where
			// the designer used 10.
			this.lwSettingsMenu.ItemSize = new Size(120, 120);
			this.lwSettingsMenu.ItemSpacing = 20;
			this.lwSettingsMenu.GroupIndent = 0;
		}

		private void SetupSimpleListView()
		{
			this.lwSettingsMenu.ItemSpacing = 5;
			// Arbitrary item height lets items keep their two-line text in the list view.
			this.lwSettingsMenu.AllowArbitraryItemHeight = true;
		}

		/// <summary>
		/// Each DTO becomes one item whose text is the display name and version on two lines, with
		/// column values in name, group, version order. A missing group id, or one not in the
		/// lookup, gives empty group text. The image-above-text layout set here is replaced when
		/// LoadMenus replays the toggle for the current view.
		/// </summary>
		private void AddItemsToMenu()
		{
			this.lwSettingsMenu.Items.Clear();

		    foreach (var dto in SettingsConnectProxy.GetAllSettings(this.request))
		    {
			    ListViewDataItemGroup group = this.GetGroup(dto.SettingsGroupId);
				string groupText = group != null ? group.Text : string.Empty;
				ListViewDataItem item = new ListViewDataItem(dto.DisplayName + "\r\n" + dto.Version, new[] { dto.DisplayName, groupText, dto.Version });

				item.Tag = dto;
				item.Image = this.GetIcon(dto);
				item.TextImageRelation = TextImageRelation.ImageAboveText;
				item.ImageAlignment = ContentAlignment.MiddleCenter;

				this.lwSettingsMenu.Items.Add(item);
            }
		}

        /// <summary>
        /// Applies the same image position and alignments to every current item.
        /// </summary>
        private void ReorganizeItems(TextImageRelation imageLocation, ContentAlignment imageAligment, ContentAlignment textAligment)
        {
            foreach (ListViewDataItem item in this.lwSettingsMenu.Items)
            {
                item.TextImageRelation = imageLocation;
                item.ImageAlignment = imageAligment;
                item.TextAlignment = textAligment;
            }
        }

		/// <summary>
		/// A linear search by Id over the lookup; a null id, or one that matches no group, returns
		/// null.
		/// </summary>
		private ListViewDataItemGroup GetGroup(int? groupID)
		{
			if (!groupID.HasValue)
			{
				return null;
			}

			foreach (var groupItem in groups)
			{
				if (((SettingsGroupDTO) groupItem.Tag).Id == groupID)
				{
					return groupItem;
				}
			}

			return null;
		}

		/// <summary>
		/// A missing icon gets the NoImage resource; otherwise the bytes are decoded, and the
		/// MemoryStream stays open because GDI+ needs the stream for the image's lifetime.
		/// </summary>
		private Image GetIcon(SettingsDTO dto)
		{
		    if (dto.Icon.NotAssigned())
		        return Properties.Resources.NoImage;

		    return Image.FromStream(new MemoryStream(dto.Icon));
		}

		/// <summary>
		/// Deletes each subdirectory of the temp folder along with its contents, leaving files
		/// directly in the folder; a missing folder means there is nothing to do.
		/// </summary>
		private void ClearTempFolder()
		{
			try
			{
				var tempFolder = SettingsClassProxy.GetTempFolder();

				if (! Directory.Exists(tempFolder))
					return;

				foreach (var directory in Directory.GetDirectories(tempFolder))
				{
					Directory.Delete(directory, true);
				}
			}
			catch (Exception ex)
			{
				RadMessageBox.Show(this, ex.Message, Translator.Translate(ContentEnum.Error), MessageBoxButtons.OK, RadMessageIcon.Error);
			}
		}

		#endregion
	}

}
