// Stand-in for Telerik UI for WinForms: the command bar, shown as one System.Windows.Forms ToolStrip
// a row. Each command bar item owns a ToolStripItem and copies its Text, Image, ToolTipText and
// Visibility into it whenever they change.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI.Data;

namespace Telerik.WinControls.Enumerations
{
    /// <summary>
    /// Every change to the Rows, Strips or Items lists disposes all ToolStrips and builds new ones,
    /// and a change to an item's properties is copied into its existing ToolStripItem, so the
    /// layout is done by WinForms rather than by Telerik's element layout; several Telerik options
    /// here are only stored and have no effect.
    /// </summary>
    public enum ToggleState { Off, On, Indeterminate }
}

namespace Telerik.WinControls.Primitives
{
    public class ImagePrimitive : RadElement
    {
        private Image image;

        public Image Image
        {
            get { return this.image; }
            set { this.image = value; this.OnPropertyChanged("Image"); }
        }
    }
}

namespace Telerik.WinControls.UI.Data
{
    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(int position) { this.Position = position; }
        public int Position { get; private set; }
    }

    public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);
}

namespace Telerik.WinControls.UI
{
    /// <summary>A list that tells its owner about added and removed entries and every change.</summary>
    public class ObservedCollection<T> : Collection<T>
    {
        private readonly Action<T> added;
        private readonly Action<T> removed;
        private readonly Action changed;

        internal ObservedCollection(Action<T> added, Action<T> removed, Action changed)
        {
            this.added = added;
            this.removed = removed;
            this.changed = changed;
        }

        public void AddRange(params T[] items)
        {
            foreach (var item in items) this.Add(item);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            this.added?.Invoke(item);
            this.changed?.Invoke();
        }

        protected override void SetItem(int index, T item)
        {
            this.removed?.Invoke(this[index]);
            base.SetItem(index, item);
            this.added?.Invoke(item);
            this.changed?.Invoke();
        }

        protected override void RemoveItem(int index)
        {
            this.removed?.Invoke(this[index]);
            base.RemoveItem(index);
            this.changed?.Invoke();
        }

        protected override void ClearItems()
        {
            foreach (var item in this) this.removed?.Invoke(item);
            base.ClearItems();
            this.changed?.Invoke();
        }
    }

    /// <summary>Hosts one ToolStrip a row, built from Rows -> Strips -> Items.</summary>
    public class RadCommandBar : Control, ISupportInitialize
    {
        private readonly List<ToolStrip> toolStrips = new List<ToolStrip>();
        private bool initializing;

        public RadCommandBar()
        {
            this.Rows = new ObservedCollection<CommandBarRowElement>(r => r.Bar = this, r => r.Bar = null, this.Rebuild);
        }

        public ObservedCollection<CommandBarRowElement> Rows { get; private set; }

        public void BeginInit() { this.initializing = true; }

        public void EndInit()
        {
            this.initializing = false;
            this.Rebuild();
        }

        internal void Rebuild()
        {
            if (this.initializing) return;
            this.SuspendLayout();
            foreach (var old in this.toolStrips)
            {
                old.Items.Clear();
                this.Controls.Remove(old);
                old.Dispose();
            }
            this.toolStrips.Clear();

            // Dock Top puts the last added strip on top, so rows are added from the last one.
            for (int r = this.Rows.Count - 1; r >= 0; r--)
            {
                // Overflow stays on even when the strip's OverflowButton is collapsed, so items that
                // do not fit (Mono's fonts are wider) are still reachable.
                var strip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Stretch = true, CanOverflow = true };
                foreach (var stripElement in this.Rows[r].Strips)
                {
                    // All strips of one row share a single ToolStrip and are divided only by
                    // separators, so a strip cannot be moved or floated on its own as it can in
                    // Telerik.
                    if (strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                    foreach (var item in stripElement.Items)
                    {
                        item.Sync();
                        strip.Items.Add(item.ToolItem);
                    }
                }
                // Deferred: resizing an item inside the strip's own layout leaves Mono's layout half done.
                strip.LayoutCompleted += (s, e) =>
                {
                    var done = (ToolStrip)s;
                    if (done.IsHandleCreated) done.BeginInvoke((Action)(() => Stretch(done)));
                };
                this.Controls.Add(strip);
                this.toolStrips.Add(strip);
            }
            this.ResumeLayout(true);
        }

