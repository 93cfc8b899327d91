// Stand-in for Telerik UI for WinForms: the property grid's items, its table element (the model
// behind the grid: building items, grouping, sorting, filtering, editing) and the event args.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Data;

namespace Telerik.WinControls.UI
{
    public abstract class PropertyGridItemBase
    {
        private bool expanded;

        internal PropertyGridTableElement Owner { get; set; }
        public string Name { get; internal set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public string Category { get; internal set; }
        public int Level { get; internal set; }
        public PropertyGridItemBase Parent { get; internal set; }
        public string ToolTipText { get; set; }
        public virtual bool Expandable { get { return false; } }
        public bool Selected { get { return this.Owner != null && this.Owner.SelectedGridItem == this; } }

        public bool Expanded
        {
            get { return this.expanded; }
            set
            {
                if (this.expanded == value) return;
                this.expanded = value;
                this.Owner?.Relayout();
            }
        }

        public void Expand() { this.Expanded = true; }
        public void Collapse() { this.Expanded = false; }
    }

    /// <summary>A category header row.</summary>
    public class PropertyGridGroupItem : PropertyGridItemBase
    {
        public PropertyGridGroupItem(string name)
        {
            this.Name = this.Label = this.Category = name;
            this.GridItems = new List<PropertyGridItem>();
            this.Expanded = true;
        }

        public List<PropertyGridItem> GridItems { get; private set; }
        public override bool Expandable { get { return true; } }
    }

    /// <summary>One property of the selected object, of a nested object, or one array element ([i]).</summary>
    public class PropertyGridItem : PropertyGridItemBase
    {
        private readonly PropertyDescriptor descriptor;
        private readonly int index = -1;
        private List<PropertyGridItem> children;

        public PropertyGridItem(PropertyGridTableElement owner, PropertyDescriptor descriptor, object instance, PropertyGridItem parent)
        {
            this.descriptor = descriptor;
            this.Init(owner, instance, parent, descriptor.Name, descriptor.DisplayName, descriptor.PropertyType, descriptor.Attributes);
            this.Description = descriptor.Description;
            this.Category = parent != null ? parent.Category : descriptor.Category;
        }

        internal PropertyGridItem(PropertyGridTableElement owner, Array array, int index, PropertyGridItem parent)
        {
            this.index = index;
            string name = "[" + index + "]";
            this.Init(owner, array, parent, name, name, array.GetType().GetElementType(), new AttributeCollection());
            this.Description = name;
            this.Category = parent.Category;
        }

        private void Init(PropertyGridTableElement owner, object instance, PropertyGridItem parent, string name, string label, Type type, AttributeCollection attributes)
        {
            this.Owner = owner;
            this.Instance = instance;
            this.Parent = parent;
            this.Level = parent == null ? 0 : parent.Level + 1;
            this.Name = name;
            this.Label = label;
            this.PropertyType = type;
            this.Attributes = attributes;
            try { this.OriginalValue = this.Value; } catch { }
        }

        public object Instance { get; private set; }
        public Type PropertyType { get; private set; }
        public AttributeCollection Attributes { get; private set; }
        public object OriginalValue { get; private set; }
        public PropertyDescriptor PropertyDescriptor { get { return this.descriptor; } }
        public bool ReadOnly { get { return this.descriptor != null && this.descriptor.IsReadOnly; } }
        public bool IsModified { get { try { return !Equals(this.Value, this.OriginalValue); } catch { return false; } } }

        public TypeConverter TypeConverter
        {
            get { return this.descriptor != null ? this.descriptor.Converter : TypeDescriptor.GetConverter(this.PropertyType); }
        }

        /// <summary>Writing from code sets the value (converted to the property type) and refreshes the rows; no events.</summary>
        public object Value
        {
            get { return this.index >= 0 ? ((Array)this.Instance).GetValue(this.index) : this.descriptor.GetValue(this.Instance); }
            set
            {
                object v = this.ConvertValue(value);
                if (this.index >= 0) ((Array)this.Instance).SetValue(v, this.index);
                else this.descriptor.SetValue(this.Instance, v);
                this.children = null;
                this.Owner?.Relayout();
            }
        }

