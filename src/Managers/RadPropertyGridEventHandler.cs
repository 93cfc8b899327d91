/*
 * Configures a Telerik RadPropertyGrid for editing settings objects: grouping, sorting, filtering
 * and localized context-menu text. It also handles the grid events that bound numeric values,
 * enforce unique collection entries and run per-property C# validation scripts through a Roslyn
 * session. Per-grid state lives in a PropertyGridTag on the table element's Tag. When a new object
 * is selected, a script engine and session are created and the registered items are cleared.
 * Editing registers items that carry DynamicValidationAttribute, and CheckAllProp re-runs their
 * scripts later. PropertyValueChanging records the previous value so PropertyValueChanged can
 * restore it when clamping or validation rejects the edit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Telerik.WinControls;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;
using Roslyn.Scripting.CSharp;
using ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomElements;
using ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomEditors;
using ZENMETRA.Services.Settings.Shared;
using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Common.Utils.Diagnostics.Tracing;
using ZENMETRA.Common.Utils.Serialization;
using ZENMETRA.Common.Types.Patterns;
using ZENMETRA.Common.Types.Settings;
using ZENMETRA.Service.Settings.Customs;

namespace ZENMETRA.Services.Settings.ControlPanel.Managers
{
    /// <summary>
    /// Holds per-grid state shared by the event handlers. ValidationItems is keyed by "Name_Level",
    /// for example "Port_0", so each item is registered once.
    /// </summary>
    internal class PropertyGridTag
    {

        /// <summary>
        /// Set in PropertyValueChanging and used by PropertyValueChanged to restore the value when
        /// validation fails.
        /// </summary>
        public object OldObject { get; set; }
        public ScriptEngine ScriptEngineInstance { get; set; }
        public Roslyn.Scripting.Session SessionInstance { get; set; }
        public Dictionary<string, PropertyGridItem> ValidationItems = new Dictionary<string, PropertyGridItem>();
    }

    /// <summary>
    /// Supplies translated text for the grid's context-menu entries; any other id falls back to the
    /// base provider.
    /// </summary>
    public class PropGridLocalizationProvider : PropertyGridLocalizationProvider
    {


        public override string GetLocalizedString(string id)
        {
            switch (id)
            {
                case "ContextMenuReset": return ControlPanel.Resources.Translator.Translate(ControlPanel.Resources.ContentEnum.Reset, false);
                case "ContextMenuEdit": return ControlPanel.Resources.Translator.Translate(ControlPanel.Resources.ContentEnum.Edit, false);
                case "ContextMenuExpand": return ControlPanel.Resources.Translator.Translate(ControlPanel.Resources.ContentEnum.Expand, false);
                case "ContextMenuCollapse": return ControlPanel.Resources.Translator.Translate(ControlPanel.Resources.ContentEnum.Collapse, false);
                case "ContextMenuShowDescription": return ControlPanel.Resources.Translator.Translate(ControlPanel.Resources.ContentEnum.ShowDescription, false);
                case "ContextMenuShowToolbar": return ControlPanel.Resources.Translator.Translate(ControlPanel.Resources.ContentEnum.ShowToolbar, false);
                case "ContextMenuSort": return ControlPanel.Resources.Translator.Translate(ControlPanel.Resources.ContentEnum.Sort1, false);
                case "ContextMenuNoSort": return ControlPanel.Resources.Translator.Translate(ControlPanel.Resources.ContentEnum.NoSort, false);
                case "ContextMenuAlphabetical": return ControlPanel.Resources.Translator.Translate(ControlPanel.Resources.ContentEnum.Alphabetical, false);
                case "ContextMenuCategorized": return ControlPanel.Resources.Translator.Translate(ControlPanel.Resources.ContentEnum.Category, false);
                case "ContextMenuCategorizedAlphabetical": return ControlPanel.Resources.Translator.Translate(ControlPanel.Resources.ContentEnum.CategorizedAlphabetical, false);
                default: return base.GetLocalizedString(id);
            }
        }
    }

    public static class RadPropertyGridEventManager
    {

        /// <summary>
        /// Matches the property-order marker, which is the settings order format with "\d*"
        /// standing in for the number. ItemFormatting uses it to remove that marker from
        /// descriptions.
        /// </summary>
        private static Regex descriptionRegex = new Regex(string.Format(SettingHelper.SettingsPropertyOrderFormat, @"\d*"));

        private static object lockFormatting = new object();


        /// <summary>
        /// Set only while ItemFormatting builds a tooltip. A nested formatting call made during
        /// that time returns without rebuilding the tooltip.
        /// </summary>
        private static bool formatting = false;

        /// <summary>
        /// Must be called before the handlers below can run, since they are attached here.
        /// </summary>
        public static void InitializePropertyGrid(this RadPropertyGrid radPropertyGrid1)
        {

          
            radPropertyGrid1.EnableGrouping = true;
            // Items are grouped by Category, then sorted by Category and by Description inside
            // each group.
            var groupDescriptor = new GroupDescriptor(new[] { new SortDescriptor("Category", ListSortDirection.Ascending) });
            radPropertyGrid1.GroupDescriptors.Add(groupDescriptor);

            radPropertyGrid1.EnableSorting = true;
            var sortDescriptorCat = new SortDescriptor("Category", ListSortDirection.Ascending);
            var sortDescriptorProp = new SortDescriptor("Description", ListSortDirection.Ascending);
            radPropertyGrid1.SortDescriptors.Add(sortDescriptorCat);
            radPropertyGrid1.SortDescriptors.Add(sortDescriptorProp);

            radPropertyGrid1.PropertyGridElement.ToolbarElement.FilterOperator = FilterOperator.Contains;
            // The toolbar search box matches any Label containing the typed text.
            radPropertyGrid1.PropertyGridElement.ToolbarElement.FilterPropertyName = "Label";


            radPropertyGrid1.EditorInitialized += radPropertyGrid1_EditorInitialized;
            radPropertyGrid1.EditorRequired += radPropertyGrid1_EditorRequired;
            radPropertyGrid1.PropertyValueChanged += radPropertyGrid1_PropertyValueChanged;
            radPropertyGrid1.PropertyValueChanging += radPropertyGrid1_PropertyValueChanging;
            radPropertyGrid1.ItemFormatting += radPropertyGrid1_ItemFormatting;
            radPropertyGrid1.Editing += radPropertyGrid1_Editing;
            radPropertyGrid1.SelectedObjectChanged += radPropertyGrid1_SelectedObjectChanged;
            radPropertyGrid1.PropertyGridElement.PropertyTableElement.Scroller.ScrollerUpdated += Scroller_ScrollerUpdated;
            radPropertyGrid1.Tag = new PropertyGridTag();
        }

        /// <summary>
        /// Re-runs the validation script of every item registered by Editing. It returns false at
        /// the first item that fails, after ValidatePropertGridItem has shown that item's error
        /// box. It returns true when there is no tag or nothing is registered.
        /// </summary>
        public static bool CheckAllProp(this RadPropertyGrid sender)
        {
            var table = sender.PropertyGridElement.PropertyTableElement;
            var tag = (PropertyGridTag)table.Tag;
            if (tag == null || tag.ValidationItems == null) return true;
            foreach (var pair in tag.ValidationItems)
            {
                var errorMessage = ValidatePropertGridItem(table, pair.Value);
                if (errorMessage.Assigned())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gives validation scripts a fresh context for each selected object.
        /// </summary>
        private static void radPropertyGrid1_SelectedObjectChanged(object sender, PropertyGridSelectedObjectChangedEventArgs e)
        {
            var table = (PropertyGridTableElement)sender;
            if (e.SelectedObject.NotAssigned()) return;
            // The engine references the assembly of the selected object's type, so scripts can
            // compile against that type.
            var engine = new ScriptEngine(new string[] { e.SelectedObject.GetType().Assembly.Location }, null);
            // The selected object is the session's host, which lets scripts refer to its members
            // directly.
            var session = Roslyn.Scripting.Session.Create(e.SelectedObject);
            // Importing System is needed by the wrapper in ValidatePropertGridItem, whose catch
            // clause names Exception.
            engine.Execute("using System;", session);
            engine.Execute("using System.Collections.Generic;", session);
            if (table.Tag.NotAssigned())
            {
                table.Tag = new PropertyGridTag();
            }
            var tagData = (PropertyGridTag)table.Tag;
            tagData.SessionInstance = session;
            tagData.ScriptEngineInstance = engine;
            // Registrations belong to the previous object and are dropped; Editing adds them again
            // as items are edited.
            tagData.ValidationItems.Clear();

        }

        /// <summary>
        /// Applies attribute-driven limits to spin editors. It also enables uniqueness checking on
        /// collection editors whose item carries UniqueCollectionValuteAttribute, using the
        /// attribute's Key.
        /// </summary>
        private static void radPropertyGrid1_EditorInitialized(object sender, PropertyGridItemEditorInitializedEventArgs e)
        {
            if (e.Editor.GetType() == typeof(PropertyGridSpinEditor))
            {
                var editor = (PropertyGridSpinEditor)e.Editor;
                var elm = (PropertyGridItem)e.ItemElement.Data;
                if (elm == null) return;

                decimal? minValue; decimal? maxValue;
                SetMaxAndMinValues(elm, out minValue, out maxValue);

                if (minValue.Assigned()) editor.MinValue = minValue.Value;
                if (maxValue.Assigned()) editor.MaxValue = maxValue.Value;
            }
            else if (e.Editor.GetType() == typeof(CustomCollectionEditor))
            {
                var editor = (CustomCollectionEditor)e.Editor;
                var attribute = ((PropertyGridItem)e.ItemElement.Data).Attributes.OfType<UniqueCollectionValuteAttribute>().FirstOrDefault();
                if (attribute.Assigned())
                {
                    ((CustomCollectionElement)editor.EditorElement).CheckUniqueness = true;
                    ((CustomCollectionElement)editor.EditorElement).UniqueKey = attribute.Key;

                }
            }
        }

        /// <summary>
        /// Runs for every visual refresh of an item. It strips the order marker from the
        /// description, masks connection-string passwords, and rebuilds the tooltip from the
        /// minimum and maximum values.
        /// </summary>
        private static void radPropertyGrid1_ItemFormatting(object sender, PropertyGridItemFormattingEventArgs e)
        {

            if (e.Assigned() && e.Item.Assigned() && e.Item.Description.Assigned())
            {
                e.Item.Description = descriptionRegex.Replace(e.Item.Description, string.Empty);
            }


            var elm = e.Item as PropertyGridItem;
            if (elm == null) return;
            SetConnectionStringWithoutPassword(elm, e);
            decimal? minValue; decimal? maxValue;
            SetMaxAndMinValues(elm, out minValue, out maxValue);

            // This check sits outside the lock, so only a nested call, made while the flag is
            // already set, is skipped.
            if (formatting) return;

            lock (lockFormatting)
            {
                formatting = true;
                // The tooltip is cleared first because the lines below append to it.
                elm.ToolTipText = string.Empty;
                try
                {

                    if (minValue.Assigned())
                    {
                        elm.ToolTipText += ControlPanel.Resources.Translator.Translate(ControlPanel.Resources.ContentEnum.MinimumValue, false) + " : " + minValue.ToString() + Environment.NewLine;
                    }
                    if (maxValue.Assigned())
                    {
                        elm.ToolTipText += ControlPanel.Resources.Translator.Translate(ControlPanel.Resources.ContentEnum.MaximumValue, false) + " : " + maxValue.ToString();
                    }
                }
                catch { }
                finally
                {
                    // The flag is reset in finally so that a failing translation cannot leave
                    // tooltips permanently disabled.
                    formatting = false;
                }
            }
        }

        /// <summary>
        /// Replaces the editor only for items with CustomEditorAttribute. For those and for items
        /// with EditorAttribute, it first makes sure the value is not null.
        /// </summary>
        private static void radPropertyGrid1_EditorRequired(object sender, PropertyGridEditorRequiredEventArgs e)
        {
            var table = (PropertyGridTableElement)sender;

            var elm = (PropertyGridItem)e.Item;

            var attr = elm.Attributes.OfType<EditorAttribute>().FirstOrDefault();
            var customAttr = elm.Attributes.OfType<CustomEditorAttribute>().FirstOrDefault();

            if (attr != null || customAttr != null)
            {
                try
                {
                    if (elm.Value == null)
                    {
                        // For array types, Activator passes 0 to the array constructor, which
                        // gives an empty array; element types use their parameterless constructor.
                        // Any failure leaves the value null.
                        if (elm.PropertyType.IsArray) elm.Value = Activator.CreateInstance(elm.PropertyType, 0);
                        else elm.Value = Activator.CreateInstance(elm.PropertyType);
                    }
                }
                catch { }
                if (customAttr != null)
                {
                    // The assembly resolver only returns an assembly that is already loaded and
                    // whose full name matches exactly. Because throwOnError is true, an unresolved
                    // name throws here.
                    var formType = Type.GetType(customAttr.CustomFormAssemblyQualifiedName, name => AppDomain.CurrentDomain.GetAssemblies().Where(z => z.FullName == name.FullName).FirstOrDefault(), null, true);
                    // The custom form receives the whole selected object serialized as JSON, not
                    // just this property.
                    e.Editor = new GenericCustomSettingsEditor(formType, elm.PropertyType, NSerializer.JSONSimple.Serialize(table.SelectedObject));
                }

            }

        }


        private static void radPropertyGrid1_PropertyValueChanging(object sender, PropertyGridItemValueChangingEventArgs e)
        {

            // Saves the value before the change so that PropertyValueChanged can put it back.
            var tag = (PropertyGridTag)((PropertyGridTableElement)sender).Tag;
            tag.OldObject = e.OldValue;
        }

        /// <summary>
        /// Accepted edits pass three checks in this order. First, duplicate elements in a unique
        /// collection revert to OriginalValue. Next, the value is clamped to its bounds. Finally,
        /// the validation script runs, and a failure restores the value captured in
        /// PropertyValueChanging.
        /// </summary>
        private static void radPropertyGrid1_PropertyValueChanged(object sender, PropertyGridItemValueChangedEventArgs e)
        {
            var table = (PropertyGridTableElement)sender;
            var pi = (PropertyGridItem)table.SelectedGridItem;

            if (pi.NotAssigned()) return;


            // This applies to elements of an array, where the attribute is on the parent property.
            if (pi.Parent.Assigned() && pi.Instance is Array)
            {
                foreach (var a in ((PropertyGridItem)pi.Parent).Attributes)
                {
                    if (a as UniqueCollectionValuteAttribute == null) continue;
                    var list = ((Array)pi.Instance).ToList<object>();
                    // Duplicates are found with default equality. For example, [1, 2, 2] gives 2
                    // distinct values against a count of 3, so the edit is undone.
                    if (list.Distinct().Count() < list.Count)
                    {
                        pi.Value = pi.OriginalValue;
                        break;
                    }
                }
            }

            CheckMaxMinValue(table, pi);

            if (ValidatePropertGridItem(table, pi) != null)
            {
                // The handlers are detached while the value is restored. Otherwise the assignment
                // would fire Changing and Changed again, overwriting OldObject and validating the
                // restored value.
                table.PropertyValueChanged -= radPropertyGrid1_PropertyValueChanged;
                table.PropertyValueChanging -= radPropertyGrid1_PropertyValueChanging;
                var tag = (PropertyGridTag)table.Tag;
                pi.Value = tag.OldObject;
                table.PropertyValueChanged += radPropertyGrid1_PropertyValueChanged;
                table.PropertyValueChanging += radPropertyGrid1_PropertyValueChanging;
            }

        }

        private static void radPropertyGrid1_Editing(object sender, PropertyGridItemEditingEventArgs e)
        {
            var tag = (PropertyGridTag)((PropertyGridTableElement)sender).Tag;
            // The level is part of the key, so items with the same name at different nesting
            // depths register separately.
            var key = string.Format("{0}_{1}", e.Item.Name, e.Item.Level);

            // Only items carrying DynamicValidationAttribute are registered, and each key only
            // once.
            if (!(e.Item is PropertyGridItem) ||
                    tag.ValidationItems.ContainsKey(key) ||
                    !((PropertyGridItem)e.Item).Attributes.OfType<DynamicValidationAttribute>().FirstOrDefault().Assigned()) return;

            tag.ValidationItems.Add(key, (PropertyGridItem)e.Item);

        }

        private static void Scroller_ScrollerUpdated(object sender, System.EventArgs e)
        {
            // Recomputes the scroll position and range on every scroller update.
            var scroller = (Telerik.WinControls.UI.ItemScroller<PropertyGridItemBase>)sender;
            scroller.UpdateScrollValue();
            scroller.UpdateScrollRange();
        }


        /// <summary>
        /// Both values stay null when no attribute applies. An NSettingAttribute overrides
        /// MinValue/MaxValue attributes only when its Min differs from its Max and its Max is not
        /// 0. For example, Min 0 and Max 0 is ignored, while Min 1 and Max 10 replaces both bounds
        /// with 1 and 10.
        /// </summary>
        private static void SetMaxAndMinValues(PropertyGridItem elm, out decimal? minValue, out decimal? maxValue)
        {
            minValue = null;
            maxValue = null;
            var maxValueAttr = elm.Attributes.OfType<MaxValueAttribute>().FirstOrDefault();
            var minValueAttr = elm.Attributes.OfType<MinValueAttribute>().FirstOrDefault();
            var settingAttribute = elm.Attributes.OfType<NSettingAttribute>().FirstOrDefault();
            if (maxValueAttr.Assigned())
            {
                maxValue = (decimal)maxValueAttr.Value;
            }
            if (minValueAttr.Assigned())
            {
                minValue = (decimal)minValueAttr.Value;
            }

            if (settingAttribute.Assigned() && settingAttribute.MinValue != settingAttribute.MaxValue && settingAttribute.MaxValue != 0)
            {
                maxValue = (decimal)settingAttribute.MaxValue;
                minValue = (decimal)settingAttribute.MinValue;
            }
        }

        /// <summary>
        /// Clamps the item's value, converted to decimal, into its bounds. For example, with bounds
        /// 1 to 10, a value of 15 becomes 10 and a value of 0 becomes 1. The max check runs second,
        /// so it wins if both apply. A null value is left unchanged.
        /// </summary>
        private static void CheckMaxMinValue(PropertyGridTableElement table, PropertyGridItem item)
        {
            decimal? minValue; decimal? maxValue;
            SetMaxAndMinValues(item, out minValue, out maxValue);

            object exceededValue = null;
            if (item.Value.NotAssigned()) return;

            if (minValue.Assigned() && (decimal)System.Convert.ChangeType(item.Value, typeof(decimal)) < minValue) exceededValue = minValue.Value;
            if (maxValue.Assigned() && (decimal)System.Convert.ChangeType(item.Value, typeof(decimal)) > maxValue) exceededValue = maxValue.Value;

            if (exceededValue.Assigned())
            {
                // The handlers are detached so that the clamping assignment does not re-enter the
                // change events or overwrite OldObject.
                table.PropertyValueChanged -= radPropertyGrid1_PropertyValueChanged;
                table.PropertyValueChanging -= radPropertyGrid1_PropertyValueChanging;
                item.Value = exceededValue;
                table.PropertyValueChanged += radPropertyGrid1_PropertyValueChanged;
                table.PropertyValueChanging += radPropertyGrid1_PropertyValueChanging;
            }
        }

        /// <summary>
        /// Returns null when the item is valid, has no DynamicValidationAttribute, or cannot be
        /// checked. Otherwise it returns the error text after showing it in a message box. An
        /// uninitialized engine and a script that fails to execute are both logged and treated as
        /// valid.
        /// </summary>
        private static string ValidatePropertGridItem(PropertyGridTableElement table, PropertyGridItem pi)
        {
            string retVal = null;
            var validationAttribute = pi.Attributes.OfType<DynamicValidationAttribute>().FirstOrDefault();
            ScriptEngine scriptEngineInstance = ((PropertyGridTag)table.Tag).ScriptEngineInstance;
            Roslyn.Scripting.Session sessionInstance = ((PropertyGridTag)table.Tag).SessionInstance;

            if (validationAttribute != null)
            {
                if (scriptEngineInstance == null || sessionInstance == null)
                {
                    NSingleton<NTrace>.Instance().Error("Dynamic validation engine has not been initialized.", true);
                    return retVal;
                }
                try
                {
                    // The script signals a failure by throwing. The wrapper catches the exception
                    // and stores its message in err, and err, as the final expression, is the
                    // result: null when nothing was thrown.
                    var src = "string err=null; try{ " + validationAttribute.ValidationScript + " } catch(Exception e){ err = e.Message; } err";
                    retVal = (string)scriptEngineInstance.Execute(src, sessionInstance);

                }
                catch (Exception e)
                {
                    NSingleton<NTrace>.Instance().Error(string.Format("Settings Manager dynamic property validation is failed: Script: {0} {1} Details:{2}", validationAttribute.ValidationScript, Environment.NewLine, e.Message), true);
                }
                if (retVal != null)
                {
                    RadMessageBox.Show(retVal, ControlPanel.Resources.Translator.Translate(ControlPanel.Resources.ContentEnum.Error, false), System.Windows.Forms.MessageBoxButtons.OK, RadMessageIcon.Error);
                }

            }
            return retVal;
        }

        /// <summary>
        /// Changes only the displayed text, not the item's value.
        /// </summary>
        private static void SetConnectionStringWithoutPassword(PropertyGridItem elm, PropertyGridItemFormattingEventArgs e)
        {

            var attr = elm.Attributes.OfType<EditorAttribute>().FirstOrDefault();
            var setAttr = elm.Attributes.OfType<NSettingAttribute>().FirstOrDefault();
            // && binds tighter than ||, so this is true for a setting of type ConnectionString, or
            // for any EditorAttribute whose type name contains "ConnectionStringEditor".
            if (setAttr.Assigned() && setAttr.Type == NSettingType.ConnectionString || (attr.Assigned() && attr.EditorTypeName.Contains("ConnectionStringEditor")))
            {

                ((PropertyGridItemElement)e.VisualElement).ValueElement.Text = ConnectionStringElement.GetConnectionStringWithoutPassword(elm.FormattedValue);
                ((PropertyGridItemElement)e.VisualElement).ValueElement.Invalidate();
            }
        }
    }
}
