using ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomElements;
using System;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomEditors
{
    /// <summary>
    /// Input editor that hosts a CustomCollectionElement and passes the collection object through
    /// as its value without conversion.
    /// </summary>
    public class CustomCollectionEditor : BaseInputEditor
    {
        private Type tp;

        public override object Value 
        {
            get { return ((CustomCollectionElement)EditorElement).Items; }
            set { ((CustomCollectionElement)EditorElement).Items = value; }
        }
        public override Type DataType
        {
            // Needs Value to be set, because the reported type is the runtime type of the current
            // collection instance.
            get { return Value.GetType(); }
        }

        protected override RadElement CreateEditorElement()
        {
            return new CustomCollectionElement();
        }
    }
}