        public string FormattedValue
        {
            get
            {
                object v;
                try { v = this.Value; } catch (Exception ex) { return ex.Message; }
                if (v == null) return string.Empty;
                try { return this.TypeConverter.ConvertToString(null, CultureInfo.CurrentCulture, v) ?? string.Empty; }
                catch { return v.ToString(); }
            }
        }

        /// <summary>Child items: one per element of an array, or the sub-properties an ExpandableObjectConverter gives.</summary>
        public List<PropertyGridItem> GridItems
        {
            get
            {
                if (this.children != null) return this.children;
                this.children = new List<PropertyGridItem>();
                object v;
                try { v = this.Value; } catch { v = null; }
                if (v is Array array)
                {
                    for (int i = 0; i < array.Length; i++) this.children.Add(new PropertyGridItem(this.Owner, array, i, this));
                }
                else if (v != null && this.TypeConverter.GetPropertiesSupported())
                {
                    foreach (PropertyDescriptor pd in this.TypeConverter.GetProperties(v))
                    {
                        if (pd.IsBrowsable) this.children.Add(new PropertyGridItem(this.Owner, pd, v, this));
                    }
                }
                return this.children;
            }
        }

        public override bool Expandable { get { return this.GridItems.Count > 0; } }

        /// <summary>Converts an editor's value to the property type (text through the type converter, numbers by Convert).</summary>
        public object ConvertValue(object value)
        {
            Type t = this.PropertyType;
            if (value == null || t.IsInstanceOfType(value)) return value;
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            if (value is string s && this.TypeConverter.CanConvertFrom(typeof(string)))
                return this.TypeConverter.ConvertFromString(null, CultureInfo.CurrentCulture, s);
            if (u.IsEnum) return Enum.ToObject(u, value);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(u))
                return Convert.ChangeType(value, u, CultureInfo.CurrentCulture);
            return value;
        }
    }

    public class PropertyGridItemCollection : List<PropertyGridItem>
    {
        public PropertyGridItem this[string name]
        {
            get { return this.FirstOrDefault(i => i.Name == name); }
        }
    }

    /// <summary>The visual element of a row: Data is its item, ValueElement.Text the shown value.</summary>
    public class PropertyGridItemElement : RadElement
    {
        public PropertyGridItemElement(PropertyGridItemBase data)
        {
            this.Data = data;
            this.ValueElement = new RadElement();
            this.TextElement = new RadElement { Text = data.Label };
        }

        public PropertyGridItemBase Data { get; private set; }
        public RadElement ValueElement { get; private set; }
        public RadElement TextElement { get; private set; }
    }

    /// <summary>Keeps the grid's vertical scroll bar in step with the laid-out rows.</summary>
    public class ItemScroller<T>
    {
        internal ScrollBar Bar;
        internal int RowCount;
        internal int PageRows = 1;

        public event EventHandler ScrollerUpdated;

        public void UpdateScrollRange()
        {
            if (this.Bar == null) return;
            this.Bar.Minimum = 0;
            this.Bar.LargeChange = Math.Max(1, this.PageRows);
            this.Bar.Maximum = Math.Max(0, this.RowCount - 1);
            this.Bar.Visible = this.RowCount > this.PageRows;
        }

        public void UpdateScrollValue()
        {
            if (this.Bar == null) return;
            int max = Math.Max(0, this.RowCount - this.PageRows);
            if (this.Bar.Value > max) this.Bar.Value = max;
        }

        internal void OnUpdated()
        {
            this.UpdateScrollRange();
            this.UpdateScrollValue();
            this.ScrollerUpdated?.Invoke(this, EventArgs.Empty);
        }
    }

    public class PropertyGridToolbarElement : RadElement
    {
        private string searchText = string.Empty;
        internal PropertyGridTableElement Table;

        public PropertyGridToolbarElement()
        {
            this.FilterOperator = FilterOperator.Contains;
            this.FilterPropertyName = "Label";
        }

        public FilterOperator FilterOperator { get; set; }
        public string FilterPropertyName { get; set; }

