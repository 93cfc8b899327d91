// Stand-in for Telerik UI for WinForms: the element base types shared by the command bar, the
// list view and the property grid. Elements are plain objects; the controls that own them draw
// them with System.Windows.Forms. The classes are partial so each part adds its members in its
// own file.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    /// <summary>
    /// Most element properties are only stored; Text, Visibility, Bounds, ToolTipText and Image
    /// raise PropertyChanged, as does Invalidate, and the command bar items listen to that event to
    /// copy their state.
    /// </summary>
    public enum ElementVisibility { Visible, Hidden, Collapsed }

    public enum RadDropDownStyle { DropDown, DropDownList }

    public partial class RadElement : INotifyPropertyChanged
    {
        private string text = string.Empty;
        private ElementVisibility visibility;
        private Rectangle bounds;

        public RadElement()
        {
            this.Children = new List<RadElement>();
            this.AutoSize = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }
        public string DisplayName { get; set; }
        public object Tag { get; set; }
        public Padding Padding { get; set; }
        public Size MinSize { get; set; }
        public bool AutoSize { get; set; }
        public bool StretchHorizontally { get; set; }
        public ContentAlignment Alignment { get; set; }
        public List<RadElement> Children { get; private set; }
        public string AccessibleName { get; set; }
        public string AccessibleDescription { get; set; }

        public virtual string Text
        {
            get { return this.text; }
            set { this.text = value ?? string.Empty; this.OnPropertyChanged("Text"); }
        }

        public ElementVisibility Visibility
        {
            get { return this.visibility; }
            set { this.visibility = value; this.OnPropertyChanged("Visibility"); }
        }

        public Rectangle Bounds
        {
            get { return this.bounds; }
            set
            {
                if (this.bounds == value) return;
                this.bounds = value;
                this.OnPropertyChanged("Bounds");
            }
        }

        /// <summary>
        /// Nothing is painted here; this only raises PropertyChanged named "Invalidate", which
        /// makes a command bar item copy its state again, while Telerik's Invalidate asks for the
        /// element to be repainted.
        /// </summary>
        public virtual void Invalidate()
        {
            this.OnPropertyChanged("Invalidate");
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public partial class RadItem : RadElement
    {
        private Image image;
        private string toolTipText;

        public event EventHandler Click;

        public string ToolTipText
        {
            get { return this.toolTipText; }
            set { this.toolTipText = value; this.OnPropertyChanged("ToolTipText"); }
        }

        public Image Image
        {
            get { return this.image; }
            set { this.image = value; this.OnPropertyChanged("Image"); }
        }

        public virtual void PerformClick()
        {
            this.OnClick(EventArgs.Empty);
        }

        protected virtual void OnClick(EventArgs e)
        {
            this.Click?.Invoke(this, e);
        }
    }
}

namespace Telerik.WinControls.Data
{
    /// <summary>
    /// Only the text tests are present; Telerik's enum also has ordering comparisons and null
    /// tests.
    /// </summary>
    public enum FilterOperator { None, IsEqualTo, IsNotEqualTo, Contains, NotContains, StartsWith, EndsWith }

    public enum FilterLogicalOperator { And, Or }

    public enum NotifyCollectionChangedAction { Add, Remove, Replace, Move, Reset }

    /// <summary>
    /// Only the action is carried; Telerik's arguments also give the changed items and their
    /// indexes.
    /// </summary>
    public class NotifyCollectionChangedEventArgs : EventArgs
    {
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action)
        {
            this.Action = action;
        }

        public NotifyCollectionChangedAction Action { get; private set; }
    }

    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);

    public class SortDescriptor
    {
        public SortDescriptor(string propertyName, ListSortDirection direction)
        {
            this.PropertyName = propertyName;
            this.Direction = direction;
        }

        public string PropertyName { get; set; }
        public ListSortDirection Direction { get; set; }
    }

    public class GroupDescriptor
    {
        public GroupDescriptor(SortDescriptor descriptor) : this(new[] { descriptor })
        {
        }

        public GroupDescriptor(SortDescriptor[] descriptors)
        {
            this.GroupNames = new List<SortDescriptor>(descriptors);
        }

        public List<SortDescriptor> GroupNames { get; private set; }
    }

    public class FilterDescriptor
    {
        public FilterDescriptor(string propertyName, FilterOperator filterOperator, object value)
        {
            this.PropertyName = propertyName;
            this.Operator = filterOperator;
            this.Value = value;
        }

        public string PropertyName { get; set; }
        public FilterOperator Operator { get; set; }
        public object Value { get; set; }

        /// <summary>Whether a value meets this descriptor; text compares ignore case.</summary>
        public bool Matches(object value)
        {
            string left = Convert.ToString(value) ?? string.Empty;
            string right = Convert.ToString(this.Value) ?? string.Empty;
            switch (this.Operator)
            {
                case FilterOperator.IsEqualTo: return string.Equals(left, right, StringComparison.OrdinalIgnoreCase);
                case FilterOperator.IsNotEqualTo: return !string.Equals(left, right, StringComparison.OrdinalIgnoreCase);
                case FilterOperator.Contains: return left.IndexOf(right, StringComparison.OrdinalIgnoreCase) >= 0;
                case FilterOperator.NotContains: return left.IndexOf(right, StringComparison.OrdinalIgnoreCase) < 0;
                case FilterOperator.StartsWith: return left.StartsWith(right, StringComparison.OrdinalIgnoreCase);
                case FilterOperator.EndsWith: return left.EndsWith(right, StringComparison.OrdinalIgnoreCase);
                default: return true;
            }
        }
    }

    /// <summary>A list that raises CollectionChanged after every change.</summary>
    public class DescriptorCollection<T> : Collection<T>
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            this.OnCollectionChanged(NotifyCollectionChangedAction.Add);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            this.OnCollectionChanged(NotifyCollectionChangedAction.Remove);
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            this.OnCollectionChanged(NotifyCollectionChangedAction.Replace);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            this.OnCollectionChanged(NotifyCollectionChangedAction.Reset);
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedAction action)
        {
            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(action));
        }
    }

    public class SortDescriptorCollection : DescriptorCollection<SortDescriptor>
    {
    }

    public class GroupDescriptorCollection : DescriptorCollection<GroupDescriptor>
    {
    }

    public class FilterDescriptorCollection : DescriptorCollection<FilterDescriptor>
    {
        public FilterLogicalOperator LogicalOperator { get; set; }

        public void Add(string propertyName, FilterOperator filterOperator, object value)
        {
            this.Add(new FilterDescriptor(propertyName, filterOperator, value));
        }

        /// <summary>Whether an item passes the filters, given a reader of its named values.</summary>
        public bool Passes(Func<string, object> valueOf)
        {
            if (this.Count == 0) return true;
            foreach (var d in this)
            {
                bool hit = d.Matches(valueOf(d.PropertyName));
                if (this.LogicalOperator == FilterLogicalOperator.Or && hit) return true;
                if (this.LogicalOperator == FilterLogicalOperator.And && !hit) return false;
            }
            return this.LogicalOperator == FilterLogicalOperator.And;
        }
    }
}
