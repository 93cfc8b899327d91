// Stand-in for Telerik UI for WinForms: RadPropertyGrid, drawn with plain WinForms controls: a
// search box on top, the rows (category headers, label and value columns) in an owner-drawn
// control with a scroll bar, a description pane below, and a context menu.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Data;

namespace Telerik.WinControls.UI
{
    public class PropertyGridLocalizationProvider
    {
        private static PropertyGridLocalizationProvider current;

        public static PropertyGridLocalizationProvider CurrentProvider
        {
            get { return current ?? (current = new PropertyGridLocalizationProvider()); }
            set { current = value; }
        }

        public virtual string GetLocalizedString(string id)
        {
            switch (id)
            {
                case "ContextMenuReset": return "Reset";
                case "ContextMenuEdit": return "Edit";
                case "ContextMenuExpand": return "Expand";
                case "ContextMenuCollapse": return "Collapse";
                case "ContextMenuShowDescription": return "Show description";
                case "ContextMenuShowToolbar": return "Show toolbar";
                case "ContextMenuSort": return "Sort";
                case "ContextMenuNoSort": return "No Sort";
                case "ContextMenuAlphabetical": return "Alphabetical";
                case "ContextMenuCategorized": return "Categorized";
                case "ContextMenuCategorizedAlphabetical": return "Categorized Alphabetical";
                default: return id;
            }
        }
    }

    public class RadPropertyGrid : Control, ISupportInitialize
    {
        private readonly PropertyGridView view;
        private readonly Panel toolbar = new Panel { Dock = DockStyle.Top, Padding = new Padding(2) };
        private readonly TextBox search = new TextBox { Dock = DockStyle.Fill };
        private readonly Panel help = new Panel { Dock = DockStyle.Bottom, Height = 68, Padding = new Padding(4), BackColor = SystemColors.Control };
        private readonly Label helpTitle = new Label { Dock = DockStyle.Top, Height = 18 };
        private readonly Label helpText = new Label { Dock = DockStyle.Fill };

        public RadPropertyGrid()
        {
            this.PropertyGridElement = new PropertyGridElement();
            this.view = new PropertyGridView(this) { Dock = DockStyle.Fill };
            this.toolbar.Height = this.search.PreferredHeight + 4;
            this.toolbar.Controls.Add(this.search);
            this.helpTitle.Font = new Font(this.Font, FontStyle.Bold);
            this.help.Controls.Add(this.helpText);
            this.help.Controls.Add(this.helpTitle);
            this.Controls.Add(this.view);
            this.Controls.Add(this.toolbar);
            this.Controls.Add(this.help);
            this.search.TextChanged += (s, e) => this.PropertyGridElement.ToolbarElement.SearchText = this.search.Text;
            this.Table.Refreshed += (s, e) => this.RefreshView();
            this.Size = new Size(300, 400);
        }

        internal PropertyGridTableElement Table { get { return this.PropertyGridElement.PropertyTableElement; } }
        public PropertyGridElement PropertyGridElement { get; private set; }
        /// <summary>
        /// ThemeName is only stored in this stub and no theme is applied, unlike Telerik, where
        /// setting it restyles the control.
        /// </summary>
        public string ThemeName { get; set; }
        public PropertyGridItemCollection Items { get { return this.Table.Items; } }
        public SortDescriptorCollection SortDescriptors { get { return this.Table.SortDescriptors; } }
        public GroupDescriptorCollection GroupDescriptors { get { return this.Table.GroupDescriptors; } }
        public BaseInputEditor ActiveEditor { get { return this.Table.ActiveEditor; } }

        public bool EnableSorting
        {
            get { return this.Table.EnableSorting; }
            set { this.Table.EnableSorting = value; }
        }

        public bool EnableGrouping
        {
            get { return this.Table.EnableGrouping; }
            set { this.Table.EnableGrouping = value; }
        }

        public object SelectedObject
        {
            get { return this.Table.SelectedObject; }
            set
            {
                if (this.InvokeRequired && this.IsHandleCreated) this.Invoke(new Action(() => this.Table.SelectedObject = value));
                else this.Table.SelectedObject = value;
            }
        }

        public PropertyGridItemBase SelectedGridItem
        {
            get { return this.Table.SelectedGridItem; }
            set { this.Table.SelectedGridItem = value; }
        }

        public bool HelpVisible
        {
            get { return this.help.Visible; }
            set { this.help.Visible = value; }
        }

