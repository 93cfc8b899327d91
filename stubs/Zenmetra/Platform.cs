// Stand-in for the maker's desktop platform library (ZENMETRA.Platform.Desktop.Editors): opens the data connection dialog.
using Microsoft.Data.ConnectionUI;

namespace ZENMETRA.Platform.Desktop.Editors
{
    public static class ConnectionStringEditorHelper
    {
        // allDataSources: false offers the SQL data source only.
        public static DataConnectionDialog GetDialogForm(string connectionString, bool allDataSources)
        {
            var dialog = new DataConnectionDialog();
            dialog.DataSources.Add(DataSource.SqlDataSource);
            if (allDataSources) dialog.DataSources.Add(DataSource.OdbcDataSource);
            var text = connectionString ?? string.Empty;
            dialog.SelectedDataSource = allDataSources && (text.IndexOf("Driver=", System.StringComparison.OrdinalIgnoreCase) >= 0 || text.IndexOf("Dsn=", System.StringComparison.OrdinalIgnoreCase) >= 0)
                ? DataSource.OdbcDataSource : DataSource.SqlDataSource;
            dialog.ConnectionString = text;
            return dialog;
        }
    }
}
