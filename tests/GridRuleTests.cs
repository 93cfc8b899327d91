/*
 * Checks the grid rules that RadPropertyGridEventManager's handlers add to a RadPropertyGrid.
 * Number limits come from MinValue/MaxValue or NSetting and are clamped and named in tooltips; a
 * DynamicValidation script can reject a value and put the old one back. CheckAllProp checks the
 * edited items again, and a unique array refuses duplicates. xUnit builds a new class instance for
 * each test, so every test starts from fresh defaults.
 */
using System;
using System.ComponentModel;
using Telerik.WinControls.UI;
using Xunit;
using ZENMETRA.Common.Types.Settings;
using ZENMETRA.Service.Settings.Customs;
using ZENMETRA.Services.Settings.ControlPanel.Managers;
using ZENMETRA.Services.Settings.Shared;

namespace ZENMETRA.Services.Settings.ControlPanel.Tests
{
    /// <summary>
    /// One property for each kind of rule, with defaults that the tests treat as the old values.
    /// </summary>
    public class RuleSettings
    {
        /// <summary>
        /// The grid is expected to show this description without its leading #1# marker, as the
        /// first test asserts.
        /// </summary>
        [DisplayName("Retry count"), Description("#1# How often a failed call is retried (0 to 10).")]
        [MinValue(0), MaxValue(10)]
        public int RetryCount { get; set; } = 3;

        /// <summary>
        /// The same kind of limits given through NSetting instead of separate attributes.
        /// </summary>
        [NSetting(MinValue = 0, MaxValue = 100)]
        public int CacheSizePercent { get; set; } = 50;

        /// <summary>
        /// The C# text in the attribute is run on each commit: 31 gives 31 % 5 = 1 and throws,
        /// while 35 and 10 pass.
        /// </summary>
        [DynamicValidation("if (TimeoutSeconds % 5 != 0) throw new Exception(\"Timeout must be a multiple of 5\");")]
        public int TimeoutSeconds { get; set; } = 30;

        /// <summary>
        /// Nullable, so clearing it to null must not trip the 1 to 50 limits.
        /// </summary>
        [MinValue(1), MaxValue(50)]
        public int? PoolSize { get; set; } = 5;

        /// <summary>
        /// Marks the array as one whose items must not repeat.
        /// </summary>
        [UniqueCollectionValute("")]
        public string[] AllowedHosts { get; set; } = { "a", "b" };
    }

    /// <summary>The grid rules, through RadPropertyGridEventManager's handlers.</summary>
    [Collection("service")]
    public class GridRuleTests
    {
        private readonly RuleSettings settings = new RuleSettings();
        private readonly RadPropertyGrid grid = new RadPropertyGrid();

        public GridRuleTests()
        {
            // Attaches the rule handlers before any object is shown in the grid.
            this.grid.InitializePropertyGrid();
            this.grid.SelectedObject = this.settings;
        }

        private PropertyGridTableElement Table => this.grid.PropertyGridElement.PropertyTableElement;

        [Fact]
        public void NumberPastItsLimitIsClampedAndItsTooltipNamesTheLimits()
        {
            var cache = this.grid.Items["CacheSizePercent"]; // NSetting limits
            Assert.Equal("Minimum value : 0" + Environment.NewLine + "Maximum value : 100", cache.ToolTipText);
            // 500 is above the NSetting maximum of 100, so 100 is stored.
            this.Table.CommitValue(cache, 500);
            Assert.Equal(100, this.settings.CacheSizePercent);

            // -4 is below MinValue(0), so 0 is stored.
            this.Table.CommitValue(this.grid.Items["RetryCount"], -4); // MinValue / MaxValue attributes
            Assert.Equal(0, this.settings.RetryCount);
            Assert.Equal("Retry count", this.grid.Items["RetryCount"].Label);
            Assert.Equal("How often a failed call is retried (0 to 10).", this.grid.Items["RetryCount"].Description);

            this.Table.CommitValue(this.grid.Items["PoolSize"], null); // a cleared nullable number has no limit to break
            Assert.Null(this.settings.PoolSize);
        }

        [Fact]
        public void FailingScriptShowsItsErrorAndPutsTheOldValueBack()
        {
            var timeout = this.grid.Items["TimeoutSeconds"];
            using (var closer = new ModalCloser())
            {
                // 31 fails the script, so the message is shown and TimeoutSeconds keeps its
                // default of 30.
                this.Table.CommitValue(timeout, 31);
                Assert.Equal(30, this.settings.TimeoutSeconds);
                Assert.Contains(closer.Texts, t => t.Contains("Timeout must be a multiple of 5"));
            }
            this.Table.CommitValue(timeout, 35);
            Assert.Equal(35, this.settings.TimeoutSeconds);
        }

        [Fact]
        public void OkChecksEveryEditedItemAgain()
        {
            var timeout = this.grid.Items["TimeoutSeconds"];
            // Nothing has been edited yet, so there is nothing to fail.
            Assert.True(this.grid.CheckAllProp()); // nothing edited yet
            this.Table.SelectedGridItem = timeout;
            // Opening and cancelling an editor marks TimeoutSeconds as edited without committing a
            // value.
            this.grid.BeginEdit();
            this.grid.CancelEdit();
            // Set past the grid: 12 % 5 = 2, so the check on OK must fail, while 10 below passes.
            this.settings.TimeoutSeconds = 12;
            using (var closer = new ModalCloser())
            {
                Assert.False(this.grid.CheckAllProp());
            }
            this.settings.TimeoutSeconds = 10;
            Assert.True(this.grid.CheckAllProp());
        }

        [Fact]
        public void GridWithNoObjectTakesANewOneWithItsOwnChecks()
        {
            // Clearing the object and selecting another one must give the new object the same
            // rules.
            this.grid.SelectedObject = null;
            var other = new RuleSettings();
            this.grid.SelectedObject = other;
            // 40 is a multiple of 5, so the script lets it through to the new object.
            this.Table.CommitValue(this.grid.Items["TimeoutSeconds"], 40);
            Assert.Equal(40, other.TimeoutSeconds);
        }

        [Fact]
        public void DuplicateInUniqueArrayGoesBack()
        {
            // The grid item for the array's second element, "b".
            var second = this.grid.Items["AllowedHosts"].GridItems[1];
            // "a" repeats the first element, so the commit is undone; "c" below is new and is
            // kept.
            this.Table.CommitValue(second, "a");
            Assert.Equal(new[] { "a", "b" }, this.settings.AllowedHosts);
            this.Table.CommitValue(second, "c");
            Assert.Equal(new[] { "a", "c" }, this.settings.AllowedHosts);
        }
    }
}