        public bool ToolbarVisible
        {
            get { return this.toolbar.Visible; }
            set { this.toolbar.Visible = value; }
        }

        public bool BeginEdit() { return this.Table.BeginEdit(); }
        public bool EndEdit() { return this.Table.EndEdit(); }
        public void CancelEdit() { this.Table.CancelEdit(); }

        public event EventHandler<PropertyGridSelectedObjectChangedEventArgs> SelectedObjectChanged
        {
            add { this.Table.SelectedObjectChanged += value; }
            remove { this.Table.SelectedObjectChanged -= value; }
        }

        public event EventHandler<PropertyGridItemEditingEventArgs> Editing
        {
            add { this.Table.Editing += value; }
            remove { this.Table.Editing -= value; }
        }

        public event EventHandler<PropertyGridEditorRequiredEventArgs> EditorRequired
        {
            add { this.Table.EditorRequired += value; }
            remove { this.Table.EditorRequired -= value; }
        }

        public event EventHandler<PropertyGridItemEditorInitializedEventArgs> EditorInitialized
        {
            add { this.Table.EditorInitialized += value; }
            remove { this.Table.EditorInitialized -= value; }
        }

        public event EventHandler<PropertyGridItemValueChangingEventArgs> PropertyValueChanging
        {
            add { this.Table.PropertyValueChanging += value; }
            remove { this.Table.PropertyValueChanging -= value; }
        }

        public event EventHandler<PropertyGridItemValueChangedEventArgs> PropertyValueChanged
        {
            add { this.Table.PropertyValueChanged += value; }
            remove { this.Table.PropertyValueChanged -= value; }
        }

        public event EventHandler<PropertyGridItemFormattingEventArgs> ItemFormatting
        {
            add { this.Table.ItemFormatting += value; }
            remove { this.Table.ItemFormatting -= value; }
        }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, unlike Telerik's RadControl, which defers
        /// its layout and updates between the two calls.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        private void RefreshView()
        {
            this.view.Invalidate();
            this.view.PlaceEditor();
            var item = this.Table.SelectedGridItem;
            this.helpTitle.Text = item == null ? string.Empty : item.Label;
            this.helpText.Text = item == null || item is PropertyGridGroupItem ? string.Empty : item.Description;
        }

        /// <summary>NoSort, Alphabetical (by label), Categorized, CategorizedAlphabetical.</summary>
        internal void SetSortMode(bool grouped, bool sorted)
        {
            this.Table.EnableGrouping = grouped;
            if (sorted)
            {
                this.SortDescriptors.Clear();
                this.SortDescriptors.Add(new SortDescriptor("Label", ListSortDirection.Ascending));
            }
            this.Table.EnableSorting = sorted;
        }
    }

    /// <summary>The owner-drawn rows of the grid, with the in-place editor and the context menu.</summary>
    internal sealed class PropertyGridView : Control
    {
        private readonly RadPropertyGrid grid;
        private readonly VScrollBar bar = new VScrollBar { Dock = DockStyle.Right };
        private readonly Timer tipTimer = new Timer { Interval = 600 };
        private ToolTip tip;
        private ContextMenuStrip menu;
        private ToolStripMenuItem reset, edit, expand, collapse, showHelp, showToolbar, sort, noSort, alpha, cat, catAlpha;
        private PropertyGridItemBase tipRow;
        private Control editorControl;

        public PropertyGridView(RadPropertyGrid grid)
        {
            this.grid = grid;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            this.BackColor = SystemColors.Window;
            this.TabStop = true;
            this.Controls.Add(this.bar);
            this.tipTimer.Tick += (s, e) => this.ShowTip();
            this.Table.Scroller.Bar = this.bar;
            this.bar.ValueChanged += (s, e) => { this.PlaceEditor(); this.Invalidate(); };
            this.Table.EditorOpened += (s, e) => this.ShowEditor();
            this.Table.EditorClosed += (s, e) => this.HideEditor();
        }

