// Stand-in for Telerik UI for WinForms: RadListView, a UserControl drawing its data items with a
// System.Windows.Forms ListView. The shown list is rebuilt from the data items whenever the items,
// columns, descriptors, Enable* flags or the view type change: filtered (EnableFiltering), sorted
// (EnableSorting) and grouped by the first group descriptor (EnableGrouping and ShowGroups).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Data;

namespace Telerik.WinControls.UI
{
    public enum ListViewType { ListView, IconsView, DetailsView }

    /// <summary>
    /// Nothing in this stub lists or shows these groups, and no item can be put into one; Rebuild
    /// makes the only groups shown from the distinct values of the first group descriptor's
    /// property, while Telerik's RadListView can also show groups of this type.
    /// </summary>
    public class ListViewDataItemGroup
    {
        public ListViewDataItemGroup(string text) { this.Text = text; }
        public string Text { get; set; }
        public object Tag { get; set; }
        public Color BackColor { get; set; }
    }

    public class ListViewDataItem
    {
        private readonly List<object> values = new List<object>();
        private string text;
        private Image image;
        private Color backColor;

        public ListViewDataItem() { }
        public ListViewDataItem(string text) { this.text = text; }
        public ListViewDataItem(string text, object[] values) { this.text = text; this.values.AddRange(values); }

        internal RadListView Owner { get; set; }
        public object Tag { get; set; }
        /// <summary>
        /// These three are only stored, and Rebuild never reads them, so they have no effect on how
        /// a row looks here, unlike Telerik, where they lay out the item's text and image.
        /// </summary>
        public TextImageRelation TextImageRelation { get; set; }
        public ContentAlignment ImageAlignment { get; set; }
        public ContentAlignment TextAlignment { get; set; }

        public string Text
        {
            get { return this.text; }
            set { this.text = value; this.Owner?.Rebuild(); }
        }

        public Image Image
        {
            get { return this.image; }
            set { this.image = value; this.Owner?.Rebuild(); }
        }

        public Color BackColor
        {
            get { return this.backColor; }
            set { this.backColor = value; this.Owner?.ShowBackColor(this); }
        }

        public object this[int index]
        {
            get { return index >= 0 && index < this.values.Count ? this.values[index] : null; }
            set
            {
                while (this.values.Count <= index) this.values.Add(null);
                this.values[index] = value;
                this.Owner?.Rebuild();
            }
        }

        /// <summary>The value of a column, by the column's position in the owner's Columns.</summary>
        public object this[string columnName]
        {
            get { return this[this.Owner?.Columns.IndexOf(columnName) ?? -1]; }
            set { this[this.Owner.Columns.IndexOf(columnName)] = value; }
        }
    }

    public class ListViewDetailColumn
    {
        private readonly RadListView owner;
        private string headerText;
        private float width = 150;

        internal ListViewDetailColumn(RadListView owner, string name, string headerText)
        {
            this.owner = owner;
            this.Name = name;
            this.headerText = headerText;
        }

        public string Name { get; private set; }

        public string HeaderText
        {
            get { return this.headerText; }
            set { this.headerText = value; this.owner.Rebuild(); }
        }

        public float Width
        {
            get { return this.width; }
            set { this.width = value; this.owner.Rebuild(); }
        }
    }

    public class ListViewColumnCollection : ObservedCollection<ListViewDetailColumn>
    {
        private readonly RadListView owner;

        internal ListViewColumnCollection(RadListView owner) : base(null, null, owner.Rebuild) { this.owner = owner; }

        public ListViewDetailColumn this[string name]
        {
            get { int i = this.IndexOf(name); return i < 0 ? null : this[i]; }
        }

        public void Add(string name, string headerText)
        {
            this.Add(new ListViewDetailColumn(this.owner, name, headerText));
        }

