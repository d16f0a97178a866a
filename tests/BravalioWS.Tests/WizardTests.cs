/*
 * Drives the New Web Service wizard through a console window whose snap-in root holds a single
 * licensed Web Services node, then checks what the wizard left behind: files, settings, directory
 * entries, keys, tree nodes and messages. Each test starts with ShowLicensedNode and opens the
 * wizard with RunWizard. Its delegate steps through the pages with Header and Next, and the test
 * asserts once the wizard returns. The cases cover a full create, advanced security with a policy,
 * validation and cancel, a failed copy, and how the next service number is picked.
 */
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using MelvoTro;
using Microsoft.ManagementConsole;
using Xunit;

namespace BravalioWS.Tests
{
    public class WizardTests : Machine
    {
        /// <summary>
        /// The backslash separates the parent and child node names in the path that Select walks.
        /// </summary>
        const string WebServices = "Application Edition\\Web Services";
        /// <summary>
        /// Expected folder of the first service created under Home1; later tests check that it is
        /// absent after a cancel or a failure.
        /// </summary>
        static readonly string Service1 = Home1 + "/Bravalio/ApplicatiWS1";

        /// <summary>
        /// New Web Service sits behind the licence check, so the test begins behind it: the console
        /// shows the node that a licensed load builds.
        /// </summary>
        ConsoleWindow ShowLicensedNode()
        {
            BravalioWSSnapIn snapIn = LoadSnapIn();
            // Clearing first makes the added node the root's only child, so Select on WebServices
            // finds exactly the node built here.
            snapIn.RootNode.Children.Clear();
            snapIn.RootNode.Children.Add(new BravalioWSSnapIn.WebServices(true));
            // The snap-in has to be shown before Select, because selection works on the window.
            ConsoleWindow window = Show(snapIn);
            Select(window, WebServices);
            return window;
        }

        void RunWizard(ConsoleWindow window, System.Action<NewWebService> answer)
        {
            // The wizard is opened by the menu action inside the delegate, and the Dialogs handler
            // passes the NewWebService form to answer; the ampersand is the action's mnemonic as
            // it appears in its text.
            Answer(delegate { Act(window, "&New Web Service"); }, new Dialogs().On(answer));
        }

        static string Header(NewWebService f)
        {
            // The title label's text is how the tests tell which page is current.
            return Find<Label>(f, "titleLabel").Text;
        }

        static void Next(NewWebService f)
        {
            // On the summary page this click finishes the wizard, which is why three clicks create
            // a service.
            Find<Button>(f, "nextBtn").PerformClick();
        }

        static string[] Files(string folder)
        {
            // Stripping the folder prefix keeps the leading separator, so "/t/App_Code/Service.cs"
            // under "/t" becomes "/App_Code/Service.cs"; sorting makes two trees comparable
            // whatever order enumeration returns.
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(p => p.Substring(folder.Length)).OrderBy(p => p).ToArray();
        }