        public string SearchText
        {
            get { return this.searchText; }
            set { this.searchText = value ?? string.Empty; this.Table?.Relayout(); }
        }

        internal bool Passes(PropertyGridItem item)
        {
            if (this.searchText.Length == 0) return true;
            return new FilterDescriptor(this.FilterPropertyName, this.FilterOperator, this.searchText)
                .Matches(PropertyGridTableElement.ValueOf(item, this.FilterPropertyName));
        }
    }

    public class PropertyGridElement : RadElement
    {
        public PropertyGridElement()
        {
            this.PropertyTableElement = new PropertyGridTableElement();
            this.ToolbarElement = new PropertyGridToolbarElement { Table = this.PropertyTableElement };
            this.PropertyTableElement.Toolbar = this.ToolbarElement;
        }

        public PropertyGridToolbarElement ToolbarElement { get; private set; }
        public PropertyGridTableElement PropertyTableElement { get; private set; }
    }

    /// <summary>The grid's model: items of the selected object, row layout, editing and events (sender is this element).</summary>
    public class PropertyGridTableElement : RadElement
    {
        private object selectedObject;
        private PropertyGridItemBase selectedItem;
        private bool enableSorting, enableGrouping;
        private List<PropertyGridGroupItem> groups = new List<PropertyGridGroupItem>();
        private PropertyGridItem editedItem;
        private EventHandler<PropertyGridItemFormattingEventArgs> itemFormatting;

        internal PropertyGridToolbarElement Toolbar;
        internal readonly List<PropertyGridItemBase> Rows = new List<PropertyGridItemBase>();
        internal readonly Dictionary<PropertyGridItemBase, PropertyGridItemElement> RowElements = new Dictionary<PropertyGridItemBase, PropertyGridItemElement>();
        internal event EventHandler Refreshed;
        internal event EventHandler EditorOpened, EditorClosed;

        public PropertyGridTableElement()
        {
            this.Items = new PropertyGridItemCollection();
            this.SortDescriptors = new SortDescriptorCollection();
            this.GroupDescriptors = new GroupDescriptorCollection();
            this.Scroller = new ItemScroller<PropertyGridItemBase>();
            this.SortDescriptors.CollectionChanged += (s, e) => this.Rebuild();
            this.GroupDescriptors.CollectionChanged += (s, e) => this.Rebuild();
        }

        public event EventHandler<PropertyGridSelectedObjectChangedEventArgs> SelectedObjectChanged;
        public event EventHandler<PropertyGridItemEditingEventArgs> Editing;
        public event EventHandler<PropertyGridEditorRequiredEventArgs> EditorRequired;
        public event EventHandler<PropertyGridItemEditorInitializedEventArgs> EditorInitialized;
        public event EventHandler<PropertyGridItemValueChangingEventArgs> PropertyValueChanging;
        public event EventHandler<PropertyGridItemValueChangedEventArgs> PropertyValueChanged;
        public event EventHandler SelectedGridItemChanged;

        public event EventHandler<PropertyGridItemFormattingEventArgs> ItemFormatting
        {
            add { this.itemFormatting += value; this.Relayout(); }
            remove { this.itemFormatting -= value; }
        }

        public PropertyGridItemCollection Items { get; private set; }
        public SortDescriptorCollection SortDescriptors { get; private set; }
        public GroupDescriptorCollection GroupDescriptors { get; private set; }
        public ItemScroller<PropertyGridItemBase> Scroller { get; private set; }
        public BaseInputEditor ActiveEditor { get; private set; }
        public PropertyGridItem EditedItem { get { return this.editedItem; } }

        public bool EnableSorting
        {
            get { return this.enableSorting; }
            set { this.enableSorting = value; this.Rebuild(); }
        }

        public bool EnableGrouping
        {
            get { return this.enableGrouping; }
            set { this.enableGrouping = value; this.Rebuild(); }
        }

