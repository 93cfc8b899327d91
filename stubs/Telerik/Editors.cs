// Stand-in for Telerik UI for WinForms: the property grid's value editors (text, spin, drop-down)
// and the browse editor element. Each editor element hosts a plain WinForms control that the grid
// places over the edited row.
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>An editor element shown through a WinForms control.</summary>
    internal interface IHostedElement
    {
        Control Control { get; }
    }

    internal sealed class HostedElement : RadElement, IHostedElement
    {
        public HostedElement(Control control) { this.Control = control; }
        public Control Control { get; private set; }
    }

    public abstract class BaseInputEditor
    {
        private RadElement element;

        /// <summary>Created once, on first use, by CreateEditorElement.</summary>
        public RadElement EditorElement
        {
            get { return this.element ?? (this.element = this.CreateEditorElement()); }
        }

        public abstract object Value { get; set; }
        public abstract Type DataType { get; }
        protected abstract RadElement CreateEditorElement();
    }

    public class PropertyGridTextBoxEditor : BaseInputEditor
    {
        private TextBox Box { get { return (TextBox)((HostedElement)this.EditorElement).Control; } }

        public override object Value
        {
            get { return this.Box.Text; }
            set { this.Box.Text = Convert.ToString(value, CultureInfo.CurrentCulture); }
        }

        public override Type DataType { get { return typeof(string); } }

        protected override RadElement CreateEditorElement()
        {
            return new HostedElement(new TextBox { BorderStyle = BorderStyle.FixedSingle });
        }
    }

    public class PropertyGridSpinEditor : BaseInputEditor
    {
        private sealed class Spin : NumericUpDown
        {
            public decimal Commit()
            {
                this.ValidateEditText();
                return this.Value;
            }
        }

        private Spin Box { get { return (Spin)((HostedElement)this.EditorElement).Control; } }

        public decimal MinValue
        {
            get { return this.Box.Minimum; }
            set { this.Box.Minimum = value; }
        }

        public decimal MaxValue
        {
            get { return this.Box.Maximum; }
            set { this.Box.Maximum = value; }
        }

        public int DecimalPlaces
        {
            get { return this.Box.DecimalPlaces; }
            set { this.Box.DecimalPlaces = value; }
        }

        /// <summary>A decimal, kept within MinValue and MaxValue.</summary>
        public override object Value
        {
            get { return this.Box.Commit(); }
            set
            {
                decimal d = value == null ? 0m : Convert.ToDecimal(value, CultureInfo.CurrentCulture);
                this.Box.Value = Math.Max(this.Box.Minimum, Math.Min(this.Box.Maximum, d));
            }
        }

        public override Type DataType { get { return typeof(decimal); } }

        protected override RadElement CreateEditorElement()
        {
            return new HostedElement(new Spin { Minimum = decimal.MinValue, Maximum = decimal.MaxValue, BorderStyle = BorderStyle.FixedSingle });
        }
    }

    /// <summary>A drop-down list of fixed values (enum members, true / false).</summary>
    public class PropertyGridDropDownListEditor : BaseInputEditor
    {
        public PropertyGridDropDownListEditor(IEnumerable values)
        {
            foreach (var v in values) this.Box.Items.Add(v);
        }

        private ComboBox Box { get { return (ComboBox)((HostedElement)this.EditorElement).Control; } }

        public override object Value
        {
            get { return this.Box.SelectedItem; }
            set { this.Box.SelectedItem = value; }
        }

        public override Type DataType { get { return typeof(object); } }

        protected override RadElement CreateEditorElement()
        {
            return new HostedElement(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
        }
    }

    public enum BrowseEditorDialogType { OpenFileDialog, FolderBrowseDialog }

    /// <summary>A text box with a "..." button; the button calls OnBrowseButtonClick.</summary>
    public class RadBrowseEditorElement : RadElement, IHostedElement
    {
        private readonly Panel panel = new Panel();
        private readonly TextBox box = new TextBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.FixedSingle };
        private readonly Button button = new Button { Dock = DockStyle.Right, Width = 24 };

        public RadBrowseEditorElement()
        {
            this.panel.Controls.Add(this.box);
            this.panel.Controls.Add(this.button);
            this.box.KeyUp += (s, e) => this.KeyUp?.Invoke(this, e);
            this.button.Paint += (s, e) => TextRenderer.DrawText(e.Graphics, "...", this.button.Font, this.button.ClientRectangle,
                this.button.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            this.button.Click += (s, e) =>
            {
                this.Browsing = true;
                try { this.OnBrowseButtonClick(EventArgs.Empty); }
                finally { this.Browsing = false; }
                this.BrowseDone?.Invoke(this, EventArgs.Empty);
            };
        }

        public event KeyEventHandler KeyUp;
        internal event EventHandler BrowseDone;
        internal bool Browsing { get; private set; }
        Control IHostedElement.Control { get { return this.panel; } }

        public string Value
        {
            get { return this.box.Text; }
            set { this.box.Text = value ?? string.Empty; }
        }

        public BrowseEditorDialogType DialogType { get; set; }

        public bool ReadOnly
        {
            get { return this.box.ReadOnly; }
            set { this.box.ReadOnly = value; }
        }

        /// <summary>Opens the file or folder dialog of DialogType and puts the chosen path into Value.</summary>
        protected virtual void OnBrowseButtonClick(EventArgs e)
        {
            if (this.DialogType == BrowseEditorDialogType.FolderBrowseDialog)
            {
                using (var dialog = new FolderBrowserDialog { SelectedPath = this.Value })
                {
                    if (dialog.ShowDialog() == DialogResult.OK) this.Value = dialog.SelectedPath;
                }
            }
            else
            {
                using (var dialog = new OpenFileDialog { FileName = this.Value, CheckFileExists = false })
                {
                    if (dialog.ShowDialog() == DialogResult.OK) this.Value = dialog.FileName;
                }
            }
        }
    }
}