        [Fact]
        public void NewWebServiceCreatesTheServiceWithTheValuesEntered()
        {
            using (ConsoleWindow window = ShowLicensedNode())
            {
                // The pages run settings, security, summary; the third Next finishes.
                RunWizard(window, delegate(NewWebService f)
                {
                    Assert.Equal("Web Service Settings", Header(f));
                    Find<TextBox>(f, "ServerAddress").Text = "ps.local";
                    Find<TextBox>(f, "CtxPort").Text = "8080";
                    Find<TextBox>(f, "CodeBaseUrl").Text = "http://codebase/";
                    Find<CheckBox>(f, "LogInfo").Checked = true;
                    Next(f);
                    Assert.Equal("Security Settings", Header(f));
                    Next(f);
                    Assert.Equal("New Web Service Summary", Header(f));
                    Next(f);
                });

                string template = Repo + "/src/InstallRoot/Web Services";
                // With default security, the service folder must hold the template's exact file
                // list and an unchanged Service.cs.
                Assert.Equal(Files(template), Files(Service1));
                Assert.Equal(File.ReadAllText(template + "/App_Code/Service.cs"), File.ReadAllText(Service1 + "/App_Code/Service.cs"));
                // Keys are read in order; LogErrors and Secure stay False because neither was
                // touched.
                Assert.Equal(new[] { "ps.local", "8080", "http://codebase/", "False", "True", "False" },
                    new[] { "PSAddress", "CTXXMLPort", "CodeBaseUrl", "LogErrors", "LogInfo", "Secure" }.Select(k => Setting("ApplicatiWS1", k)));
                Assert.Equal("Bravalio/ApplicatiWS1", new DirectoryEntry("IIS://localhost/W3SVC/1/Root").Children.Find("Bravalio/ApplicatiWS1", "IIsWebVirtualDir").Name);
                // Exactly one site key must exist after one create.
                Assert.Equal(new[] { "/Bravalio/ApplicatiWS1" }, Registry.LocalMachine.OpenSubKey(SitesKey).GetSubKeyNames());
                // The new service appears as the only child of the selected node.
                Assert.Equal(new[] { Url("", "ApplicatiWS1") }, Tree(window).SelectedNode.Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        [Fact]
        public void AdvancedSecurityInstallsTheSecureFilesWithThePolicy()
        {
            using (ConsoleWindow window = ShowLicensedNode())
            {
                RunWizard(window, delegate(NewWebService f)
                {
                    // The first Next leaves the settings page at its defaults.
                    Next(f);
                    Find<RadioButton>(f, "SecureBtn").Checked = true;
                    Find<TextBox>(f, "PolicyName").Text = "CitrixPolicy";
                    Find<TextBox>(f, "PolicyFile").Text = "/etc/policy.config";
                    Next(f);
                    Next(f);
                });
            }

            XmlDocument config = new XmlDocument();
            config.Load(Service1 + "/web.config");
            // The policy file entered on the security page must reach web.config.
            Assert.Equal("/etc/policy.config", config.SelectSingleNode("//policy/@fileName").Value);
            Assert.Equal(new[] { "True", "CitrixPolicy" }, new[] { "Secure", "PolicyName" }.Select(k => Setting("ApplicatiWS1", k)));
            string service = File.ReadAllText(Service1 + "/App_Code/Service.cs");
            Assert.Contains("[Policy(\"CitrixPolicy\")]", service);
            // The template's MyPolicy text must not remain once the entered policy name is written
            // in.
            Assert.DoesNotContain("MyPolicy", service);
        }

        [Fact]
        public void TheWizardKeepsAdvancedSecurityWithoutPolicyAndSummarizesEmptyValuesAndCancelCreatesNothing()
        {
            DialogResult result = DialogResult.None;
            using (ConsoleWindow window = ShowLicensedNode())
            {
                RunWizard(window, delegate(NewWebService f)
                {
                    Next(f);
                    Find<RadioButton>(f, "SecureBtn").Checked = true;
                    // Advanced security without a policy name and file keeps the wizard on the
                    // security page; the warning is checked after the wizard closes.
                    Next(f);
                    Assert.Equal("Security Settings", Header(f));
                    Find<RadioButton>(f, "UnsecureBtn").Checked = true;
                    Next(f);
                    // Empty server address and code base are summarized as Not Specified.
                    Assert.Equal(new[] { "Not Specified", "Not Specified" }, new[] { "serverAddressData", "CodeBaseData" }.Select(n => Find<Label>(f, n).Text));
                    Find<Button>(f, "cancelBtn").PerformClick();
                    result = f.DialogResult;
                });
            }

            // Messages containing "expired" are excluded, leaving exactly one: the policy warning,
            // including its trailing space.
            Assert.Equal(new[] { "Missing Policy Information: For advanced security settings, policy name and file are required " }, Messages.Where(m => !m.Contains("expired")));
            Assert.Equal(DialogResult.Cancel, result);
            // Cancel must leave no Bravalio folder under Home1.
            Assert.False(Directory.Exists(Home1 + "/Bravalio"));
        }

        /// <summary>The install root has moved, so the service's files cannot be copied.</summary>
        [Fact]
        public void AServiceThatCannotBeCreatedIsShownAndNotRecorded()
        {
            DialogResult result = DialogResult.None;
            using (ConsoleWindow window = ShowLicensedNode())
            {
                // Pointing InstallRoot at a moved folder before the wizard runs is what makes the
                // copy fail.
                Registry.LocalMachine.CreateSubKey(@"Software\Bravalio\WebServices\Application\2.0").SetValue("InstallRoot", Root + "/moved/");
                RunWizard(window, delegate(NewWebService f)
                {
                    Next(f);
                    Next(f);
                    Next(f);
                    // The result is read while the summary page is still showing, before Close.
                    result = f.DialogResult;
                    Assert.Equal("New Web Service Summary", Header(f));
                    f.Close();
                });
                // A failed create adds no child node.
                Assert.Empty(Tree(window).SelectedNode.Nodes);
            }

            Assert.StartsWith("New Web Service: The web service could not be created.", Messages.Last());
            Assert.NotEqual(DialogResult.OK, result);
            Assert.Null(Registry.LocalMachine.OpenSubKey(SitesKey));
            // Find throws because no virtual directory was made.
            Assert.Throws<System.Runtime.InteropServices.COMException>(() => new DirectoryEntry("IIS://localhost/W3SVC/1/Root").Children.Find("Bravalio/ApplicatiWS1", "IIsWebVirtualDir"));
        }

        /// <summary>The wizard's site is chosen after the serial, so a name on any site counts.</summary>
        [Fact]
        public void TheNextSerialReusesTheNumberOfAServiceWhoseFolderIsGone()
        {
            // Services 1 to 3 are on site 1 and service 4 on site 2; because the serial counts
            // names on every site, the first run gets 5.
            CreateService(1, "ApplicatiWS1");
            CreateService(1, "ApplicatiWS2");
            CreateService(1, "ApplicatiWS3");
            CreateService(2, "ApplicatiWS4");
            string[] paths = new string[2];
            using (ConsoleWindow window = ShowLicensedNode())
            {
                // iisPath is already set when the form opens, so the wizard is closed without
                // creating anything.
                RunWizard(window, delegate(NewWebService f) { paths[0] = f.iisPath; f.Close(); });
                Directory.Delete(Home1 + "/Bravalio/ApplicatiWS2", true);
                // After the ApplicatiWS2 folder is deleted and the view refreshed, number 2 is
                // free again and the second run reuses it.
                Act(window, "Refresh");
                RunWizard(window, delegate(NewWebService f) { paths[1] = f.iisPath; f.Close(); });
            }

            Assert.Equal(new[] { "/Bravalio/ApplicatiWS5", "/Bravalio/ApplicatiWS2" }, paths);
        }
    }
}