        /// <summary>Widens a StretchHorizontally text box over the room the other items leave.</summary>
        private static void Stretch(ToolStrip strip)
        {
            CommandBarTextBox stretched = null;
            int used = strip.Padding.Horizontal + strip.OverflowButton.Width + 8;
            foreach (ToolStripItem item in strip.Items)
            {
                if (!item.Available) continue;
                if (stretched == null && item.Tag is CommandBarTextBox box && box.StretchHorizontally)
                    stretched = box;
                else
                    used += (item.AutoSize ? item.GetPreferredSize(Size.Empty).Width : item.Width) + item.Margin.Horizontal;
            }
            if (stretched == null || strip.IsDisposed) return;
            // Below MinSize when the strip is narrow, so the items after it still fit.
            if (stretched.SetWidth(Math.Max(100, strip.DisplayRectangle.Width - used))) strip.PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int height = 0;
            foreach (var strip in this.toolStrips) height += strip.Height;
            if (height > 0 && this.Height != height) this.Height = height;
        }
    }

    public class CommandBarRowElement : RadElement
    {
        public CommandBarRowElement()
        {
            this.Strips = new ObservedCollection<CommandBarStripElement>(s => s.Row = this, s => s.Row = null, () => this.Bar?.Rebuild());
        }

        internal RadCommandBar Bar { get; set; }
        public ObservedCollection<CommandBarStripElement> Strips { get; private set; }
    }

    public class RadCommandBarOverflowButton : RadElement
    {
    }

    public class CommandBarStripElement : RadElement
    {
        public CommandBarStripElement()
        {
            this.Items = new ObservedCollection<RadCommandBarBaseItem>(null, null, () => this.Row?.Bar?.Rebuild());
            this.OverflowButton = new RadCommandBarOverflowButton();
            // The grip and items-layout children are plain elements with no effect: the
            // ToolStrip's grip is always hidden and its items come from Items, whereas in Telerik
            // collapsing the grip element hides the strip's grip.
            this.Children.Add(new RadElement());    // grip
            this.Children.Add(new RadElement());    // items layout
            this.Children.Add(this.OverflowButton);
        }

        internal CommandBarRowElement Row { get; set; }
        public ObservedCollection<RadCommandBarBaseItem> Items { get; private set; }
        public RadCommandBarOverflowButton OverflowButton { get; private set; }
        /// <summary>
        /// Only stored: strips cannot be dragged in this stub, while in Telerik this lets the user
        /// drag a strip to another place or row.
        /// </summary>
        public bool EnableDragging { get; set; }

        public RadElement GetChildAt(int index)
        {
            return this.Children[index];
        }
    }

    public abstract class RadCommandBarBaseItem : RadItem
    {
        protected RadCommandBarBaseItem(ToolStripItem toolItem)
        {
            this.ToolItem = toolItem;
            toolItem.Tag = this;
            this.VisibleInOverflowMenu = true;
            this.PropertyChanged += (s, e) => this.Sync();
        }

        internal ToolStripItem ToolItem { get; private set; }
        public bool DrawText { get; set; }
        public bool VisibleInOverflowMenu { get; set; }
        public ContentAlignment ImageAlignment { get; set; } = ContentAlignment.MiddleCenter;
        public ContentAlignment TextAlignment { get; set; } = ContentAlignment.MiddleCenter;
        public TextImageRelation TextImageRelation { get; set; } = TextImageRelation.ImageBeforeText;

        /// <summary>Copies the element's state into its ToolStripItem.</summary>
        internal void Sync()
        {
            var item = this.ToolItem;
            item.Name = this.Name;
            item.Visible = this.Visibility == ElementVisibility.Visible;
            item.ToolTipText = this.ToolTipText;
            item.AccessibleName = this.AccessibleName;
            item.AccessibleDescription = this.AccessibleDescription;
            item.Padding = this.Padding;
            if (!this.AutoSize && this.Bounds.Width > 0)
            {
                item.AutoSize = false;
                item.Size = this.Bounds.Size;
            }
            this.SyncContent();
        }

        protected virtual void SyncContent()
        {
            var item = this.ToolItem;
            item.Text = this.Text;
            item.Image = this.Image;
            item.DisplayStyle = this.Image == null ? ToolStripItemDisplayStyle.Text
                : this.DrawText ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
            item.TextImageRelation = this.TextImageRelation;
            item.ImageAlign = this.ImageAlignment;
            item.TextAlign = this.TextAlignment;
        }
    }

