using System;
using ZENMETRA.Services.Settings.ControlPanel.Forms;
using Telerik.WinControls.UI;

namespace ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomElements
{
    /// <summary>
    /// Browse element that opens a CollectionForm on the held Items object, passing along the
    /// uniqueness flag and key. On OK, Items is replaced with the form's result and that result's
    /// ToString becomes the displayed text.
    /// </summary>
    public class CustomCollectionElement : RadBrowseEditorElement
    {
        public object Items { get; set; }
        public bool CheckUniqueness { get; set; }
        public string UniqueKey { get; set; }

        protected override void OnBrowseButtonClick(EventArgs e)
        {
            OpenCustomCollectionForm();
        }

        private void OpenCustomCollectionForm()
        {
            CollectionForm frm = new CollectionForm(Items, CheckUniqueness, UniqueKey);

            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Items = frm.Instance;
                Value = frm.Instance.ToString();
            }
            // Disposed after both OK and cancel.
            frm.Dispose();
        }
    }
}