        public PropertyGridItemBase SelectedGridItem
        {
            get { return this.selectedItem; }
            set
            {
                if (this.selectedItem == value) return;
                this.selectedItem = value;
                this.SelectedGridItemChanged?.Invoke(this, EventArgs.Empty);
                this.Refreshed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Builds one item per browsable property, lays out the rows, then raises SelectedObjectChanged.</summary>
        public object SelectedObject
        {
            get { return this.selectedObject; }
            set
            {
                this.CancelEdit();
                this.selectedObject = value;
                this.selectedItem = null;
                this.Items.Clear();
                if (value != null)
                {
                    foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(value))
                    {
                        if (pd.IsBrowsable) this.Items.Add(new PropertyGridItem(this, pd, value, null));
                    }
                }
                this.Rebuild();
                this.SelectedObjectChanged?.Invoke(this, new PropertyGridSelectedObjectChangedEventArgs(value));
            }
        }

        internal static object ValueOf(PropertyGridItemBase item, string propertyName)
        {
            var pi = propertyName == null ? null : item.GetType().GetProperty(propertyName);
            return pi == null ? null : pi.GetValue(item, null);
        }

        /// <summary>Orders the items by the sort descriptors and splits them into groups; then lays out the rows.</summary>
        internal void Rebuild()
        {
            IEnumerable<PropertyGridItem> list = this.Items;
            if (this.enableSorting && this.SortDescriptors.Count > 0) list = list.OrderBy(i => i, new ItemComparer(this.SortDescriptors));
            var result = new List<PropertyGridGroupItem>();
            if (this.enableGrouping)
            {
                var gd = this.GroupDescriptors.Count > 0 && this.GroupDescriptors[0].GroupNames.Count > 0 ? this.GroupDescriptors[0].GroupNames[0] : null;
                string key = gd != null ? gd.PropertyName : "Category";
                foreach (var g in list.GroupBy(i => Convert.ToString(ValueOf(i, key))))
                {
                    var group = new PropertyGridGroupItem(g.Key) { Owner = this };
                    group.GridItems.AddRange(g);
                    result.Add(group);
                }
                int sign = gd != null && gd.Direction == ListSortDirection.Descending ? -1 : 1;
                result.Sort((a, b) => sign * NaturalCompare(a.Name, b.Name));
            }
            else
            {
                var all = new PropertyGridGroupItem(null);
                all.GridItems.AddRange(list);
                result.Add(all);
            }
            this.groups = result;
            this.Relayout();
        }

        /// <summary>Lists the visible rows and formats each (ItemFormatting), then updates the scroller.</summary>
        internal void Relayout()
        {
            this.Rows.Clear();
            this.RowElements.Clear();
            foreach (var group in this.groups)
            {
                var items = group.GridItems.Where(i => this.Toolbar == null || this.Toolbar.Passes(i)).ToList();
                if (items.Count == 0) continue;
                if (group.Name != null)
                {
                    this.Rows.Add(group);
                    if (!group.Expanded) continue;
                }
                foreach (var item in items) this.AddRow(item);
            }
            this.Scroller.RowCount = this.Rows.Count;
            this.Scroller.OnUpdated();
            this.Refreshed?.Invoke(this, EventArgs.Empty);
        }

        private void AddRow(PropertyGridItem item)
        {
            this.Rows.Add(item);
            // This stub creates a new visual element for every laid-out row, including rows that
            // would be scrolled out of view. The Telerik table element instead uses UI
            // virtualization: it creates elements only for the rows in view and reuses them while
            // scrolling. Because of that, Telerik raises ItemFormatting again whenever an element
            // is reused, while this stub raises it once per row on each Relayout.
            var element = new PropertyGridItemElement(item);
            element.ValueElement.Text = item.FormattedValue;
            this.RowElements[item] = element;
            this.itemFormatting?.Invoke(this, new PropertyGridItemFormattingEventArgs(item, element));
            if (item.Expanded)
            {
                foreach (var child in item.GridItems) this.AddRow(child);
            }
        }

        /// <summary>Opens an editor for the selected item: Editing, the editor (EditorAttribute or by type), EditorRequired, EditorInitialized.</summary>
        public bool BeginEdit()
        {
            var item = this.selectedItem as PropertyGridItem;
            if (item == null || item.ReadOnly || !this.EndEdit()) return false;
            var editing = new PropertyGridItemEditingEventArgs(item);
            this.Editing?.Invoke(this, editing);
            if (editing.Cancel) return false;
            var required = new PropertyGridEditorRequiredEventArgs(item, CreateEditor(item));
            this.EditorRequired?.Invoke(this, required);
            var editor = required.Editor;
            if (editor == null) return false;
            editor.Value = item.Value;
            PropertyGridItemElement element;
            if (!this.RowElements.TryGetValue(item, out element)) element = new PropertyGridItemElement(item);
            if (editor.EditorElement is RadBrowseEditorElement browse && string.IsNullOrEmpty(browse.Value))
                browse.Value = element.ValueElement.Text;
            this.ActiveEditor = editor;
            this.editedItem = item;
            this.EditorOpened?.Invoke(this, EventArgs.Empty);
            this.EditorInitialized?.Invoke(this, new PropertyGridItemEditorInitializedEventArgs(element, editor));
            return true;
        }

        /// <summary>Closes the editor and commits its value (PropertyValueChanging, set, PropertyValueChanged).</summary>
        public bool EndEdit()
        {
            var editor = this.ActiveEditor;
            var item = this.editedItem;
            if (editor == null) return true;
            object value;
            try { value = item.ConvertValue(editor.Value); }
            finally { this.CloseEditor(); }
            this.CommitValue(item, value);
            return true;
        }

        public void CancelEdit()
        {
            if (this.ActiveEditor != null) this.CloseEditor();
        }

        private void CloseEditor()
        {
            this.ActiveEditor = null;
            this.editedItem = null;
            this.EditorClosed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Sets a value the way a user edit does, with the Changing / Changed events.</summary>
        public void CommitValue(PropertyGridItem item, object newValue)
        {
            object old = item.Value;
            if (Equals(old, newValue) || (old == null && "".Equals(newValue))) return;
            var changing = new PropertyGridItemValueChangingEventArgs(item, old, newValue);
            this.PropertyValueChanging?.Invoke(this, changing);
            if (changing.Cancel) return;
            item.Value = newValue;
            this.SelectedGridItem = item;
            this.PropertyValueChanged?.Invoke(this, new PropertyGridItemValueChangedEventArgs(item));
        }

        public void ResetValue(PropertyGridItem item)
        {
            this.CommitValue(item, item.OriginalValue);
        }

        private static readonly Type[] Numbers = { typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal) };

        /// <summary>The editor for an item: its EditorAttribute's BaseInputEditor, else spin, drop-down or text by type.</summary>
        internal static BaseInputEditor CreateEditor(PropertyGridItem item)
        {
            foreach (var attr in item.Attributes.OfType<EditorAttribute>())
            {
                var type = ResolveType(attr.EditorTypeName);
                if (type != null && typeof(BaseInputEditor).IsAssignableFrom(type)) return (BaseInputEditor)Activator.CreateInstance(type);
            }
            Type t = item.PropertyType;
            if (t.IsEnum || t == typeof(bool))
            {
                var values = t.IsEnum ? (IEnumerable)Enum.GetValues(t) : new object[] { true, false };
                return new PropertyGridDropDownListEditor(values);
            }
            if (Array.IndexOf(Numbers, t) >= 0)
            {
                var spin = new PropertyGridSpinEditor();
                if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) spin.DecimalPlaces = 3;
                else
                {
                    spin.MinValue = Convert.ToDecimal(t.GetField("MinValue").GetValue(null));
                    spin.MaxValue = Convert.ToDecimal(t.GetField("MaxValue").GetValue(null));
                }
                return spin;
            }
            var converter = item.TypeConverter;
            if (t == typeof(string) || t == typeof(object) || converter.CanConvertFrom(typeof(string))) return new PropertyGridTextBoxEditor();
            return null;
        }

