/*
 * Edits a collection through copies of its items. The constructor works out the element type from
 * the array or from the IList<> the collection implements. It deep-copies each item through a JSON
 * round trip and wraps simple values in a DynamicObjectDTO, so the property grid has a property to
 * show. The list box mirrors editItems index for index: selecting a row puts that copy in the
 * grid, and grid edits rewrite the row's text. Add and Remove change editItems and rebuild the
 * list; OK can refuse duplicate keys, then unwraps each item back to the element type and builds a
 * new collection of the original type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using ZENMETRA.Services.Settings.ControlPanel.DTOs;
using ZENMETRA.Services.Settings.ControlPanel.Forms.BaseForms;
using ZENMETRA.Services.Settings.ControlPanel.Managers;
using ZENMETRA.Services.Settings.ControlPanel.Resources;

namespace ZENMETRA.Services.Settings.ControlPanel.Forms
{
    /// <summary>
    /// Edits the items of an array or list: the list on the left, the selected item in a property
    /// grid on the right. The items are edited as copies, so Cancel leaves the collection as it
    /// was; after OK, Instance holds the edited collection, of the same type as the one given.
    /// </summary>
    public class CollectionForm : DialogBaseForm
    {
        /// <summary>
        /// The property name under which a simple value sits in its wrapper; the duplicate message
        /// also shows it as the key name for simple items.
        /// </summary>
        private const string ValueKey = "Value";

        /// <summary>
        /// The runtime type of the given collection, or object[] for null; OK builds its result as
        /// this type, so a non-array type must have a parameterless constructor and implement
        /// IList.
        /// </summary>
        private readonly Type collectionType;
        private readonly Type elementType;
        /// <summary>
        /// uniqueKey is a property name looked up by reflection on each unwrapped item; when it is
        /// empty or the item has no such property, the whole value serves as key and row text.
        /// </summary>
        private readonly bool checkUniqueness;
        private readonly string uniqueKey;
        /// <summary>
        /// The items being edited: copies of the given ones, simple values wrapped in a
        /// DynamicObjectDTO under ValueKey.
        /// </summary>
        internal readonly List<object> editItems = new List<object>();

        internal ListBox lstItems;
        internal RadPropertyGrid radPropertyGrid1;
        internal RadButton btnAdd;
        internal RadButton btnRemove;
        internal RadButton btnOk;
        internal RadButton btnCancel;

        public CollectionForm(object items, bool checkUniqueness, string uniqueKey)
        {
            this.InitializeComponent();

            this.Text = Translator.Translate(ContentEnum.ListForm, false);
            this.btnAdd.Text = Translator.Translate(ContentEnum.Add, false);
            this.btnRemove.Text = Translator.Translate(ContentEnum.Remove, false);
            this.btnOk.Text = Translator.Translate(ContentEnum.Ok, false);
            this.btnCancel.Text = Translator.Translate(ContentEnum.Cancel, false);
            this.radPropertyGrid1.InitializePropertyGrid();

            this.Instance = items;
            this.checkUniqueness = checkUniqueness;
            this.uniqueKey = uniqueKey;
            // A null collection gives object[], so the element type is object and the list starts
            // empty.
            this.collectionType = items != null ? items.GetType() : typeof(object[]);
            // An array gives its element type; otherwise the first IList<T> among the interfaces
            // and the type itself gives T, so List<int> gives int. A collection with no IList<T>,
            // such as ArrayList, gives object.
            this.elementType = this.collectionType.IsArray ? this.collectionType.GetElementType()
                : this.collectionType.GetInterfaces().Concat(new[] { this.collectionType })
                    .Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IList<>))
                    .Select(t => t.GetGenericArguments()[0]).FirstOrDefault() ?? typeof(object);

            // Each item is copied before it is wrapped, so edits in the grid never reach the given
            // objects; a non-enumerable argument leaves the list empty.
            if (items is IEnumerable enumerable)
                foreach (var item in enumerable)
                    this.editItems.Add(this.Wrap(Copy(item)));
            // Selects the first row; on an empty list Math.Min(0, -1) leaves nothing selected.
            this.RefreshList(0);
        }

        /// <summary>
        /// The given collection until OK, then the edited one.
        /// </summary>
        public object Instance { get; private set; }

        /// <summary>
        /// Items of these types are wrapped for the grid; any other element type is edited as the
        /// object itself.
        /// </summary>
        private bool IsSimple => this.elementType.IsPrimitive || this.elementType.IsEnum || this.elementType == typeof(string)
            || this.elementType == typeof(decimal) || this.elementType == typeof(DateTime) || this.elementType == typeof(Guid);

        private static object Copy(object item)
        {
            // The copy is deserialized to the item's runtime type, so a derived item stays
            // derived; null stays null.
            return item == null ? null : JsonConvert.DeserializeObject(JsonConvert.SerializeObject(item), item.GetType());
        }

        private object Wrap(object item)
        {
            if (!this.IsSimple)
                return item;
            var dto = new DynamicObjectDTO();
            dto.dynamicProperties[ValueKey] = item;
            return dto;
        }

        private object Unwrap(object item)
        {
            if (!(item is DynamicObjectDTO dto))
                return item;
            var value = dto.dynamicProperties[ValueKey];
            // A value of another type is converted back: the string "3" for an int element becomes
            // 3, and an enum is parsed from the value's text.
            return value == null || this.elementType.IsInstanceOfType(value) ? value
                : this.elementType.IsEnum ? Enum.Parse(this.elementType, value.ToString())
                : Convert.ChangeType(value, this.elementType);
        }

        /// <summary>
        /// The value compared for uniqueness: the uniqueKey property of an object, the value
        /// itself for a simple item.
        /// </summary>
        private object KeyOf(object item)
        {
            var value = this.Unwrap(item);
            var property = value != null && !string.IsNullOrEmpty(this.uniqueKey) ? value.GetType().GetProperty(this.uniqueKey) : null;
            // Without a key property, objects are compared by their JSON text, so two objects with
            // equal contents count as duplicates.
            return property != null ? property.GetValue(value) : this.IsSimple ? value : JsonConvert.SerializeObject(value);
        }

        private string TextOf(object item)
        {
            var value = this.Unwrap(item);
            var property = value != null && !string.IsNullOrEmpty(this.uniqueKey) ? value.GetType().GetProperty(this.uniqueKey) : null;
            // Convert.ToString turns a null value into an empty string, so such a row reads "0: ".
            return Convert.ToString(property != null ? property.GetValue(value) : value);
        }

        internal void RefreshList(int selectedIndex)
        {
            this.lstItems.BeginUpdate();
            this.lstItems.Items.Clear();
            for (int i = 0; i < this.editItems.Count; i++)
                this.lstItems.Items.Add(string.Format("{0}: {1}", i, this.TextOf(this.editItems[i])));
            this.lstItems.EndUpdate();
            // Math.Min keeps the selection in range: removing the last of three rows calls
            // RefreshList(2), which selects row 1.
            this.lstItems.SelectedIndex = Math.Min(selectedIndex, this.editItems.Count - 1);
            // An empty list has no item to edit, so the grid is hidden.
            this.radPropertyGrid1.Visible = this.editItems.Count > 0;
        }

        private void lstItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            var index = this.lstItems.SelectedIndex;
            var item = index >= 0 && index < this.editItems.Count ? this.editItems[index] : null;
            // The reference check keeps the grid from being reset when the same object is
            // reselected; with no row selected the grid keeps what it shows.
            if (item != null && !ReferenceEquals(this.radPropertyGrid1.SelectedObject, item))
                this.radPropertyGrid1.SelectedObject = item;
        }

        private void radPropertyGrid1_PropertyValueChanged(object sender, EventArgs e)
        {
            var index = this.lstItems.SelectedIndex;
            if (index >= 0)
                this.lstItems.Items[index] = string.Format("{0}: {1}", index, this.TextOf(this.editItems[index]));
        }

        internal void btnAdd_Click(object sender, EventArgs e)
        {
            // string has no parameterless constructor, so it gets an empty string; a value type
            // gets its default, for example 0 for int.
            var item = this.elementType == typeof(string) ? string.Empty : Activator.CreateInstance(this.elementType);
            this.editItems.Add(this.Wrap(item));
            // The new item is appended, and its row becomes the selection.
            this.RefreshList(this.editItems.Count - 1);
        }

        internal void btnRemove_Click(object sender, EventArgs e)
        {
            var index = this.lstItems.SelectedIndex;
            if (index < 0)
                return;
            this.editItems.RemoveAt(index);
            // Passing the removed index selects the row that moved up into its place, or the new
            // last row.
            this.RefreshList(index);
        }

        /// <summary>
        /// With uniqueness asked for, two items with the same key are refused with an error
        /// message and the dialog stays open; otherwise Instance gets the edited collection.
        /// </summary>
        internal void btnOk_Click(object sender, EventArgs e)
        {
            if (this.checkUniqueness)
            {
                // The first group with more than one item is reported. For keys A, B, A, the
                // positions reported are 0 and 2.
                var duplicate = this.editItems.GroupBy(this.KeyOf).FirstOrDefault(g => g.Count() > 1);
                if (duplicate != null)
                {
                    // Names the key, its value and the positions of the items that share it.
                    // No owner: under Mono the finalizer of an owned message box lays out its owner,
                    // which may be finalized already.
                    RadMessageBox.Show(string.Format("{0} '{1}' : {2}", this.IsSimple ? ValueKey : this.uniqueKey, duplicate.Key, string.Join(", ", duplicate.Select(i => this.editItems.IndexOf(i)))).Trim(),
                        Translator.Translate(ContentEnum.Error, false), MessageBoxButtons.OK, RadMessageIcon.Error);
                    return;
                }
            }

            // Unwrapping also converts each simple value to the element type, which the typed
            // array below needs.
            var values = this.editItems.Select(this.Unwrap).ToList();
            if (this.collectionType.IsArray)
            {
                // The array is created with the element type rather than object, so the result has
                // the same type as the given array.
                var array = Array.CreateInstance(this.elementType, values.Count);
                for (int i = 0; i < values.Count; i++)
                    array.SetValue(values[i], i);
                this.Instance = array;
            }
            else
            {
                // A fresh instance of the given type is filled, so the given collection itself
                // stays untouched.
                var list = (IList)Activator.CreateInstance(this.collectionType);
                values.ForEach(v => list.Add(v));
                this.Instance = list;
            }
            // Setting DialogResult closes the modal dialog; the early return above skips it, so
            // the dialog stays open.
            this.DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// btnOk has no DialogResult, so only its handler closes the dialog, and only after the
        /// checks pass. btnCancel and Escape close without touching Instance.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstItems = new ListBox();
            this.radPropertyGrid1 = new RadPropertyGrid();
            this.btnAdd = new RadButton();
            this.btnRemove = new RadButton();
            this.btnOk = new RadButton();
            this.btnCancel = new RadButton();
            this.SuspendLayout();
            // 
            // lstItems
            // 
            this.lstItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.lstItems.IntegralHeight = false;
            this.lstItems.Location = new Point(12, 12);
            this.lstItems.Name = "lstItems";
            this.lstItems.Size = new Size(200, 346);
            this.lstItems.TabIndex = 0;
            this.lstItems.SelectedIndexChanged += new EventHandler(this.lstItems_SelectedIndexChanged);
            // 
            // radPropertyGrid1
            // 
            this.radPropertyGrid1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.radPropertyGrid1.Location = new Point(218, 12);
            this.radPropertyGrid1.Name = "radPropertyGrid1";
            this.radPropertyGrid1.Size = new Size(354, 376);
            this.radPropertyGrid1.TabIndex = 3;
            this.radPropertyGrid1.PropertyValueChanged += (sender, e) => this.radPropertyGrid1_PropertyValueChanged(sender, e);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnAdd.Location = new Point(12, 364);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(97, 24);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnRemove.Location = new Point(115, 364);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(97, 24);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.Location = new Point(364, 400);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(101, 24);
            this.btnOk.TabIndex = 4;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(471, 400);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(101, 24);
            this.btnCancel.TabIndex = 5;
            // 
            // CollectionForm
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(584, 436);
            this.Controls.Add(this.lstItems);
            this.Controls.Add(this.radPropertyGrid1);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Name = "CollectionForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
