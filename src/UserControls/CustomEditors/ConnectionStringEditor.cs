using ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomElements;
using System;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using ZENMETRA.Common.Utils.Extensions;

namespace ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomEditors
{
    /// <summary>
    /// Input editor that hosts a ConnectionStringElement and uses its full connection string, typed
    /// as string, as the editor's value.
    /// </summary>
    public class ConnectionStringEditor : BaseInputEditor
    {
        public override object Value 
        {
            // Returns the stored string, password included, not the masked text the element
            // displays.
            get { return ((ConnectionStringElement)EditorElement).ConnectionString; }
            // Values for which NotAssigned is true are stored as an empty string.
            set { ((ConnectionStringElement)EditorElement).ConnectionString = value.NotAssigned() ? string.Empty : value.ToString(); }
        }

        public override Type DataType 
        {
            get { return typeof(string);}
        }

        protected override RadElement CreateEditorElement()
        {
            return new ConnectionStringElement();
        }
    }
}
