// Stand-in for Telerik UI for WinForms: form, button, text box, label, message box and split
// container, each a thin layer over the System.Windows.Forms control of the same kind.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI.Docking;

namespace Telerik.WinControls
{
    /// <summary>The root element of a control; it only stores what designer code sets.</summary>
    public class RootRadElement : RadElement
    {
        public bool ApplyShapeToControl { get; set; }
    }

    public enum RadMessageIcon { None, Info, Question, Exclamation, Error }

    /// <summary>Shows a WinForms message box with the icon that matches the RadMessageIcon.</summary>
    public static class RadMessageBox
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            return Show(owner, text, caption, MessageBoxButtons.OK, RadMessageIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
        {
            return Show(null, text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
        {
            MessageBoxIcon boxIcon;
            switch (icon)
            {
                case RadMessageIcon.Info: boxIcon = MessageBoxIcon.Information; break;
                case RadMessageIcon.Question: boxIcon = MessageBoxIcon.Question; break;
                case RadMessageIcon.Exclamation: boxIcon = MessageBoxIcon.Exclamation; break;
                case RadMessageIcon.Error: boxIcon = MessageBoxIcon.Error; break;
                default: boxIcon = MessageBoxIcon.None; break;
            }

            // A user control as owner is replaced by its form; a control outside any form gives no owner.
            IWin32Window form = owner as Form ?? (IWin32Window)(owner as Control)?.FindForm();
            if (form == null && !(owner is Control)) form = owner;
            return form == null
                ? MessageBox.Show(text, caption, buttons, boxIcon)
                : MessageBox.Show(form, text, caption, buttons, boxIcon);
        }
    }
}

namespace Telerik.WinControls.UI
{
    public class RadForm : Form, ISupportInitialize
    {
        public string ThemeName { get; set; }
        public RootRadElement RootElement { get; } = new RootRadElement();
        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Message boxes and dialogs shown over this form are owned by it and never disposed;
            // under Mono their finalizers lay out this form, whose fonts may be finalized by then.
            foreach (var owned in this.OwnedForms)
                owned.Owner = null;
        }
    }

    public class RadButton : Button, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadTextBox : TextBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Return in a multi-line box that does not accept it is left to the form's own handlers.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Return && this.Multiline && !this.AcceptsReturn)
                e.SuppressKeyPress = true;
        }
    }

    public class RadLabel : Label, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// Stacks its SplitPanels along the orientation (Horizontal: top to bottom), SplitterWidth apart.
    /// An Absolute panel keeps its AbsoluteSize; the other panels share the rest equally.
    /// </summary>
    public class RadSplitContainer : Panel, ISupportInitialize
    {
        private Orientation orientation = Orientation.Vertical;
        private int splitterWidth = 4;

        public RootRadElement RootElement { get; } = new RootRadElement();

        public Orientation Orientation
        {
            get { return this.orientation; }
            set { this.orientation = value; this.PerformLayout(); }
        }

        public int SplitterWidth
        {
            get { return this.splitterWidth; }
            set { this.splitterWidth = value; this.PerformLayout(); }
        }

        public void BeginInit() { }
        public void EndInit() { this.PerformLayout(); }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            var panels = new List<SplitPanel>();
            foreach (Control c in this.Controls)
            {
                if (c is SplitPanel p && p.Visible) panels.Add(p);
            }
            if (panels.Count == 0) return;

            bool vertical = this.orientation == Orientation.Horizontal;
            Rectangle area = this.DisplayRectangle;
            int total = (vertical ? area.Height : area.Width) - this.splitterWidth * (panels.Count - 1);
            int fixedSize = 0, autoCount = 0;
            foreach (var p in panels)
            {
                if (p.SizeInfo.SizeMode == SplitPanelSizeMode.Absolute)
                    fixedSize += vertical ? p.SizeInfo.AbsoluteSize.Height : p.SizeInfo.AbsoluteSize.Width;
                else
                    autoCount++;
            }
            int share = autoCount == 0 ? 0 : Math.Max(0, total - fixedSize) / autoCount;
            int pos = vertical ? area.Top : area.Left;
            foreach (var p in panels)
            {
                int size = p.SizeInfo.SizeMode == SplitPanelSizeMode.Absolute
                    ? (vertical ? p.SizeInfo.AbsoluteSize.Height : p.SizeInfo.AbsoluteSize.Width)
                    : share;
                p.Bounds = vertical
                    ? new Rectangle(area.Left, pos, area.Width, size)
                    : new Rectangle(pos, area.Top, size, area.Height);
                pos += size + this.splitterWidth;
            }
        }
    }

    public class SplitPanel : Panel, ISupportInitialize
    {
        public RootRadElement RootElement { get; } = new RootRadElement();
        public SplitPanelSizeInfo SizeInfo { get; } = new SplitPanelSizeInfo();
        public void BeginInit() { }
        public void EndInit() { this.Parent?.PerformLayout(); }
    }
}

namespace Telerik.WinControls.UI.Docking
{
    public enum SplitPanelSizeMode { Auto, Absolute, Relative }

    public class SplitPanelSizeInfo
    {
        public Size AbsoluteSize { get; set; }
        public SizeF AutoSizeScale { get; set; }
        public SplitPanelSizeMode SizeMode { get; set; }
        public Size SplitterCorrection { get; set; }
    }
}
