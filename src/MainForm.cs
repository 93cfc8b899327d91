/*
 * The main window. It hosts a single uscGroups control that fills the client area. Its title is
 * translated at startup and translated again whenever that control raises a language change. When
 * the window closes, it asks the SettingsAppDomainManager singleton to release all settings
 * AppDomains.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using ZENMETRA.Common.Localization;
using ZENMETRA.Services.Settings.ControlPanel.Constants;
using ZENMETRA.Services.Settings.ControlPanel.DTOs;
using ZENMETRA.Services.Settings.ControlPanel.Enums;
using ZENMETRA.Services.Settings.ControlPanel.Forms;
using ZENMETRA.Services.Settings.ControlPanel.Managers;
using ZENMETRA.Services.Settings.ControlPanel.Resources;
using ZENMETRA.Services.Settings.Shared.Interface;

namespace ZENMETRA.Services.Settings.ControlPanel
{
    /// <summary>
    /// Handlers receive the newly selected language; MainForm subscribes to this through uscGroups.
    /// </summary>
    public delegate void ChangeCurrentCultureInfo(LanguageTypeEnum languageType);

    /// <summary>
    /// The sort and grouping choices, numbered 0 to 3 in the order they are declared.
    /// </summary>
    enum SortAndGroupType
    {
        None,
        Name,
        Version,
        Category
    }

    /// <summary>
    /// The main window: hosts the settings list and releases the settings AppDomains when it
    /// closes.
    /// </summary>
    public class MainForm : RadForm
    {
        internal uscGroups uscGroups1;

        public MainForm()
        {
            this.InitializeComponent();

            // uscGroups has applied the stored language in its constructor, so the title follows it.
            this.Text = Translator.Translate(ContentEnum.SettingsService);
            // The handler ignores its language argument and calls Translate again to refresh the
            // title.
            this.uscGroups1.OnChangeCurrentCultureInfo += language => this.Text = Translator.Translate(ContentEnum.SettingsService);
        }

        /// <summary>
        /// Runs after the window has closed, so AppDomains are released only once the settings UI
        /// is gone.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            SettingsAppDomainManager.Instance().ReleaseAllAppDomains();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.uscGroups1 = new uscGroups();
            this.SuspendLayout();
            // 
            // uscGroups1
            // 
            this.uscGroups1.Dock = DockStyle.Fill;
            this.uscGroups1.Name = "uscGroups1";
            this.uscGroups1.TabIndex = 0;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 600);
            this.Controls.Add(this.uscGroups1);
            this.Name = "MainForm";
            this.RootElement.ApplyShapeToControl = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ThemeName = StringConstants.VisualStudio2012Light;
            this.FormClosed += new FormClosedEventHandler(this.MainForm_FormClosed);
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
