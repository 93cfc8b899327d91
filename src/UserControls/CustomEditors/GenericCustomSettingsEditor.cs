using ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomElements;
using System;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using ZENMETRA.Common.Utils.Serialization;

namespace ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomEditors
{
    /// <summary>
    /// Input editor for a settings object that is edited through a form type chosen by the caller.
    /// The constructor captures three things: the form type, the settings type reported as
    /// DataType, and a master settings JSON string. The form type and the JSON string are handed to
    /// the GenericCustomSettingsElement this editor creates.
    /// </summary>
    public class GenericCustomSettingsEditor : BaseInputEditor
    {
        private Type _settingsType;
        private Type _formType;
        private string _masterSettingsJSon;

        public GenericCustomSettingsEditor(Type formType, Type settingsType, string masterSettingsJsonString)
        {            
            _settingsType = settingsType;
            _formType = formType;
            _masterSettingsJSon = masterSettingsJsonString;
        }

        public override object Value 
        {
            get { return ((GenericCustomSettingsElement)EditorElement).Settings; }
            set { ((GenericCustomSettingsElement)EditorElement).Settings = value; }
        }

        public override Type DataType
        {
            get { return _settingsType; }
        }

        protected override RadElement CreateEditorElement()
        {
            // The element receives only the form type and the master JSON; the settings object
            // itself arrives later through Value.
            return new GenericCustomSettingsElement(_formType, _masterSettingsJSon);
        }
    }
}