        public int IndexOf(string name)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Name == name) return i;
            }
            return -1;
        }
    }

    public class ListViewItemEventArgs : EventArgs
    {
        public ListViewItemEventArgs(ListViewDataItem item) { this.Item = item; }
        public ListViewDataItem Item { get; private set; }
    }

    public delegate void ListViewItemEventHandler(object sender, ListViewItemEventArgs e);

    public class DetailListViewCellElement : RadElement
    {
        internal DetailListViewCellElement(ListViewDataItem row, ListViewDetailColumn data) { this.Row = row; this.Data = data; }
        public ListViewDataItem Row { get; private set; }
        public ListViewDetailColumn Data { get; private set; }
        public TextImageRelation TextImageRelation { get; set; }
        public ContentAlignment TextAlignment { get; set; }
        public ContentAlignment ImageAlignment { get; set; }
    }

    public class ListViewCellFormattingEventArgs : EventArgs
    {
        public ListViewCellFormattingEventArgs(DetailListViewCellElement cellElement) { this.CellElement = cellElement; }
        public DetailListViewCellElement CellElement { get; private set; }
    }

    public delegate void ListViewCellFormattingEventHandler(object sender, ListViewCellFormattingEventArgs e);

    public class RadListView : UserControl, ISupportInitialize
    {
        private readonly ListView list = new ListView { Dock = DockStyle.Fill, HideSelection = false, MultiSelect = false };
        private readonly ImageList largeImages = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(64, 64) };
        private readonly ImageList smallImages = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(24, 24) };
        private readonly Dictionary<Image, string> imageKeys = new Dictionary<Image, string>();
        private readonly Dictionary<ListViewDataItem, ListViewItem> shown = new Dictionary<ListViewDataItem, ListViewItem>();
        private ListViewType viewType;
        private bool enableSorting, enableGrouping, enableFiltering, showGroups = true, showColumnHeaders = true;
        private Size imageScalingSize = new Size(64, 64);
        private ListViewDataItem selectedItem;
        private bool initializing, rebuilding;

        public RadListView()
        {
            this.Items = new ObservedCollection<ListViewDataItem>(i => i.Owner = this, i => i.Owner = null, this.Rebuild);
            this.Columns = new ListViewColumnCollection(this);
            this.SortDescriptors = new SortDescriptorCollection();
            this.GroupDescriptors = new GroupDescriptorCollection();
            this.FilterDescriptors = new FilterDescriptorCollection();
            this.SortDescriptors.CollectionChanged += (s, e) => this.Rebuild();
            this.GroupDescriptors.CollectionChanged += (s, e) => this.Rebuild();
            this.FilterDescriptors.CollectionChanged += (s, e) => this.Rebuild();

            this.list.LargeImageList = this.largeImages;
            this.list.SmallImageList = this.smallImages;
            this.list.SelectedIndexChanged += (s, e) => this.OnListSelectionChanged();
            this.list.MouseDoubleClick += this.OnListDoubleClick;
            this.list.ColumnClick += this.OnListColumnClick;
            this.list.KeyDown += (s, e) => this.OnKeyDown(e);
            this.list.Resize += (s, e) =>
            {
                if (this.viewType == ListViewType.ListView && this.list.Columns.Count == 1)
                    this.list.Columns[0].Width = Math.Max(100, this.list.ClientSize.Width - 4);
            };
            this.Controls.Add(this.list);
            this.Rebuild();
        }

        public event EventHandler SelectedItemChanged;
        public event EventHandler ViewTypeChanged;
        public event ListViewItemEventHandler ItemMouseDoubleClick;
        public event ListViewCellFormattingEventHandler CellFormatting;

        public ObservedCollection<ListViewDataItem> Items { get; private set; }
        public ListViewColumnCollection Columns { get; private set; }
        public SortDescriptorCollection SortDescriptors { get; private set; }
        public GroupDescriptorCollection GroupDescriptors { get; private set; }
        public FilterDescriptorCollection FilterDescriptors { get; private set; }

        public bool EnableSorting { get { return this.enableSorting; } set { this.enableSorting = value; this.Rebuild(); } }
        public bool EnableGrouping { get { return this.enableGrouping; } set { this.enableGrouping = value; this.Rebuild(); } }
        public bool EnableFiltering { get { return this.enableFiltering; } set { this.enableFiltering = value; this.Rebuild(); } }
        public bool ShowGroups { get { return this.showGroups; } set { this.showGroups = value; this.Rebuild(); } }
        public bool ShowColumnHeaders { get { return this.showColumnHeaders; } set { this.showColumnHeaders = value; this.Rebuild(); } }

        public bool AllowColumnReorder { get { return this.list.AllowColumnReorder; } set { this.list.AllowColumnReorder = value; } }
        public bool FullRowSelect { get { return this.list.FullRowSelect; } set { this.list.FullRowSelect = value; } }
        public bool ShowGridLines { get { return this.list.GridLines; } set { this.list.GridLines = value; } }
        /// <summary>
        /// These seven are only stored, and nothing in this stub reads them, so editing, removing,
        /// item size and spacing behave the same whatever they are set to; in Telerik they change
        /// that behaviour.
        /// </summary>
        public bool AllowEdit { get; set; }
        public bool AllowRemove { get; set; }
        public bool SelectLastAddedItem { get; set; }
        public bool AllowArbitraryItemHeight { get; set; }
        public Size ItemSize { get; set; }
        public int ItemSpacing { get; set; }
        public int GroupIndent { get; set; }

        /// <summary>The size of the item images in the icons view.</summary>
        public Size ImageScalingSize
        {
            get { return this.imageScalingSize; }
            set
            {
                this.imageScalingSize = value;
                this.ClearImages();
                this.largeImages.ImageSize = new Size(Math.Min(256, Math.Max(1, value.Width)), Math.Min(256, Math.Max(1, value.Height)));
                this.Rebuild();
            }
        }

        public ListViewType ViewType
        {
            get { return this.viewType; }
            set
            {
                if (this.viewType == value) return;
                this.viewType = value;
                this.Rebuild();
                this.ViewTypeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public ListViewDataItem SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                if (value == this.selectedItem) return;
                this.selectedItem = value;
                this.rebuilding = true;
                this.list.SelectedItems.Clear();
                if (value != null && this.shown.TryGetValue(value, out var row)) row.Selected = true;
                this.rebuilding = false;
                this.SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void BeginInit() { this.initializing = true; }

        public void EndInit()
        {
            this.initializing = false;
            this.Rebuild();
        }

        internal void Rebuild()
        {
            if (this.initializing || this.list == null) return;
            this.rebuilding = true;
            this.list.BeginUpdate();
            this.list.Items.Clear();
            this.list.Groups.Clear();
            this.list.Columns.Clear();
            this.shown.Clear();
            if (this.Items.Count == 0) this.ClearImages();

            // The list type is a details view with one full-width column and no header.
            bool details = this.viewType == ListViewType.DetailsView;
            this.list.View = this.viewType == ListViewType.IconsView ? View.LargeIcon : View.Details;
            this.list.HeaderStyle = details && this.showColumnHeaders ? ColumnHeaderStyle.Clickable : ColumnHeaderStyle.None;
            if (details)
            {
                foreach (var column in this.Columns) this.list.Columns.Add(column.HeaderText, (int)column.Width);
            }
            else if (this.viewType == ListViewType.ListView)
            {
                this.list.Columns.Add(string.Empty, Math.Max(100, this.list.ClientSize.Width - 4));
            }

            IEnumerable<ListViewDataItem> items = this.Items;
            if (this.enableFiltering) items = items.Where(i => this.FilterDescriptors.Passes(name => i[name]));
            if (this.enableSorting && this.SortDescriptors.Count > 0)
            {
                IOrderedEnumerable<ListViewDataItem> sorted = null;
                foreach (var sort in this.SortDescriptors)
                {
                    // Each sort key is the value turned into a string and compared by current
                    // culture, ignoring case, so numbers and dates sort as text ("10" comes before
                    // "9"); Telerik compares the values themselves.
                    Func<ListViewDataItem, string> key = i => Convert.ToString(i[sort.PropertyName]) ?? string.Empty;
                    bool down = sort.Direction == ListSortDirection.Descending;
                    var comparer = StringComparer.CurrentCultureIgnoreCase;
                    sorted = sorted == null
                        ? (down ? items.OrderByDescending(key, comparer) : items.OrderBy(key, comparer))
                        : (down ? sorted.ThenByDescending(key, comparer) : sorted.ThenBy(key, comparer));
                }
                items = sorted;
            }
            var visible = items.ToList();

            SortDescriptor groupBy = this.enableGrouping && this.showGroups && this.GroupDescriptors.Count > 0
                ? this.GroupDescriptors[0].GroupNames.FirstOrDefault() : null;
            var groups = new Dictionary<string, ListViewGroup>();
            if (groupBy != null)
            {
                var keys = visible.Select(i => Convert.ToString(i[groupBy.PropertyName]) ?? string.Empty).Distinct();
                keys = groupBy.Direction == ListSortDirection.Descending
                    ? keys.OrderByDescending(k => k, StringComparer.CurrentCultureIgnoreCase)
                    : keys.OrderBy(k => k, StringComparer.CurrentCultureIgnoreCase);
                foreach (var key in keys)
                {
                    groups[key] = new ListViewGroup(key, key);
                    this.list.Groups.Add(groups[key]);
                }
            }
            this.list.ShowGroups = groupBy != null;

            foreach (var item in visible)
            {
                var row = new ListViewItem { Tag = item, ImageKey = this.ImageKey(item.Image) };
                if (details && this.Columns.Count > 0)
                {
                    row.Text = Convert.ToString(item[0]);
                    for (int c = 1; c < this.Columns.Count; c++) row.SubItems.Add(Convert.ToString(item[c]));
                    foreach (var column in this.Columns)
                        this.CellFormatting?.Invoke(this, new ListViewCellFormattingEventArgs(new DetailListViewCellElement(item, column)));
                }
                else
                {
                    string text = item.Text ?? string.Empty;
                    row.Text = this.viewType == ListViewType.IconsView ? text : text.Replace("\r\n", "  ").Replace("\n", "  ");
                }
                if (groupBy != null) row.Group = groups[Convert.ToString(item[groupBy.PropertyName]) ?? string.Empty];
                this.list.Items.Add(row);
                this.shown[item] = row;
                this.ShowBackColor(item);
                if (item == this.selectedItem) row.Selected = true;
            }
            this.list.EndUpdate();
            this.rebuilding = false;
            if (this.selectedItem != null && !this.Items.Contains(this.selectedItem)) this.SelectedItem = null;
        }

        internal void ShowBackColor(ListViewDataItem item)
        {
            if (this.shown.TryGetValue(item, out var row))
                row.BackColor = item.BackColor.A == 0 ? this.list.BackColor : item.BackColor;
        }

        private void ClearImages()
        {
            this.largeImages.Images.Clear();
            this.smallImages.Images.Clear();
            this.imageKeys.Clear();
        }

        private string ImageKey(Image image)
        {
            if (image == null) return null;
            if (!this.imageKeys.TryGetValue(image, out var key))
            {
                key = "i" + this.imageKeys.Count;
                this.imageKeys[image] = key;
                this.largeImages.Images.Add(key, image);
                this.smallImages.Images.Add(key, image);
            }
            return key;
        }

        private void OnListSelectionChanged()
        {
            if (this.rebuilding) return;
            var item = this.list.SelectedItems.Count > 0 ? (ListViewDataItem)this.list.SelectedItems[0].Tag : null;
            if (item == this.selectedItem) return;
            this.selectedItem = item;
            this.SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnListDoubleClick(object sender, MouseEventArgs e)
        {
            var row = this.list.HitTest(e.Location).Item ?? this.list.GetItemAt(e.X, e.Y);
            // Raised after the list has released its pointer grab, so a window the handler opens gets the clicks.
            if (row != null) this.BeginInvoke((Action)(() => this.ItemMouseDoubleClick?.Invoke(this, new ListViewItemEventArgs((ListViewDataItem)row.Tag))));
        }

        /// <summary>In details view a header click makes that column the one sort descriptor.</summary>
        private void OnListColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (this.viewType != ListViewType.DetailsView || !this.enableSorting || e.Column >= this.Columns.Count) return;
            string name = this.Columns[e.Column].Name;
            var direction = this.SortDescriptors.Count == 1 && this.SortDescriptors[0].PropertyName == name
                && this.SortDescriptors[0].Direction == ListSortDirection.Ascending
                ? ListSortDirection.Descending : ListSortDirection.Ascending;
            var sort = new SortDescriptor(name, direction);
            if (this.SortDescriptors.Count == 1)
            {
                this.SortDescriptors[0] = sort;
            }
            else
            {
                if (this.SortDescriptors.Count > 1) this.SortDescriptors.Clear();
                this.SortDescriptors.Add(sort);
            }
        }
    }
}
