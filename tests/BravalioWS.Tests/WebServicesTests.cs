/*
 * Tests the Web Services node of the snap-in in the console. Each test creates services through
 * ServiceInstaller on the IIS sites Machine writes, loads the snap-in with the trial chosen, and
 * drives tree selection, the actions pane and the dialogs through Machine's helpers. It then
 * checks the listed URLs, the result rows, the service's web.config or the log file named by
 * EXPLORER_LOG. Services at site position 2 are expected at ":8080", the first binding of "Second
 * Site".
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MelvoTro;
using Microsoft.ManagementConsole;
using Xunit;

namespace BravalioWS.Tests
{
    public class WebServicesTests : Machine
    {
        const string WebServices = "Application Edition\\Web Services";

        /// <summary>
        /// The texts of the selected tree node's children, which under Web Services are the service
        /// URLs.
        /// </summary>
        static string[] Listed(ConsoleWindow window)
        {
            return Tree(window).SelectedNode.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        /// <summary>
        /// Each result row as its name, its first sub-item and its image index, such as {"Web
        /// Site", "Default Web Site", "9"}.
        /// </summary>
        static string[][] Rows(ConsoleWindow window)
        {
            return Results(window).Items.Cast<ListViewItem>()
                .Select(i => new[] { i.Text, i.SubItems[1].Text, i.ImageIndex.ToString() }).ToArray();
        }

        /// <summary>The console with the listed service selected, after Refresh on Web Services.</summary>
        ConsoleWindow ShowService(string url)
        {
            ConsoleWindow window = Show(LoadSnapIn());
            Select(window, WebServices);
            // Web Services starts with no children and only Refresh fills it, so the service node
            // cannot be selected before this.
            Act(window, "Refresh");
            Select(window, WebServices + "\\" + url);
            return window;
        }

        [Fact]
        public void RefreshListsTheServicesWithFolderAndVirtualDirectoryInLogicalOrder()
        {
            CreateService(1, "ApplicatiWS10");
            CreateService(1, "ApplicatiWS2");
            CreateService(1, "ApplicatiWS3");
            // ApplicatiWS3 loses its folder, and ApplicatiWS4 gets a folder and a registry entry
            // but no virtual directory: neither is expected in the list.
            Directory.Delete(Home1 + "/Bravalio/ApplicatiWS3", true);
            Directory.CreateDirectory(Home1 + "/Bravalio/ApplicatiWS4");
            Registry.LocalMachine.CreateSubKey(SitesKey).CreateSubKey("/Bravalio/ApplicatiWS4");
            CreateService(2, "ApplicatiWS1");

            using (ConsoleWindow window = Show(LoadSnapIn()))
            {
                Select(window, WebServices);
                Assert.Empty(Listed(window));
                Act(window, "Refresh");
                // A second Refresh must not add the services again; the expected list has three
                // entries.
                Act(window, "Refresh");

                // Logical order puts ApplicatiWS2 before ApplicatiWS10, and the port-80 URLs
                // before the ":8080" one, because right after "localhost" '/' sorts below ':'.
                Assert.Equal(new[] { Url("", "ApplicatiWS2"), Url("", "ApplicatiWS10"), Url(":8080", "ApplicatiWS1") }, Listed(window));
            }
        }

        [Fact]
        public void ConfigurationSettingsReadsTheSettingsAndUpdateWritesThemButCancelDoesNot()
        {
            CreateService(1, "ApplicatiWS1");
            SetSetting("ApplicatiWS1", "LogErrors", "TRUE");
            SetSetting("ApplicatiWS1", "PSAddress", "ps1");
            using (ConsoleWindow window = ShowService(Url("", "ApplicatiWS1")))
            {
                Answer(delegate { Act(window, "&Configuration Settings"); }, new Dialogs().On<ConfigurationForm>(delegate(ConfigurationForm f)
                {
                    // "80" and "" come from the ctxPort and codeBaseUrl that CreateService sets;
                    // "ps1" comes from SetSetting.
                    Assert.Equal(new[] { "ps1", "80", "" }, new[] { "psAddressValue", "ctxPortValue", "CodeBaseValue" }.Select(n => Find<TextBox>(f, n).Text));
                    Assert.True(Find<CheckBox>(f, "logErrors").Checked);
                    Assert.False(Find<CheckBox>(f, "logInfo").Checked);
                    Find<TextBox>(f, "psAddressValue").Text = "ps2";
                    Find<TextBox>(f, "ctxPortValue").Text = "8081";
                    Find<TextBox>(f, "CodeBaseValue").Text = "http://codebase/";
                    Find<CheckBox>(f, "logErrors").Checked = false;
                    Find<CheckBox>(f, "logInfo").Checked = true;
                    Find<Button>(f, "updateBtn").PerformClick();
                }));
                // A snapshot after Update, to show that Cancel in the second dialog writes
                // nothing.
                string updated = File.ReadAllText(Home1 + "/Bravalio/ApplicatiWS1/web.config");
                Answer(delegate { Act(window, "&Configuration Settings"); }, new Dialogs().On<ConfigurationForm>(delegate(ConfigurationForm f)
                {
                    Find<TextBox>(f, "psAddressValue").Text = "ps3";
                    Find<Button>(f, "cancelBtn").PerformClick();
                }));

                // The check boxes are written as "False" and "True".
                Assert.Equal(new[] { "ps2", "8081", "http://codebase/", "False", "True" },
                    new[] { "PSAddress", "CTXXMLPort", "CodeBaseUrl", "LogErrors", "LogInfo" }.Select(k => Setting("ApplicatiWS1", k)));
                Assert.Equal(updated, File.ReadAllText(Home1 + "/Bravalio/ApplicatiWS1/web.config"));
            }
        }

        /// <summary>web.config loses a key while the form is open, so Update fails; the key is
        /// put back before the view is shown again.</summary>
        [Fact]
        public void ConfigurationSettingsShowAFailedUpdateAndKeepTheFormOpen()
        {
            CreateService(1, "ApplicatiWS1");
            string config = Home1 + "/Bravalio/ApplicatiWS1/web.config";
            string original = File.ReadAllText(config);
            bool open = false, unchanged = false;
            using (ConsoleWindow window = ShowService(Url("", "ApplicatiWS1")))
                Answer(delegate { Act(window, "&Configuration Settings"); }, new Dialogs().On<ConfigurationForm>(delegate(ConfigurationForm f)
                {
                    // Renaming the CTXXMLPort key leaves Update one setting it cannot find.
                    File.WriteAllText(config, original.Replace("key=\"CTXXMLPort\"", "key=\"OldPort\""));
                    // Without clearing Mono's cached configurations Update would still see the
                    // file as it was.
                    ForgetConfigurations();
                    string changed = File.ReadAllText(config);
                    Find<TextBox>(f, "psAddressValue").Text = "ps2";
                    Find<Button>(f, "updateBtn").PerformClick();
                    // Read before Cancel: the form must still be up, not closed with OK, after the
                    // failed Update.
                    open = f.Visible && f.DialogResult != DialogResult.OK;
                    unchanged = File.ReadAllText(config) == changed;
                    File.WriteAllText(config, original);
                    ForgetConfigurations();
                    Find<Button>(f, "cancelBtn").PerformClick();
                }));

            Assert.True(open);
            Assert.True(unchanged);
            // The failure is reported in a message box, the last one recorded.
            Assert.StartsWith("Web Service Configuration Settings: The configuration settings could not be updated.", Messages.Last());
        }

        [Fact]
        public void PropertiesShowTheSevenSettingsAndRereadThemWhenShownAgain()
        {
            CreateService(1, "ApplicatiWS1");
            SetSetting("ApplicatiWS1", "CodeBaseUrl", "http://codebase/");
            SetSetting("ApplicatiWS1", "LogInfo", "true");
            using (ConsoleWindow window = ShowService(Url("", "ApplicatiWS1")))
            {
                // The Log Errors icon follows its value, 3 for False here and 4 for True after the
                // Update below; "Not Specified" stands for an empty server address, and "true" is
                // shown as written in web.config.
                Assert.Equal(new[]
                {
                    new[] { "Web Site", "Default Web Site", "9" },
                    new[] { "Server Address", "Not Specified", "8" },
                    new[] { "Citrix XML Port", "80", "10" },
                    new[] { "CodeBase URL", "http://codebase/", "7" },
                    new[] { "Security Settings", "Default Security", "6" },
                    new[] { "Log Errors", "False", "3" },
                    new[] { "Log Information", "true", "5" }
                }, Rows(window));

                Answer(delegate { Act(window, "&Configuration Settings"); }, new Dialogs().On<ConfigurationForm>(delegate(ConfigurationForm f)
                {
                    Find<TextBox>(f, "psAddressValue").Text = "ps2";
                    Find<CheckBox>(f, "logErrors").Checked = true;
                    Find<Button>(f, "updateBtn").PerformClick();
                }));
                // Selecting away and back shows the service's view again, which is when its
                // settings are expected to be reread.
                Select(window, WebServices);
                Select(window, WebServices + "\\" + Url("", "ApplicatiWS1"));

                // The empty server address now reads "ps2" from the Update.
                Assert.Equal(new[] { "Server Address", "ps2", "8" }, Rows(window)[1]);
                Assert.Equal(new[] { "Log Errors", "True", "4" }, Rows(window)[5]);
            }
        }

        [Fact]
        public void BrowseHandsExplorerTheServiceUrl()
        {
            CreateService(2, "ApplicatiWS1");
            using (ConsoleWindow window = ShowService(Url(":8080", "ApplicatiWS1")))
            {
                Act(window, "&Browse");
                // Browse starts a process that writes the log on its own, so this polls up to 100
                // times 100 ms; the extra 200 ms lets the write finish.
                for (int i = 0; i < 100 && !File.Exists(Root + "/explorer.log"); i++)
                    Thread.Sleep(100);
                Thread.Sleep(200);

                // Exactly the service URL, as one line.
                Assert.Equal(Url(":8080", "ApplicatiWS1") + "\n", File.ReadAllText(Root + "/explorer.log"));
            }
        }
    }
}
