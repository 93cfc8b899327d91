using Telerik.WinControls.UI;

namespace ZENMETRA.Services.Settings.ControlPanel.UserControls.CustomEditors
{
    /// <summary>
    /// Path editor like OpenFolderEditor whose browse button opens a file dialog instead of a
    /// folder dialog.
    /// </summary>
    public class OpenFileEditor : OpenFolderEditor
    {
        protected override BrowseEditorDialogType GetDialogType()
        {
            return BrowseEditorDialogType.OpenFileDialog;
        }
    }
}