    public class CommandBarLabel : RadCommandBarBaseItem
    {
        public CommandBarLabel() : base(new ToolStripLabel()) { this.DrawText = true; }
    }

    public class CommandBarSeparator : RadCommandBarBaseItem
    {
        public CommandBarSeparator() : base(new ToolStripSeparator()) { }
    }

    public class CommandBarButton : RadCommandBarBaseItem
    {
        public CommandBarButton() : this(new ToolStripButton()) { }

        protected CommandBarButton(ToolStripItem item) : base(item)
        {
            item.Click += (s, e) => this.PerformClick();
        }
    }

    public class StateChangingEventArgs : CancelEventArgs
    {
        public StateChangingEventArgs(ToggleState oldValue, ToggleState newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        public ToggleState OldValue { get; private set; }
        public ToggleState NewValue { get; private set; }
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(ToggleState state) { this.ToggleState = state; }
        public ToggleState ToggleState { get; private set; }
    }

    public delegate void StateChangingEventHandler(object sender, StateChangingEventArgs args);

    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);

    /// <summary>A button that shows its ToggleState as the checked state of its ToolStripButton.</summary>
    public class CommandBarToggleButton : CommandBarButton
    {
        private ToggleState toggleState;

        public CommandBarToggleButton() : base(new ToolStripButton()) { }

        public event StateChangingEventHandler ToggleStateChanging;
        public event StateChangedEventHandler ToggleStateChanged;

        /// <summary>A change raises ToggleStateChanging (which may cancel it) and then ToggleStateChanged.</summary>
        public ToggleState ToggleState
        {
            get { return this.toggleState; }
            set
            {
                if (this.toggleState == value) return;
                var changing = new StateChangingEventArgs(this.toggleState, value);
                this.ToggleStateChanging?.Invoke(this, changing);
                if (changing.Cancel) return;
                this.toggleState = value;
                ((ToolStripButton)this.ToolItem).Checked = value == ToggleState.On;
                this.ToggleStateChanged?.Invoke(this, new StateChangedEventArgs(value));
            }
        }

        protected override void OnClick(EventArgs e)
        {
            this.ToggleState = this.toggleState == ToggleState.On ? ToggleState.Off : ToggleState.On;
            base.OnClick(e);
        }
    }

    public class RadListDataItem
    {
        public RadListDataItem() { }
        public RadListDataItem(string text) { this.Text = text; }
        public RadListDataItem(string text, object value) { this.Text = text; this.Value = value; }

        public string Text { get; set; }
        public object Value { get; set; }

        public override string ToString() { return this.Text; }
    }

    /// <summary>The list part of a drop-down list.</summary>
    public class DropDownListElement : RadElement
    {
        private readonly CommandBarDropDownList owner;

        internal DropDownListElement(CommandBarDropDownList owner) { this.owner = owner; }

        public RadListDataItem FindItemExact(string text, bool caseSensitive)
        {
            var comparison = caseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;
            foreach (var item in this.owner.Items)
            {
                if (string.Equals(item.Text, text, comparison)) return item;
            }
            return null;
        }
    }

    /// <summary>A ToolStripComboBox; SelectedIndexChanged is raised whenever the index changes, also from code.</summary>
    public class CommandBarDropDownList : RadCommandBarBaseItem
    {
        private RadListDataItem selected;
        private int lastIndex = -1;
        private bool syncing;

        public CommandBarDropDownList() : base(new SizedComboBox())
        {
            this.Items = new ObservedCollection<RadListDataItem>(null, null, this.OnItemsChanged);
            this.ListElement = new DropDownListElement(this);
            this.Combo.SelectedIndexChanged += (s, e) =>
            {
                if (!this.syncing) this.SelectedIndex = this.Combo.SelectedIndex;
            };
        }

        public event PositionChangedEventHandler SelectedIndexChanged;

        private ToolStripComboBox Combo { get { return (ToolStripComboBox)this.ToolItem; } }
        public ObservedCollection<RadListDataItem> Items { get; private set; }
        public DropDownListElement ListElement { get; private set; }
        /// <summary>
        /// Both this and MaxDropDownItems are only stored and never passed to the combo box, so in
        /// this stub the drop-down is not animated and its height is not capped at a number of
        /// rows, as it is in Telerik.
        /// </summary>
        public bool DropDownAnimationEnabled { get; set; }
        public int MaxDropDownItems { get; set; }

