using ZENMETRA.Common.Utils.Extensions;
using System;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomEditors
{
    /// <summary>
    /// Input editor that edits a path string through a Telerik browse element. The kind of dialog
    /// comes from the virtual GetDialogType, which subclasses override to switch from folder to
    /// file selection.
    /// </summary>
    public class OpenFolderEditor : BaseInputEditor
    {
        public override object Value
        {
            get { return ((RadBrowseEditorElement) EditorElement).Value; }      
            // Unassigned values become an empty string; any other value is stored as its ToString
            // result.
            set { ((RadBrowseEditorElement) EditorElement).Value = value.NotAssigned() ? string.Empty : value.ToString(); }
        }

        public override Type DataType
        {
            get { return typeof(String); }
        }

        protected override RadElement CreateEditorElement()
        {
            // ReadOnly false lets the user type a path as well as browse for one.
            return new RadBrowseEditorElement
            {
                DialogType = GetDialogType(),
                ReadOnly = false
            };
        }

        protected virtual BrowseEditorDialogType GetDialogType()
        {
            return BrowseEditorDialogType.FolderBrowseDialog;
        }
    }
}