        /// <summary>Finds a type by its (assembly-qualified) name among the loaded assemblies, matched by simple name.</summary>
        internal static Type ResolveType(string typeName)
        {
            try
            {
                return Type.GetType(typeName, an =>
                {
                    var loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == an.Name);
                    if (loaded != null) return loaded;
                    try { return System.Reflection.Assembly.Load(an); } catch { return null; }
                }, null, false);
            }
            catch { return null; }
        }

        /// <summary>Compares texts with runs of digits taken as numbers, so "#2#" comes before "#10#".</summary>
        internal static int NaturalCompare(string a, string b)
        {
            a = a ?? string.Empty; b = b ?? string.Empty;
            int i = 0, j = 0;
            while (i < a.Length && j < b.Length)
            {
                if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
                {
                    int si = i, sj = j;
                    while (i < a.Length && char.IsDigit(a[i])) i++;
                    while (j < b.Length && char.IsDigit(b[j])) j++;
                    string na = a.Substring(si, i - si).TrimStart('0'), nb = b.Substring(sj, j - sj).TrimStart('0');
                    int c = na.Length != nb.Length ? na.Length.CompareTo(nb.Length) : string.CompareOrdinal(na, nb);
                    if (c != 0) return c;
                }
                else
                {
                    int c = char.ToUpperInvariant(a[i]).CompareTo(char.ToUpperInvariant(b[j]));
                    if (c != 0) return c;
                    i++; j++;
                }
            }
            return (a.Length - i).CompareTo(b.Length - j);
        }

