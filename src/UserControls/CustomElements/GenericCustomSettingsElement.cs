using ZENMETRA.Common.Types.Settings.Globals;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using ZENMETRA.Services.Settings.Shared.Interface;
using System;
using ZENMETRA.Common.Utils.Serialization;

namespace ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomElements
{
    /// <summary>
    /// Browse element that edits its Settings object in a form created by reflection from the
    /// supplied form type. JSON round-trips copy the settings into the form's own settings type and
    /// back into the original runtime type, so the form and the caller can use different but
    /// compatible classes.
    /// </summary>
    class GenericCustomSettingsElement : RadBrowseEditorElement
    {
        private Type _formType;
        private string _masterSettingsJSonString;

        public GenericCustomSettingsElement(Type formType, string masterSettingsJSonString)
        {
            _formType = formType;
            _masterSettingsJSonString = masterSettingsJSonString;
        }

        public object Settings { get; set; }

        protected override void OnBrowseButtonClick(EventArgs e)
        {
            // Checked on each click rather than at construction, so a form type that does not
            // implement the interface only fails when the user browses.
            if (!typeof(ICustomSettingsForm).IsAssignableFrom(_formType))
            {
                throw new Exception("Form Type must implement ICustomSettingsForm");
            }

            ICustomSettingsForm frm = (ICustomSettingsForm)Activator.CreateInstance(_formType);
            string json = NSerializer.JSONSimple.Serialize(this.Settings);
            frm.Settings = NSerializer.JSONSimple.Deserialize(json, frm.GetSettingsType());

            if (frm.ShowDialogForm())
            {
                json = NSerializer.JSONSimple.Serialize(frm.Settings);
                // Relies on Settings being non-null, since its runtime type selects the
                // deserialization target.
                this.Settings = NSerializer.JSONSimple.Deserialize(json, this.Settings.GetType());
            }

            ((RadForm)frm).Dispose();
        }
    }
}
