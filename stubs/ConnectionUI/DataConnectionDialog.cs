// Stand-in for Microsoft.Data.ConnectionUI: a plain data connection dialog (data source + connection string).
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Data.ConnectionUI
{
    public class DataSource
    {
        public static readonly DataSource SqlDataSource = new DataSource("MicrosoftSqlServer", "Microsoft SQL Server");
        public static readonly DataSource OdbcDataSource = new DataSource("MSDASQL", "Microsoft ODBC Data Source");

        public DataSource(string name, string displayName) { Name = name; DisplayName = displayName; }
        public string Name { get; }
        public string DisplayName { get; }
        public override string ToString() => DisplayName;
    }

    /// <summary>
    /// Data sources here carry no data providers and the dialog shows no provider-specific
    /// connection fields, unlike the library's dialog, where the user picks a provider and fills in
    /// fields from that provider's own control.
    /// </summary>
    public class DataConnectionDialog : Form
    {
        readonly ComboBox sourceBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        readonly TextBox connectionBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };

        public DataConnectionDialog()
        {
            Text = "Connection Properties";
            StartPosition = FormStartPosition.CenterScreen; // shown without an owner
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(460, 220);

            var ok = new Button { Text = "OK", Size = new Size(80, 26) };
            var cancel = new Button { Text = "Cancel", Size = new Size(80, 26), DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => DialogResult = DialogResult.OK; // a modal form closes through FormClosing
            AcceptButton = ok;
            CancelButton = cancel;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, Padding = new Padding(8) };
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 36));
            layout.Controls.Add(new Label { Text = "Data source:", AutoSize = true });
            layout.Controls.Add(sourceBox);
            layout.Controls.Add(new Label { Text = "Connection string:", AutoSize = true });
            layout.Controls.Add(connectionBox);
            layout.Controls.Add(buttons);
            Controls.Add(layout);
        }

        // Left empty, the dialog offers SQL and ODBC.
        public IList<DataSource> DataSources { get; } = new List<DataSource>();

        public DataSource SelectedDataSource
        {
            get => sourceBox.SelectedItem as DataSource;
            set { FillSources(); sourceBox.SelectedItem = value; }
        }

        public string ConnectionString
        {
            get => connectionBox.Text;
            // In this stub the connection string is the typed text as it stands, whereas the
            // library's dialog builds it from the selected provider's connection properties.
            set => connectionBox.Text = value ?? string.Empty;
        }

        public static DialogResult Show(DataConnectionDialog dialog) => dialog.ShowDialog();

        protected override void OnLoad(System.EventArgs e)
        {
            FillSources();
            if (sourceBox.SelectedIndex < 0 && sourceBox.Items.Count > 0) sourceBox.SelectedIndex = 0;
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Under Mono the never-disposed message box's finalizer would lay out this (finalized) form.
            foreach (var owned in OwnedForms) owned.Owner = null;
        }

        void FillSources()
        {
            var selected = sourceBox.SelectedItem;
            sourceBox.Items.Clear();
            var sources = DataSources.Count > 0 ? DataSources : new[] { DataSource.SqlDataSource, DataSource.OdbcDataSource };
            foreach (var source in sources) if (!sourceBox.Items.Contains(source)) sourceBox.Items.Add(source);
            if (selected != null && sourceBox.Items.Contains(selected)) sourceBox.SelectedItem = selected;
        }
    }
}