        public RadDropDownStyle DropDownStyle
        {
            get { return this.Combo.DropDownStyle == ComboBoxStyle.DropDownList ? RadDropDownStyle.DropDownList : RadDropDownStyle.DropDown; }
            set { this.Combo.DropDownStyle = value == RadDropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        public int SelectedIndex
        {
            get { return this.selected == null ? -1 : this.Items.IndexOf(this.selected); }
            set
            {
                if (value < -1 || value >= this.Items.Count) throw new ArgumentOutOfRangeException(nameof(value));
                this.selected = value < 0 ? null : this.Items[value];
                this.Update();
            }
        }

        public RadListDataItem SelectedItem
        {
            get { return this.selected; }
            set { this.SelectedIndex = value == null ? -1 : this.Items.IndexOf(value); }
        }

        public object SelectedValue
        {
            get { return this.selected?.Value; }
            set
            {
                foreach (var item in this.Items)
                {
                    if (Equals(item.Value, value)) { this.SelectedItem = item; return; }
                }
                this.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Text and Image are not copied to the combo box, so setting Text changes nothing on
        /// screen in this stub, while in Telerik it sets the text shown in the editor part.
        /// </summary>
        protected override void SyncContent()
        {
        }

        /// <summary>Mono's tool strip lays out by preferred size, so a fixed-size combo box reports its size.</summary>
        private class SizedComboBox : ToolStripComboBox
        {
            public override Size GetPreferredSize(Size constrainingSize)
            {
                return this.AutoSize ? base.GetPreferredSize(constrainingSize) : this.Size;
            }
        }

        private void OnItemsChanged()
        {
            this.syncing = true;
            this.Combo.Items.Clear();
            foreach (var item in this.Items) this.Combo.Items.Add(item);
            this.syncing = false;
            if (this.selected != null && !this.Items.Contains(this.selected)) this.selected = null;
            this.Update();
        }

        /// <summary>Shows the selection in the combo box and raises SelectedIndexChanged if the index moved.</summary>
        private void Update()
        {
            int index = this.SelectedIndex;
            this.syncing = true;
            if (this.Combo.SelectedIndex != index) this.Combo.SelectedIndex = index;
            this.syncing = false;
            if (index == this.lastIndex) return;
            this.lastIndex = index;
            this.SelectedIndexChanged?.Invoke(this, new PositionChangedEventArgs(index));
        }
    }

    public class CommandBarTextBoxItem : RadElement
    {
        public TextBox HostedControl { get; } = new TextBox { BorderStyle = BorderStyle.None };
    }

    public class CommandBarTextBoxElement : RadElement
    {
        public CommandBarTextBoxItem TextBoxItem { get; } = new CommandBarTextBoxItem();
    }

    /// <summary>
    /// A panel in the tool strip holding the WinForms TextBox, a grey NullText over it while it is
    /// empty and unfocused, and the images of the ImagePrimitives added to TextBoxElement.Children.
    /// </summary>
    public class CommandBarTextBox : RadCommandBarBaseItem
    {
        private readonly HostPanel panel;
        private readonly Label nullLabel = new Label { ForeColor = SystemColors.GrayText, BackColor = SystemColors.Window };
        private string nullText;

        public CommandBarTextBox() : base(new ToolStripControlHost(new HostPanel { BackColor = SystemColors.Window, BorderStyle = BorderStyle.FixedSingle }))
        {
            this.TextBoxElement = new CommandBarTextBoxElement();
            this.panel = (HostPanel)((ToolStripControlHost)this.ToolItem).Control;
            this.SetWidth(200);
            var box = this.TextBox;
            this.panel.Controls.Add(this.nullLabel);
            this.panel.Controls.Add(box);
            this.nullLabel.Click += (s, e) => box.Focus();
            box.GotFocus += (s, e) => this.UpdateNullText();
            box.LostFocus += (s, e) => this.UpdateNullText();
            box.TextChanged += (s, e) =>
            {
                this.UpdateNullText();
                this.TextChanged?.Invoke(this, EventArgs.Empty);
            };
            this.panel.Layout += (s, e) => this.LayoutBox();
            this.panel.Paint += this.PaintImages;
        }

        public event EventHandler TextChanged;

        private TextBox TextBox { get { return this.TextBoxElement.TextBoxItem.HostedControl; } }
        public CommandBarTextBoxElement TextBoxElement { get; private set; }
        public SizeF DesiredSize { get { return this.ToolItem.Size; } }

        public override string Text
        {
            get { return this.TextBox.Text; }
            set { this.TextBox.Text = value ?? string.Empty; }
        }

        public string NullText
        {
            get { return this.nullText; }
            set { this.nullText = value; this.nullLabel.Text = value; }
        }

        protected override void SyncContent()
        {
            this.SetWidth(Math.Max(this.panel.Width, this.MinSize.Width));
        }

        /// <summary>Sizes the panel; the tool strip (under Mono) sizes the host from the panel's preferred size.</summary>
        internal bool SetWidth(int width)
        {
            if (this.panel.Wanted.Width == width) return false;
            this.panel.Wanted = new Size(width, 22);
            this.panel.Size = this.panel.Wanted;
            return true;
        }

        private class HostPanel : Panel
        {
            public Size Wanted;
            public override Size GetPreferredSize(Size proposedSize) { return this.Wanted; }
        }

        private void UpdateNullText()
        {
            this.nullLabel.Visible = this.TextBox.Text.Length == 0 && !this.TextBox.Focused;
        }

        private IEnumerable<ImagePrimitive> Images()
        {
            foreach (var child in this.TextBoxElement.Children)
            {
                if (child is ImagePrimitive primitive && primitive.Image != null && primitive.Visibility == ElementVisibility.Visible)
                    yield return primitive;
            }
        }

        private int ImageSide { get { return Math.Max(8, this.panel.ClientSize.Height - 4); } }

        private void LayoutBox()
        {
            var box = this.TextBox;
            int room = this.panel.ClientSize.Width - 4;
            foreach (var unused in this.Images()) room -= this.ImageSide + 2;
            if (box.MaximumSize.Width > 0) room = Math.Min(room, box.MaximumSize.Width);
            box.SetBounds(2, Math.Max(0, (this.panel.ClientSize.Height - box.Height) / 2), Math.Max(10, room), box.Height);
            this.nullLabel.Bounds = box.Bounds;
            this.UpdateNullText();
            this.TextBoxElement.TextBoxItem.Bounds = box.Bounds;
        }

        private void PaintImages(object sender, PaintEventArgs e)
        {
            int side = this.ImageSide, right = this.panel.ClientSize.Width - 2, left = this.TextBox.Right + 2;
            foreach (var primitive in this.Images())
            {
                bool atRight = primitive.Alignment == ContentAlignment.MiddleRight || primitive.Alignment == ContentAlignment.TopRight || primitive.Alignment == ContentAlignment.BottomRight;
                int x = atRight ? right - side : left;
                e.Graphics.DrawImage(primitive.Image, new Rectangle(x, (this.panel.ClientSize.Height - side) / 2, side, side));
                if (atRight) right -= side + 2; else left += side + 2;
            }
        }
    }

    public class RadMenuButtonItem : RadItem
    {
        public RadMenuButtonItem()
        {
            this.MenuItem.Click += (s, e) => this.PerformClick();
            this.PropertyChanged += (s, e) =>
            {
                this.MenuItem.Text = this.Text;
                this.MenuItem.Image = this.Image;
                this.MenuItem.ToolTipText = this.ToolTipText;
                this.MenuItem.Visible = this.Visibility == ElementVisibility.Visible;
            };
        }

        internal ToolStripMenuItem MenuItem { get; } = new ToolStripMenuItem();
        public RadElement ButtonElement { get; } = new RadElement();
    }

    /// <summary>A ToolStripDropDownButton whose menu holds the Items.</summary>
    public class CommandBarDropDownButton : CommandBarButton
    {
        public CommandBarDropDownButton() : base(new ToolStripDropDownButton())
        {
            this.Items = new ObservedCollection<RadItem>(null, null, this.RebuildMenu);
        }

        public ObservedCollection<RadItem> Items { get; private set; }

        private void RebuildMenu()
        {
            var button = (ToolStripDropDownButton)this.ToolItem;
            button.DropDownItems.Clear();
            foreach (var item in this.Items)
            {
                if (item is RadMenuButtonItem menuItem)
                {
                    button.DropDownItems.Add(menuItem.MenuItem);
                }
                else
                {
                    var plain = item;
                    // Other items are copied once into new menu items, so a later change to their
                    // Text or Image is not shown until Items changes again, whereas in Telerik the
                    // item itself is what the menu shows.
                    button.DropDownItems.Add(new ToolStripMenuItem(plain.Text, plain.Image, (s, e) => plain.PerformClick()));
                }
            }
        }
    }
}
