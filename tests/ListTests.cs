/*
 * Tests the entry list of uscGroups against the entries of the running test service. The tests
 * assume that service has four visible entries, a hidden one whose name starts with Legacy,
 * versions 1.0 and 2.0, and one entry in the Operations category. Field and Call reach private
 * members by reflection, and Rows reads the rows of the inner WinForms ListView that RadListView
 * hosts, so the checks see the order and grouping the user would see.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using Xunit;

namespace ZENMETRA.Services.Settings.ControlPanel.Tests
{
    /// <summary>The entry list of uscGroups: start, sort, group, filter and view switch.</summary>
    [Collection("service")]
    public class ListTests
    {
        /// <summary>
        /// Finds only non-public instance fields declared on the owner's own runtime type, matched
        /// by exact name, and casts the value to T.
        /// </summary>
        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Invokes a non-public instance method; click handlers are called with a null sender and
        /// EventArgs.Empty.
        /// </summary>
        internal static void Call(object owner, string name, params object[] args)
        {
            owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>The rows the list shows, in display order, as "name|group|version".</summary>
        internal static List<string> Rows(uscGroups list)
        {
            // Controls[0] is the WinForms ListView that draws the RadListView; each row's Tag
            // holds the RadListView data item whose indexer gives the column values.
            var view = (ListView)Field<RadListView>(list, "lwSettingsMenu").Controls[0];
            return view.Items.Cast<ListViewItem>()
                .Select(r => (ListViewDataItem)r.Tag)
                .Select(i => i["Name"] + "|" + i["Group"] + "|" + i["Version"]).ToList();
        }

        [Fact]
        public void MainWindowListsTheVisibleEntriesOfTheService()
        {
            using (var form = Program.CreateMainForm())
            {
                var list = form.Controls.OfType<uscGroups>().Single();
                Assert.Equal(DockStyle.Fill, list.Dock);
                var rows = Rows(list);
                // Only visible entries are listed, four in the test data, and the Legacy entry is
                // not one of them.
                Assert.Equal(4, rows.Count);
                Assert.Contains("Billing Service|Finance|1.0", rows);
                Assert.DoesNotContain(rows, r => r.StartsWith("Legacy"));
            }
        }

        [Fact]
        public void UnreachableServiceShowsTheErrorAndTheListKeepsItsEntries()
        {
            using (var list = new uscGroups())
            {
                // The address is saved so that finally can restore it; the settings client reads
                // this variable before any configuration, and port 1 is expected to refuse the
                // connection.
                var address = System.Environment.GetEnvironmentVariable("SETTINGS_SERVICE_ADDRESS");
                System.Environment.SetEnvironmentVariable("SETTINGS_SERVICE_ADDRESS", "http://127.0.0.1:1/");
                try
                {
                    using (var closer = new ModalCloser())
                    {
                        // A failed reload should show exactly one message and keep the four rows
                        // already loaded.
                        Call(list, "cbbRefresh_Click", null, System.EventArgs.Empty);
                        Assert.Single(closer.Texts);
                    }
                    Assert.Equal(4, Rows(list).Count);
                    // The closer is created first because a new uscGroups loads in its
                    // constructor, whose failure message must be caught while the list stays
                    // empty.
                    using (var closer = new ModalCloser())
                    using (var empty = new uscGroups())
                    {
                        Assert.NotEmpty(closer.Texts);
                        Assert.Empty(Rows(empty));
                    }
                }
                finally
                {
                    System.Environment.SetEnvironmentVariable("SETTINGS_SERVICE_ADDRESS", address);
                }
            }
        }

        [Fact]
        public void DetailSearchAsksTheServiceAndRefreshShowsAllAgain()
        {
            using (var list = new uscGroups())
            {
                // The padded lower-case text still finds only "Report Server", so the search text
                // is expected to be trimmed and matched without regard to case.
                using (new ModalCloser(DialogResult.OK, f => f is Forms.DetailSearchForm, f => ((Forms.DetailSearchForm)f).txtName.Text = " report "))
                {
                    Call(list, "cbbDetailSearch_Click", null, System.EventArgs.Empty);
                }
                Assert.Equal(new[] { "Report Server|Operations|1.0" }, Rows(list));
                // Refresh drops the search and loads all four entries again.
                Call(list, "cbbRefresh_Click", null, System.EventArgs.Empty);
                Assert.Equal(4, Rows(list).Count);
            }
        }

        [Fact]
        public void SortDropDownAndColumnHeaderSortTheListAndStayInStep()
        {
            using (var list = new uscGroups())
            {
                // Grouping is switched off so the rows come in plain sort order.
                Field<CommandBarDropDownList>(list, "commandBarDropDownGroup").SelectedIndex = 0; // no grouping
                var bySort = Field<CommandBarDropDownList>(list, "commandBarDropDownSort");
                bySort.SelectedIndex = 2; // Version
                var versions = Rows(list).Select(r => r.Split('|')[2]).ToList();
                // The version column must already be in ascending order.
                Assert.Equal(versions.OrderBy(v => v).ToList(), versions);

                var listView = Field<RadListView>(list, "lwSettingsMenu");
                // The drop-down follows the list's sort descriptors: with none it returns to index
                // 0, and a Group sort, as from a header click, selects index 3.
                listView.SortDescriptors.Clear();
                Assert.Equal(0, bySort.SelectedIndex);
                listView.SortDescriptors.Add(new Telerik.WinControls.Data.SortDescriptor("Group", System.ComponentModel.ListSortDirection.Ascending));
                Assert.Equal(3, bySort.SelectedIndex); // Category follows the header click
            }
        }

        [Fact]
        public void GroupDropDownGroupsByCategoryOrVersion()
        {
            using (var list = new uscGroups())
            {
                var view = (ListView)Field<RadListView>(list, "lwSettingsMenu").Controls[0];
                var group = Field<CommandBarDropDownList>(list, "commandBarDropDownGroup");
                // Grouping by version gives one group for each version in the data, 1.0 and 2.0.
                group.SelectedIndex = 2; // Version
                Assert.Equal(new[] { "1.0", "2.0" }, view.Items.Cast<ListViewItem>().Select(r => r.Group.Header).Distinct().OrderBy(h => h));
                group.SelectedIndex = 0; // None
                // With grouping off, no row belongs to a group.
                Assert.All(view.Items.Cast<ListViewItem>(), r => Assert.Null(r.Group));
            }
        }

        [Fact]
        public void FilterBoxKeepsEntriesWhoseNameVersionOrCategoryHoldTheText()
        {
            using (var list = new uscGroups())
            {
                var filter = Field<CommandBarTextBox>(list, "txtFilter");
                // "operat" matches only the Operations category, whatever its case.
                filter.Text = "operat"; // a category, any case
                Assert.Equal(new[] { "Report Server|Operations|1.0" }, Rows(list));
                // "2.0" is matched against the version, so every remaining row has version 2.0.
                filter.Text = "2.0";
                Assert.All(Rows(list), r => Assert.EndsWith("|2.0", r));
                // An empty filter shows all four entries again.
                filter.Text = string.Empty;
                Assert.Equal(4, Rows(list).Count);
            }
        }

        [Fact]
        public void ViewButtonsActAsOneRadioGroup()
        {
            using (var list = new uscGroups())
            {
                var listView = Field<RadListView>(list, "lwSettingsMenu");
                var details = Field<CommandBarToggleButton>(list, "btnDetailView");
                var icons = Field<CommandBarToggleButton>(list, "btnIconView");
                // Switching details on changes the view, turns the icon button off and sets the
                // inner ListView to Details.
                details.ToggleState = ToggleState.On;
                Assert.Equal(ListViewType.DetailsView, listView.ViewType);
                Assert.Equal(ToggleState.Off, icons.ToggleState);
                Assert.Equal(View.Details, ((ListView)listView.Controls[0]).View);

                details.PerformClick(); // the active button cannot be switched off
                Assert.Equal(ToggleState.On, details.ToggleState);

                // Choosing icons switches the view and turns the details button off, so only one
                // button is on at a time.
                icons.PerformClick();
                Assert.Equal(ListViewType.IconsView, listView.ViewType);
                Assert.Equal(ToggleState.Off, details.ToggleState);

                details.PerformClick();
                Call(list, "cbbRefresh_Click", null, System.EventArgs.Empty); // a reload keeps the chosen view
                Assert.Equal(ToggleState.On, details.ToggleState);
                // After the reload in details view, every item puts its image before its text.
                Assert.All(listView.Items, i => Assert.Equal(System.Windows.Forms.TextImageRelation.ImageBeforeText, i.TextImageRelation));
            }
        }
    }
}
