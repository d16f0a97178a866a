/*
 * An MMC snap-in that, when loaded, checks and opens a license file and then builds a scope tree
 * whose root holds one node listing the web service applications found on the local IIS web sites.
 * The WebServices node lists each application whose registered name has a folder under a site's
 * home and a matching IIS virtual directory. It also keeps a shared next serial that it passes to
 * the create wizard. Each WebServiceNode carries a path and a 1-based site index into
 * ServiceInstaller.websites, and its PropertiesListView reads that pair to show appSettings values
 * from the application's web config. The image indices used by every node depend on the order in
 * which the snap-in constructor adds its images.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using Microsoft.Win32;

namespace MelvoTro
{
    /// <summary>
    /// Registers the snap-in with MMC under this GUID and these display strings; the about box
    /// takes its version and icon from the resource IDs given for ExtResources.dll.
    /// </summary>
    [SnapInSettings("{1341DAD9-DBB6-40ac-9DB4-3C1EBD21F948}",
     DisplayName = "Bravalio Web Services - Application Edition",
     Description = "Management Console for Bravalio Web Services - Application Edition Copyright© 2007 Bravalio Systems, FZE  All rights reserved. ",
     Vendor = "Bravalio Systems")]
    [SnapInAbout("ExtResources.dll", VersionId = 103, IconId = 102)]
    public class BravalioWSSnapIn : SnapIn
    {
        /// <summary>
        /// All setup runs in the constructor in this order: the first-run check, opening the
        /// license file, the image list, the root node, and then one WebServices child whose mode
        /// depends on the license check.
        /// </summary>
        public BravalioWSSnapIn()
        {
            // The key's presence means the trial dialog has already been shown; the key is created
            // only after the dialog closes, so the dialog appears only on a load where the key is
            // missing.
            RegistryKey r = Registry.LocalMachine.OpenSubKey("Software\\GaltaVia\\2.0\\");
            if (r == null)
            {
                TrialLicense tl = new TrialLicense();
                tl.ShowDialog();
                Registry.LocalMachine.CreateSubKey("Software\\GaltaVia\\2.0\\");
            }
            else
            {
                // The key is opened only to test that it exists, so it is closed at once.
                r.Close();
            }
            // The license file path is the InstallRoot value with "/LICENSE.DAT" appended, e.g. an
            // InstallRoot of C:\App gives C:\App/LICENSE.DAT.
            RegistryKey fileKey = Registry.LocalMachine.OpenSubKey("Software\\Bravalio\\WebServices\\Application\\2.0");
            string filepath = (string)fileKey.GetValue("InstallRoot");
            filepath += "/LICENSE.DAT";

            // These three calls run before any LLCheckLicenseNo call below, so the checks work
            // against the file opened here.
            CLLib.LLSetLibraryLicense("YOUR_LICENSING_LIBRARY_KEY");
            CLLib.LLSetLicenseFile(filepath);
            CLLib.LLOpenLicenseFile(false);

            base.RootNode = new ScopeNode();
            base.RootNode.DisplayName = "Application Edition";
            // The order of these Adds fixes the indices used elsewhere: 0 webservice, 1 root, 2
            // webservices, 3 logdisabled, 4 logerror, 5 logInfo, 6 security, 7 java, 8 ps, 9
            // website, 10 port. Inserting or reordering an Add shifts every later index.
            base.SmallImages.Add(Properties.Resources.webservice);

            base.SmallImages.Add(Properties.Resources.root);
            base.SmallImages.Add(Properties.Resources.webservices);

            base.SmallImages.Add(Properties.Resources.logdisabled);
            base.SmallImages.Add(Properties.Resources.logerror);
            base.SmallImages.Add(Properties.Resources.logInfo);
            base.SmallImages.Add(Properties.Resources.security);
            base.SmallImages.Add(Properties.Resources.java);
            base.SmallImages.Add(Properties.Resources.ps);
            base.SmallImages.Add(Properties.Resources.website);
            base.SmallImages.Add(Properties.Resources.port);

            // Index 1 is the root image added above.
            base.RootNode.ImageIndex = base.RootNode.SelectedImageIndex = 1;
            WebServices firstWS;
            // A nonzero result from this check leads to the expiry message and a node built
            // without the create action or listing; zero leads to the trial or registered branch.
            bool licCount = CLLib.LLCheckLicenseNo("UTR", 1, 2, 1, 8) != 0;
            if (!licCount)
            {
                bool trialLicenseNotExpired = (CLLib.LLCheckLicenseNo("T", 1, 2, 1, 8)) == 0;
                //LLCheckLicense is called with one the reserved codes (T, U, R) to find out expiry date and type    
                if (trialLicenseNotExpired)
                {
                    int day, month, year, status;
                    day = month = year = status = 0;
                    // The expiry date comes back through the ref parameters, and the days shown
                    // are its difference from today's date, e.g. an expiry seven days after today
                    // shows 7.
                    CLLib.LLGetExpiry(ref day, ref month, ref year, ref status);
                    DateTime d1 = DateTime.Now.Date;
                    DateTime d2 = new DateTime(year, month, day);
                    TimeSpan diff = d2 - d1;
                    System.Windows.Forms.MessageBox.Show("You have " + diff.TotalDays + " days remaining to use the trial version for Bravalio Web Services 2.0 - Application Edition", "Bravalio Web Services 2.0 - Application Edition", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
                else
                {
                    // The result of this call is not used; the node below is still built in full
                    // mode.
                    CLLib.LLCheckLicenseNo("R", 1, 2, 1, 8);
                }
                firstWS = new WebServices(true);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Licensing period has expired: please visit www.bravalio.com to buy Bravalio Web Services 2.0 - Application Edition", "Bravalio Web Services 2.0 - Application Edition", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                // False leaves the node with only the Add License action and no listed children.
                firstWS = new WebServices(false);
            }
            base.RootNode.Children.Add(firstWS);

        }

        /// <summary>
        /// Scope node under the root that lists the web service applications and offers the create
        /// and license actions; in full mode it fills its children when it is built and on every
        /// refresh.
        /// </summary>
        public class WebServices : ScopeNode
        {
            /// <summary>
            /// Static, so all WebServices instances share it; it is set by generateSerial after
            /// each listing and handed to the create wizard.
            /// </summary>
            private static int nextSerial = 0;
            public WebServices(bool recursive) : base(true)
            {
                base.DisplayName = "Web Services";
                base.EnabledStandardVerbs = StandardVerbs.Refresh;
                if (recursive)
                {
                    // The create action is added only in full mode, while Add License is added in
                    // both modes.
                    base.ActionsPaneItems.Add(new Microsoft.ManagementConsole.Action("&New Web Service", "Create new Web Service", -1, "create"));
                }

                base.ActionsPaneItems.Add(new Microsoft.ManagementConsole.Action("&Add License", "Add License", -1, "license"));

                base.ImageIndex = base.SelectedImageIndex = 2;
                if (recursive)
                {
                    // Any failure while listing is swallowed, which leaves the children added so
                    // far and leaves nextSerial unchanged.
                    try
                    {
                        WebServiceNode[] nodes = getWebServices();
                        if (nodes != null)
                        {
                            foreach (WebServiceNode n in nodes)
                            {
                                base.Children.Add(n);
                            }
                            nextSerial = generateSerial();

                        }
                    }
                    catch (Exception) { }
                }
            }

            //Returns the number of the newly added web service

            private int generateSerial()
            {
                // The wizard's site is chosen after the serial, so the serial must be free on every
                // site: names come from all sites, and a name's folder is looked for under each home.
                ArrayList allNames = new ArrayList();
                // Null results from getSitesFromRegistry are skipped, so a site with no registered
                // names adds nothing.
                foreach (IISWebSite site in ServiceInstaller.websites)
                {
                    String[] siteNames = ServiceInstaller.getSitesFromRegistry(site.Index);
                    if (siteNames != null)
                        allNames.AddRange(siteNames);
                }
                String[] registeredNames = (string[])allNames.ToArray(typeof(string));
                int matchCount = 0;
                int freeSerial = 0;
                Boolean found = false;

                try
                {
                    // The pattern is anchored only at the start, so a name needs the prefix
                    // followed by at least one digit from 1 to 9; for example, a name ending
                    // ApplicatiWS10 matches on its 1.
                    System.Text.RegularExpressions.Regex serialName = new System.Text.RegularExpressions.Regex("^/Bravalio/ApplicatiWS[1-9]+");

                    if ((registeredNames != null) && (registeredNames.Length > 0))
                    {

                        // The names are copied into an ArrayList only so they can be sorted with
                        // StringLogicalComparer.DefaultZeroesFirst, and that sort order decides
                        // which free name is found first.
                        ArrayList arrayList = new ArrayList();

                        foreach (string name in registeredNames)
                        {
                            arrayList.Add(name);
                        }

                        arrayList.Sort(StringLogicalComparer.DefaultZeroesFirst);
                        registeredNames = (string[])(arrayList.ToArray(typeof(string)));

                        // The first matching name whose folder exists on no site is reused.
                        // Otherwise the next serial is the match count plus one, e.g. three
                        // matches with folders present give 4.
                        foreach (String name in registeredNames)
                        {
                            if (serialName.IsMatch(name))
                            {
                                // The folder test joins each site's Home with the registered name,
                                // the same join getWebServices uses to decide whether a name is
                                // listed.
                                if (!Array.Exists(ServiceInstaller.websites, delegate(IISWebSite site) { return Directory.Exists(site.Home + name); }))
                                {
                                    found = true;
                                    // The number is the text after the last slash minus the 11
                                    // characters of ApplicatiWS, e.g. /a/ApplicatiWS3 gives 3. If
                                    // that text does not parse, the catch below swallows the error
                                    // and the count so far plus one is returned.
                                    freeSerial = int.Parse(name.Substring(name.LastIndexOf("/") + "ApplicatiWS".Length + 1));
                                    break;
                                }

                                // Counts only the matching names whose folder exists on some site
                                // and that come before the first free one.
                                matchCount++;
                            }
                        }
                    }
                }
                catch (Exception) { }
                if (found) return freeSerial;
                return (matchCount + 1);

            }

            /// <summary>
            /// Dispatches on the tag string given to each action when the constructor created it.
            /// </summary>
            protected override void OnAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
            {
                base.OnAction(action, status);

                switch ((string)action.Tag)
                {
                    case "create":
                        // The wizard gets the serial computed at the last listing. On OK, its
                        // iisPath and the site it left in ServiceInstaller.iisSite form the new
                        // node, with IndexOf plus one giving the 1-based index that WebServiceNode
                        // expects.
                        NewWebService nws = new NewWebService(nextSerial);
                        DialogResult r = nws.ShowDialog();
                        if (r == DialogResult.OK)
                        {
                            base.Children.Add(new WebServiceNode(nws.iisPath, Array.IndexOf(ServiceInstaller.websites, ServiceInstaller.iisSite) + 1));
                            // Refresh then clears all children, rebuilds them from the sites and
                            // the registry, and recomputes nextSerial for the next wizard.
                            Refresh();
                        }
                        break;

                    case "license":
                        LicenseForm lf = new LicenseForm();
                        lf.ShowDialog();
                        break;
                }
            }
            /// <summary>
            /// The standard Refresh verb, enabled in the constructor, arrives here.
            /// </summary>
            protected override void OnRefresh(AsyncStatus status)
            {
                Refresh();
            }

            private void Refresh()
            {
                // Children are cleared before the listing, and nothing is caught in this method,
                // so if the listing throws, the node is left empty.
                base.Children.Clear();

                WebServiceNode[] nodes = getWebServices();
                if (nodes != null)
                {
                    foreach (WebServiceNode n in nodes)
                    {
                        base.Children.Add(n);
                    }

                    nextSerial = generateSerial();
                }
            }

            /// <summary>
            /// Builds a node for each registered name on each site whose folder exists under that
            /// site's home and that opens as an IIsWebVirtualDir under the site's Root. The names
            /// on each site are visited in the comparer's order.
            /// </summary>
            private WebServiceNode[] getWebServices()
            {
                ArrayList list = new ArrayList();
                ServiceInstaller.getIISSites();
                foreach (IISWebSite site in ServiceInstaller.websites)
                {
                    String[] registeredNames = ServiceInstaller.getSitesFromRegistry(site.Index);
                    ArrayList arrayList = new ArrayList();
                    if ((registeredNames != null) && (registeredNames.Length > 0))
                    {
                        foreach (string name in registeredNames)
                        {
                            arrayList.Add(name);
                        }

                        arrayList.Sort(StringLogicalComparer.DefaultZeroesFirst);
                        registeredNames = (string[])(arrayList.ToArray(typeof(string)));

                        foreach (String name in registeredNames)
                        {
                            String path = site.Home + name;
                            if (Directory.Exists(path))
                            {
                                try
                                {
                                    // The leading slash is stripped before Find, so /a/b is looked
                                    // up as a/b. If the entry cannot be opened or found, the
                                    // exception is swallowed and that name gets no node.
                                    System.DirectoryServices.DirectoryEntry rootEntry = new System.DirectoryServices.DirectoryEntry(site.Path + "/Root");
                                    System.DirectoryServices.DirectoryEntry wspath = rootEntry.Children.Find(name.Substring(name.IndexOf("/") + 1), "IIsWebVirtualDir");

                                    // The stored index is 1-based: the site's position in
                                    // ServiceInstaller.websites plus one.
                                    list.Add(new WebServiceNode(name, Array.IndexOf(ServiceInstaller.websites, site) + 1));
                                    wspath.Close();
                                    rootEntry.Close();
                                }
                                catch (Exception) { }
                            }
                        }
                    }
                }
                // Returns an empty array rather than null when no name qualifies.
                return (WebServiceNode[])(list.ToArray(typeof(WebServiceNode)));
            }
        }

        /// <summary>
        /// Scope node for one web service application. Path is the registered name and siteIndex is
        /// 1-based into ServiceInstaller.websites; the properties view and the configuration form
        /// both read this pair.
        /// </summary>
        public class WebServiceNode : ScopeNode
        {
            string Path;
            int siteIndex;
            public WebServiceNode(string Path, int siteIndex)
                : base(true)
            {
                this.Path = Path;
                this.siteIndex = siteIndex;
                base.ImageIndex = base.SelectedImageIndex = 0;
                MmcListViewDescription listViewDescription = new MmcListViewDescription();

                listViewDescription.DisplayName = "Properties";
                // MMC creates a PropertiesListView for this description, and the view reaches this
                // node through its ScopeNode property.
                listViewDescription.ViewType = typeof(PropertiesListView);
                listViewDescription.Options = MmcListViewOptions.ExcludeScopeNodes;
                base.ViewDescriptions.Add(listViewDescription);
                base.DisplayName = "http://localhost" + (ServiceInstaller.websites[siteIndex - 1].Port == 80 ? "" : ":" + ServiceInstaller.websites[siteIndex - 1].Port) + Path + "/BravalioWebServicesForCPS.asmx";
                base.ActionsPaneItems.Add(new Microsoft.ManagementConsole.Action("&Configuration Settings", "Specify configuration settings", -1, "configuration"));
                base.ActionsPaneItems.Add(new Microsoft.ManagementConsole.Action("&Browse", "Browsing", -1, "browse"));
            }

            /// <summary>
            /// Read by PropertiesListView to find the application's web config.
            /// </summary>
            public String WSPath
            {
                get
                {
                    return Path;
                }
            }

            public int SiteIndex
            {
                get
                {
                    return siteIndex;
                }
            }

            protected override void OnAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
            {
                base.OnAction(action, status);
                switch ((string)action.Tag)
                {
                    case "configuration":
                        // Any exception raised while the form is shown is swallowed.
                        ConfigurationForm cf = new ConfigurationForm(Path, siteIndex);
                        try
                        {
                            cf.ShowDialog();
                        }
                        catch (Exception) { }
                        break;
                    case "browse":
                        // The display name is the service URL, so explorer.exe is given that URL.
                        System.Diagnostics.Process.Start("explorer.exe", base.DisplayName);
                        break;
                }

            }
        }
        /// <summary>
        /// Result view that shows seven settings from a WebServiceNode's web config as name and
        /// value rows.
        /// </summary>
        public class PropertiesListView : MmcListView
        {

            /// <summary>
            /// Copied from the owning node in OnInitialize and reused by OnShow to reopen the same
            /// config.
            /// </summary>
            String Path;
            int siteIndex;

            public PropertiesListView() { }

            protected override void OnInitialize(AsyncStatus status)
            {
                base.OnInitialize(status);
                // Specify column layout.

                base.Columns[0].Title = "Property Name";
                // Column 0 already exists, so it is retitled and widened rather than added.
                base.Columns[0].SetWidth(300);
                base.Columns.Add(new MmcListViewColumn("Value", 200));

                base.Mode = MmcListViewMode.LargeIcon;

                try
                {
                    Path = ((WebServiceNode)ScopeNode).WSPath;
                    siteIndex = ((WebServiceNode)ScopeNode).SiteIndex;
                    // The config is opened by virtual path and by site name, and the name comes
                    // from the same 1-based site index.
                    System.Configuration.Configuration config = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(Path, ServiceInstaller.websites[siteIndex - 1].Name);
                    System.Configuration.AppSettingsSection keyValues = config.GetSection("appSettings") as System.Configuration.AppSettingsSection;

                    // All seven rows are built before any is added, so if any read throws, the
                    // catch leaves the list empty. The image indices follow the constructor's
                    // order, e.g. 9 website, 8 ps, 10 port.
                    ResultNode[] wsProps = new ResultNode[7];
                    wsProps[0] = new ResultNode();
                    wsProps[0].DisplayName = "Web Site";
                    wsProps[0].SubItemDisplayNames.Add(ServiceInstaller.websites[siteIndex - 1].Name);
                    wsProps[0].ImageIndex = 9;

                    wsProps[1] = new ResultNode();
                    wsProps[1].DisplayName = "Server Address";
                    // An empty or null value shows as Not Specified.
                    wsProps[1].SubItemDisplayNames.Add(((keyValues.Settings["PSAddress"].Value == "") || (keyValues.Settings["PSAddress"].Value == null)) ? "Not Specified" : keyValues.Settings["PSAddress"].Value);
                    wsProps[1].ImageIndex = 8;

                    wsProps[2] = new ResultNode();
                    wsProps[2].DisplayName = "Citrix XML Port";
                    wsProps[2].SubItemDisplayNames.Add(((keyValues.Settings["CTXXMLPort"].Value == "") || (keyValues.Settings["CTXXMLPort"].Value == null)) ? "Not Specified" : keyValues.Settings["CTXXMLPort"].Value);
                    wsProps[2].ImageIndex = 10;

                    wsProps[3] = new ResultNode();
                    wsProps[3].DisplayName = "CodeBase URL";
                    wsProps[3].SubItemDisplayNames.Add(((keyValues.Settings["CodeBaseUrl"].Value == "") || (keyValues.Settings["CodeBaseUrl"].Value == null)) ? "Not Specified" : keyValues.Settings["CodeBaseUrl"].Value);
                    wsProps[3].ImageIndex = 7;

                    wsProps[4] = new ResultNode();
                    wsProps[4].DisplayName = "Security Settings";
                    // Only a case-insensitive "true" gives Advanced Security; any other value
                    // gives Default Security.
                    wsProps[4].SubItemDisplayNames.Add(keyValues.Settings["Secure"].Value.Equals("true", StringComparison.CurrentCultureIgnoreCase) ? "Advanced Security" : "Default Security");
                    wsProps[4].ImageIndex = 6;

                    wsProps[5] = new ResultNode();
                    wsProps[5].DisplayName = "Log Errors";
                    wsProps[5].SubItemDisplayNames.Add(keyValues.Settings["LogErrors"].Value);
                    // True picks 4, the logerror image; any other value picks 3, the logdisabled
                    // image.
                    wsProps[5].ImageIndex = keyValues.Settings["LogErrors"].Value.Equals("true", StringComparison.CurrentCultureIgnoreCase) ? 4 : 3;

                    wsProps[6] = new ResultNode();
                    wsProps[6].DisplayName = "Log Information";
                    wsProps[6].SubItemDisplayNames.Add(keyValues.Settings["LogInfo"].Value);
                    wsProps[6].ImageIndex = keyValues.Settings["LogInfo"].Value.Equals("true", StringComparison.CurrentCultureIgnoreCase) ? 5 : 3;

                    foreach (ResultNode n in wsProps)
                    {
                        base.ResultNodes.Add(n);
                    }
                }
                catch (Exception) { }

            }
            /// <summary>
            /// Runs each time the view is shown and rereads the config so changed values appear. It
            /// acts only if OnInitialize added rows, and in that case Path and siteIndex have been
            /// set.
            /// </summary>
            protected override void OnShow()
            {
                if ((base.ResultNodes != null) && (base.ResultNodes.Count > 0))
                {
                    System.Configuration.Configuration config = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(Path, ServiceInstaller.websites[siteIndex - 1].Name);
                    System.Configuration.AppSettingsSection keyValues = config.GetSection("appSettings") as System.Configuration.AppSettingsSection;
                    // Rows are matched by display name, so renaming a row in OnInitialize needs
                    // the same change here. Web Site and Security Settings keep the text set in
                    // OnInitialize.
                    foreach (ResultNode n in base.ResultNodes)
                    {
                        if (n.DisplayName == "Server Address")
                        {
                            n.SubItemDisplayNames[0] = ((keyValues.Settings["PSAddress"].Value == "") || (keyValues.Settings["PSAddress"].Value == null)) ? "Not Specified" : keyValues.Settings["PSAddress"].Value;
                        }
                        else if (n.DisplayName == "Citrix XML Port")
                        {
                            n.SubItemDisplayNames[0] = ((keyValues.Settings["CTXXMLPort"].Value == "") || (keyValues.Settings["CTXXMLPort"].Value == null)) ? "Not Specified" : keyValues.Settings["CTXXMLPort"].Value;
                        }
                        else if (n.DisplayName == "CodeBase URL")
                        {
                            n.SubItemDisplayNames[0] = ((keyValues.Settings["CodeBaseUrl"].Value == "") || (keyValues.Settings["CodeBaseUrl"].Value == null)) ? "Not Specified" : keyValues.Settings["CodeBaseUrl"].Value;
                        }
                        else if (n.DisplayName == "Log Errors")
                        {
                            n.SubItemDisplayNames[0] = keyValues.Settings["LogErrors"].Value;
                            n.ImageIndex = keyValues.Settings["LogErrors"].Value.Equals("true", StringComparison.CurrentCultureIgnoreCase) ? 4 : 3;
                        }
                        else if (n.DisplayName == "Log Information")
                        {
                            n.SubItemDisplayNames[0] = keyValues.Settings["LogInfo"].Value;
                            // Same rule as in OnInitialize: true gives image 5, and any other
                            // value gives 3.
                            n.ImageIndex = keyValues.Settings["LogInfo"].Value.Equals("true", StringComparison.CurrentCultureIgnoreCase) ? 5 : 3;
                        }
                    }
                }
            }
        }
    }
}