        /// <summary>
        /// The tooltip and the menus are top-level windows, made when created. Under Mono a window
        /// answers only on the thread that made it, and the grid may be built on a worker thread
        /// (AppSettingsForm), so they are made here, on the thread that shows the grid.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (this.menu != null) return;
            this.tip = new ToolTip();
            this.menu = new ContextMenuStrip();
            this.reset = this.MenuItem(() => this.Table.ResetValue((PropertyGridItem)this.Table.SelectedGridItem));
            this.edit = this.MenuItem(() => this.Table.BeginEdit());
            this.expand = this.MenuItem(() => this.Table.SelectedGridItem.Expanded = true);
            this.collapse = this.MenuItem(() => this.Table.SelectedGridItem.Expanded = false);
            this.showHelp = this.MenuItem(() => this.grid.HelpVisible = !this.grid.HelpVisible);
            this.showToolbar = this.MenuItem(() => this.grid.ToolbarVisible = !this.grid.ToolbarVisible);
            this.noSort = this.MenuItem(() => this.grid.SetSortMode(false, false));
            this.alpha = this.MenuItem(() => this.grid.SetSortMode(false, true));
            this.cat = this.MenuItem(() => this.grid.SetSortMode(true, false));
            this.catAlpha = this.MenuItem(() => this.grid.SetSortMode(true, true));
            this.sort = new ToolStripMenuItem();
            this.sort.DropDownItems.AddRange(new ToolStripItem[] { this.noSort, this.alpha, this.cat, this.catAlpha });
            this.menu.Items.AddRange(new ToolStripItem[] { this.reset, this.edit, this.expand, this.collapse, new ToolStripSeparator(), this.sort, this.showHelp, this.showToolbar });
            this.menu.Opening += (s, e) => { this.Safe(() => this.Table.EndEdit()); this.UpdateMenu(); };
            this.ContextMenuStrip = this.menu;
        }

        private PropertyGridTableElement Table { get { return this.grid.PropertyGridElement.PropertyTableElement; } }
        private int RowHeight { get { return Math.Max(this.Font.Height + 8, 22); } }
        private int RowsWidth { get { return this.ClientSize.Width - (this.bar.Visible ? this.bar.Width : 0); } }
        private int Split { get { return Math.Max(80, this.RowsWidth * 2 / 5); } }

        private ToolStripMenuItem MenuItem(Action action)
        {
            var item = new ToolStripMenuItem();
            item.Click += (s, e) => this.Safe(action);
            return item;
        }

        private void UpdateMenu()
        {
            var p = PropertyGridLocalizationProvider.CurrentProvider;
            var row = this.Table.SelectedGridItem;
            var item = row as PropertyGridItem;
            this.reset.Text = p.GetLocalizedString("ContextMenuReset");
            this.edit.Text = p.GetLocalizedString("ContextMenuEdit");
            this.expand.Text = p.GetLocalizedString("ContextMenuExpand");
            this.collapse.Text = p.GetLocalizedString("ContextMenuCollapse");
            this.showHelp.Text = p.GetLocalizedString("ContextMenuShowDescription");
            this.showToolbar.Text = p.GetLocalizedString("ContextMenuShowToolbar");
            this.sort.Text = p.GetLocalizedString("ContextMenuSort");
            this.noSort.Text = p.GetLocalizedString("ContextMenuNoSort");
            this.alpha.Text = p.GetLocalizedString("ContextMenuAlphabetical");
            this.cat.Text = p.GetLocalizedString("ContextMenuCategorized");
            this.catAlpha.Text = p.GetLocalizedString("ContextMenuCategorizedAlphabetical");
            this.reset.Enabled = item != null && !item.ReadOnly && item.IsModified;
            this.edit.Enabled = item != null && !item.ReadOnly;
            this.expand.Enabled = row != null && row.Expandable && !row.Expanded;
            this.collapse.Enabled = row != null && row.Expandable && row.Expanded;
            this.showHelp.Checked = this.grid.HelpVisible;
            this.showToolbar.Checked = this.grid.ToolbarVisible;
            bool g = this.Table.EnableGrouping, s = this.Table.EnableSorting;
            this.noSort.Checked = !g && !s;
            this.alpha.Checked = !g && s;
            this.cat.Checked = g && !s;
            this.catAlpha.Checked = g && s;
        }

