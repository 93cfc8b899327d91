using ZENMETRA.Common.Types.Settings.Globals;
using ZENMETRA.Common.Utils.Extensions;
using ZENMETRA.Common.Utils.Serialization;
using ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomElements;
using Newtonsoft.Json;
using System;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomEditors
{
    /// <summary>
    /// Input editor that edits mail settings through a MailElement. A JSON round-trip converts
    /// between whatever object the caller assigns and the MailSettings type the element uses.
    /// </summary>
    public class MailEditor : BaseInputEditor
    {
        /// <summary>
        /// Remembers the runtime type of the last assigned value so the getter can hand back an
        /// object of that same type.
        /// </summary>
        Type valueType;

        public override object Value 
        {
            get 
            { 
                var serializedValue = NSerializer.JSONSimple.Serialize<MailSettings>(((MailElement)EditorElement).Settings);
                // Re-serializes the element's MailSettings and deserializes it with Json.NET into
                // the remembered type.
                return JsonConvert.DeserializeObject(serializedValue, valueType);
            }
            set 
            { 
                // Unassigned values fall back to MailSettings as the return type and to a new
                // MailSettings for the element.
                valueType = value.NotAssigned() ? typeof(MailSettings) : value.GetType();
                var settings = NSerializer.JSONSimple.Deserialize<MailSettings>(NSerializer.JSONSimple.Serialize(value));
                ((MailElement)EditorElement).Settings = value.NotAssigned() ? new MailSettings() : settings; 
            }
        }

        public override Type DataType
        {
            get { return typeof(MailSettings); }
        }

        protected override RadElement CreateEditorElement()
        {
            return new MailElement();
        }
    }
}