        private sealed class ItemComparer : IComparer<PropertyGridItem>
        {
            private readonly SortDescriptor[] descriptors;

            public ItemComparer(IEnumerable<SortDescriptor> descriptors) { this.descriptors = descriptors.ToArray(); }

            public int Compare(PropertyGridItem x, PropertyGridItem y)
            {
                foreach (var d in this.descriptors)
                {
                    int c = NaturalCompare(Convert.ToString(ValueOf(x, d.PropertyName)), Convert.ToString(ValueOf(y, d.PropertyName)));
                    if (c != 0) return d.Direction == ListSortDirection.Descending ? -c : c;
                }
                return 0;
            }
        }
    }

    public class PropertyGridSelectedObjectChangedEventArgs : EventArgs
    {
        public PropertyGridSelectedObjectChangedEventArgs(object selectedObject) { this.SelectedObject = selectedObject; }
        public object SelectedObject { get; private set; }
    }

    public class PropertyGridItemEditingEventArgs : CancelEventArgs
    {
        public PropertyGridItemEditingEventArgs(PropertyGridItemBase item) { this.Item = item; }
        public PropertyGridItemBase Item { get; private set; }
    }

    public class PropertyGridEditorRequiredEventArgs : EventArgs
    {
        public PropertyGridEditorRequiredEventArgs(PropertyGridItemBase item, BaseInputEditor editor) { this.Item = item; this.Editor = editor; }
        public PropertyGridItemBase Item { get; private set; }
        public BaseInputEditor Editor { get; set; }
    }

    public class PropertyGridItemEditorInitializedEventArgs : EventArgs
    {
        public PropertyGridItemEditorInitializedEventArgs(PropertyGridItemElement itemElement, BaseInputEditor editor) { this.ItemElement = itemElement; this.Editor = editor; }
        public PropertyGridItemElement ItemElement { get; private set; }
        public BaseInputEditor Editor { get; private set; }
    }

    public class PropertyGridItemFormattingEventArgs : EventArgs
    {
        public PropertyGridItemFormattingEventArgs(PropertyGridItemBase item, PropertyGridItemElement visualElement) { this.Item = item; this.VisualElement = visualElement; }
        public PropertyGridItemBase Item { get; private set; }
        public PropertyGridItemElement VisualElement { get; private set; }
    }

    public class PropertyGridItemValueChangingEventArgs : CancelEventArgs
    {
        public PropertyGridItemValueChangingEventArgs(PropertyGridItemBase item, object oldValue, object newValue) { this.Item = item; this.OldValue = oldValue; this.NewValue = newValue; }
        public PropertyGridItemBase Item { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public class PropertyGridItemValueChangedEventArgs : EventArgs
    {
        public PropertyGridItemValueChangedEventArgs(PropertyGridItemBase item) { this.Item = item; }
        public PropertyGridItemBase Item { get; private set; }
    }
}