        /// <summary>Runs a user action; an error shows in a message box.</summary>
        private void Safe(Action action)
        {
            try { action(); }
            catch (Exception ex) { MessageBox.Show(this.FindForm(), ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.Table.Scroller.PageRows = Math.Max(1, this.ClientSize.Height / this.RowHeight);
            this.Table.Scroller.OnUpdated();
            this.PlaceEditor();
        }

        private int Indent(PropertyGridItemBase row)
        {
            return 16 + row.Level * 14;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            var rows = this.Table.Rows;
            int rh = this.RowHeight, w = this.RowsWidth, split = this.Split;
            using (var bold = new Font(this.Font, FontStyle.Bold))
            using (var line = new Pen(Color.Gainsboro))
            {
                for (int i = this.bar.Value, y = 0; i < rows.Count && y < this.ClientSize.Height; i++, y += rh)
                {
                    var row = rows[i];
                    bool selected = row == this.Table.SelectedGridItem;
                    if (row is PropertyGridGroupItem)
                    {
                        g.FillRectangle(SystemBrushes.Control, 0, y, w, rh);
                        DrawGlyph(g, 4, y + rh / 2, row.Expanded);
                        var rect = new Rectangle(18, y, w - 18, rh);
                        if (selected) g.FillRectangle(SystemBrushes.Highlight, rect);
                        TextRenderer.DrawText(g, row.Label, bold, rect, selected ? SystemColors.HighlightText : SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                        continue;
                    }
                    int indent = this.Indent(row);
                    g.FillRectangle(SystemBrushes.Control, 0, y, indent, rh);
                    if (row.Expandable) DrawGlyph(g, indent - 13, y + rh / 2, row.Expanded);
                    var labelRect = new Rectangle(indent, y, split - indent, rh);
                    if (selected) g.FillRectangle(SystemBrushes.Highlight, labelRect);
                    TextRenderer.DrawText(g, row.Label, this.Font, new Rectangle(indent + 2, y, split - indent - 2, rh),
                        selected ? SystemColors.HighlightText : SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    PropertyGridItemElement element;
                    string text = this.Table.RowElements.TryGetValue(row, out element) ? element.ValueElement.Text : string.Empty;
                    var item = (PropertyGridItem)row;
                    TextRenderer.DrawText(g, text, item.IsModified ? bold : this.Font, new Rectangle(split + 4, y, w - split - 4, rh),
                        item.ReadOnly ? SystemColors.GrayText : SystemColors.WindowText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    g.DrawLine(line, indent, y + rh - 1, w, y + rh - 1);
                    g.DrawLine(line, split, y, split, y + rh);
                }
            }
        }

        private static void DrawGlyph(Graphics g, int x, int cy, bool expanded)
        {
            g.FillRectangle(Brushes.White, x, cy - 4, 8, 8);
            g.DrawRectangle(Pens.Gray, x, cy - 4, 8, 8);
            g.DrawLine(Pens.Black, x + 2, cy, x + 6, cy);
            if (!expanded) g.DrawLine(Pens.Black, x + 4, cy - 2, x + 4, cy + 2);
        }

        private int RowAt(int y)
        {
            int i = y / this.RowHeight + this.bar.Value;
            return i < this.Table.Rows.Count ? i : -1;
        }

        private bool OnGlyph(PropertyGridItemBase row, int x)
        {
            if (row is PropertyGridGroupItem) return x < 18;
            int indent = this.Indent(row);
            return row.Expandable && x >= indent - 16 && x < indent;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.Focus();
            this.Safe(() =>
            {
                this.Table.EndEdit();
                int i = this.RowAt(e.Y);
                if (i < 0) return;
                var row = this.Table.Rows[i];
                bool wasSelected = row == this.Table.SelectedGridItem;
                this.Table.SelectedGridItem = row;
                if (e.Button != MouseButtons.Left) return;
                if (this.OnGlyph(row, e.X)) row.Expanded = !row.Expanded;
                else if (wasSelected && e.Clicks == 1 && e.X > this.Split && row is PropertyGridItem) this.Table.BeginEdit();
            });
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int i = this.RowAt(e.Y);
            if (i < 0 || e.Button != MouseButtons.Left) return;
            var row = this.Table.Rows[i];
            if (this.OnGlyph(row, e.X)) return;
            this.Safe(() =>
            {
                if ((row is PropertyGridGroupItem || !this.Table.BeginEdit()) && row.Expandable) row.Expanded = !row.Expanded;
            });
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            int max = Math.Max(0, this.Table.Rows.Count - this.Table.Scroller.PageRows);
            this.bar.Value = Math.Max(0, Math.Min(max, this.bar.Value - e.Delta / 40));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int i = this.RowAt(e.Y);
            var row = i < 0 ? null : this.Table.Rows[i];
            if (row == this.tipRow) return;
            this.tipRow = row;
            this.tip?.Hide(this);
            this.tipTimer.Stop();
            if (row != null && !string.IsNullOrEmpty(row.ToolTipText)) this.tipTimer.Start();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.tipRow = null;
            this.tipTimer.Stop();
            this.tip?.Hide(this);
        }

        private void ShowTip()
        {
            this.tipTimer.Stop();
            var p = this.PointToClient(Control.MousePosition);
            int i = this.RowAt(p.Y);
            if (this.tip != null && i >= 0 && this.Table.Rows[i] == this.tipRow && !string.IsNullOrEmpty(this.tipRow.ToolTipText))
                this.tip.Show(this.tipRow.ToolTipText, this, p.X, p.Y + 20, 5000);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.Home: case Keys.End: case Keys.PageUp: case Keys.PageDown: return true;
                default: return base.IsInputKey(keyData);
            }
        }

        /// <summary>Enter and Escape in the editor commit or cancel it; Enter or F2 on a row opens the editor.</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (this.Table.ActiveEditor != null && (keyData == Keys.Enter || keyData == Keys.Escape))
            {
                if (keyData == Keys.Enter) this.Safe(() => this.Table.EndEdit());
                else this.Table.CancelEdit();
                return true;
            }
            if (this.Table.ActiveEditor == null && this.Focused && (keyData == Keys.Enter || keyData == Keys.F2))
            {
                this.Safe(() =>
                {
                    var row = this.Table.SelectedGridItem;
                    if (!this.Table.BeginEdit() && row != null && row.Expandable) row.Expanded = !row.Expanded;
                });
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            var rows = this.Table.Rows;
            if (rows.Count == 0) return;
            var row = this.Table.SelectedGridItem;
            int i = rows.IndexOf(row), page = this.Table.Scroller.PageRows;
            switch (e.KeyCode)
            {
                case Keys.Up: i--; break;
                case Keys.Down: i++; break;
                case Keys.PageUp: i -= page; break;
                case Keys.PageDown: i += page; break;
                case Keys.Home: i = 0; break;
                case Keys.End: i = rows.Count - 1; break;
                case Keys.Left: if (row != null && row.Expanded) row.Expanded = false; return;
                case Keys.Right: if (row != null && row.Expandable) row.Expanded = true; return;
                default: return;
            }
            i = Math.Max(0, Math.Min(rows.Count - 1, i));
            this.Table.SelectedGridItem = rows[i];
            if (i < this.bar.Value) this.bar.Value = i;
            else if (i >= this.bar.Value + page) this.bar.Value = Math.Min(this.bar.Maximum, i - page + 1);
        }

        private void ShowEditor()
        {
            var editor = this.Table.ActiveEditor;
            var hosted = editor.EditorElement as IHostedElement;
            if (hosted == null) return;
            this.editorControl = hosted.Control;
            this.Controls.Add(this.editorControl);
            this.editorControl.BringToFront();
            this.PlaceEditor();
            this.editorControl.Leave += this.EditorLeave;
            var browse = editor.EditorElement as RadBrowseEditorElement;
            if (browse != null) browse.BrowseDone += this.BrowseDone;
            var target = this.editorControl is Panel ? this.editorControl.Controls[0] : this.editorControl;
            target.Focus();
            if (target is TextBox) ((TextBox)target).SelectAll();
        }

        private void HideEditor()
        {
            var control = this.editorControl;
            if (control == null) return;
            this.editorControl = null;
            control.Leave -= this.EditorLeave;
            bool hadFocus = control.ContainsFocus;
            this.Controls.Remove(control);
            if (hadFocus) this.Focus();
            this.Invalidate();
        }

        private void EditorLeave(object sender, EventArgs e)
        {
            var browse = this.Table.ActiveEditor == null ? null : this.Table.ActiveEditor.EditorElement as RadBrowseEditorElement;
            if (browse != null && browse.Browsing) return;
            this.Safe(() => this.Table.EndEdit());
        }

        private void BrowseDone(object sender, EventArgs e)
        {
            ((RadBrowseEditorElement)sender).BrowseDone -= this.BrowseDone;
            if (this.Table.ActiveEditor != null && this.Table.ActiveEditor.EditorElement == sender) this.Safe(() => this.Table.EndEdit());
        }

        internal void PlaceEditor()
        {
            if (this.editorControl == null) return;
            int i = this.Table.Rows.IndexOf(this.Table.EditedItem) - this.bar.Value;
            int rh = this.RowHeight, split = this.Split;
            this.editorControl.Visible = i >= 0 && i < this.Table.Scroller.PageRows;
            this.editorControl.Bounds = new Rectangle(split + 1, i * rh, this.RowsWidth - split - 1, rh - 1);
        }
    }
}
