/*
 * Installs a web service into an IIS site and lists IIS sites and installed services, all through
 * public static fields that callers set first. getIISSites reads the metabase into websites; a
 * caller then picks iisSite and sets iisPath, the flags and the setting values before calling
 * createWebService. That method copies the service files into the site's home folder plus iisPath,
 * creates the virtual directory and fills its web.config, then records the service under a
 * registry key for the site's index, which getSitesFromRegistry reads back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using System.Configuration;
using System.DirectoryServices;
using System.Xml;
using System.Web.Configuration;


namespace MelvoTro
{
    class ServiceInstaller
    {
       /// <summary>
       /// Virtual path of the service, such as "/MyService"; it is appended to the site's home
       /// folder and names the virtual directory and the registry subkey.
       /// </summary>
       public static string iisPath;
       public static string policyName = "";
       public static string policyFile = "";
       public static IISWebSite iisSite;
       public static string serverAddress;
	   public static string ctxPort;
       public static string codeBaseUrl;
       public static bool logErrors;
        public static bool logInfo;
        public static bool isSecure;
       public static IISWebSite[] websites;

        public static void createWebService()
        {
            // The order matters: the copied web.config must exist before createVirtualDirectory
            // edits it.
            string sourcePath = getPathFromRegistry();

            copyFiles(iisSite.Home + iisPath, sourcePath);

            createVirtualDirectory();

            insertSiteKey();
        }

        private static void insertSiteKey()
        {
            
            // CreateSubKey opens the key when it already exists, so several services under one
            // site share it.
            RegistryKey sitesKey = Registry.LocalMachine.CreateSubKey(@"Software\Bravalio\WebServices\Application\2.0\"+iisSite.Index+@"\Sites",RegistryKeyPermissionCheck.ReadWriteSubTree);

            sitesKey.CreateSubKey(iisPath).Close();

            sitesKey.Close();
        }


        private static void createVirtualDirectory()
        {

            string schemaType = "IIsWebVirtualDir";

            System.DirectoryServices.DirectoryEntry wsRoot = new System.DirectoryServices.DirectoryEntry(ServiceInstaller.iisSite.Path + "/Root");

            DirectoryEntry vDir = null;

            try
            {
                // The directory name is iisPath after its first "/": "/MyService" gives
                // "MyService"; with no "/", IndexOf returns -1 and the whole string is used. An
                // existing directory of that name is removed so Add below does not collide, and a
                // lookup that throws is ignored so a first install proceeds.
                vDir = wsRoot.Children.Find(iisPath.Substring(iisPath.IndexOf("/") + 1), schemaType);
                if (vDir != null)
                {
                    vDir.Parent.Children.Remove(vDir);
                }
            }
            catch (Exception oe) { }

            vDir = wsRoot.Children.Add(iisPath.Substring(iisPath.IndexOf("/") + 1), schemaType);

            // The physical path is the site root's Path plus iisPath with slashes turned to
            // backslashes: root C:\Inetpub\wwwroot and "/MyService" give
            // C:\Inetpub\wwwroot\MyService.
            vDir.Properties["Path"].Insert(0, wsRoot.Properties["Path"].Value + iisPath.Replace("/","\\"));

            vDir.CommitChanges();
            wsRoot.CommitChanges();


            // AppCreate makes the virtual directory an IIS application; the changes are committed
            // again afterwards.
            if (schemaType == "IIsWebVirtualDir") vDir.Invoke("AppCreate", new object[] { true });
            vDir.CommitChanges();
            wsRoot.CommitChanges();

            vDir.Close();
            wsRoot.Close();

            try
            {

                if (isSecure)
                {
                    // The copied files are replaced by the secure variants; the "MyPolicy" text in
                    // Service.cs becomes policyName, and the first policy element's fileName
                    // attribute becomes policyFile.
                    File.Delete(iisSite.Home + iisPath + "/web.config");
                    File.Delete(iisSite.Home + iisPath + "/App_Code/Service.cs");

                    RegistryKey installKey = Registry.LocalMachine.OpenSubKey(@"Software\Bravalio\WebServices\Application\2.0");
                    string installedPath = (String)installKey.GetValue("InstallRoot");
                    installKey.Close();

                    File.Copy(installedPath + @"Common Files/Advanced Security/web.config", iisSite.Home + iisPath + "/web.config");
                    File.Copy(installedPath + @"Common Files/Advanced Security/Service.cs", iisSite.Home + iisPath + "/App_Code/Service.cs");

                    string text = File.ReadAllText(iisSite.Home + iisPath+"/App_Code/Service.cs");
                    text = text.Replace("MyPolicy",policyName);
                    File.WriteAllText(iisSite.Home + iisPath + "/App_Code/Service.cs", text);

                    XmlDocument doc = new XmlDocument();
                    doc.Load(iisSite.Home + iisPath + "/web.config");
                    doc.GetElementsByTagName("policy").Item(0).Attributes.GetNamedItem("fileName").Value = policyFile;
                    doc.Save(iisSite.Home + iisPath + "/web.config");

                }

              

                //Open the Web.Config
                Configuration webConfig = WebConfigurationManager.OpenWebConfiguration(iisPath, iisSite.Name);

                //Get its appSettings section
                AppSettingsSection appSettings = webConfig.GetSection("appSettings") as AppSettingsSection;
                appSettings.SectionInformation.ForceSave = true;


                // Booleans are stored as "True" or "False"; PolicyName is written only for a
                // secure install, otherwise the copied file's value stays.
                appSettings.Settings["LogInfo"].Value = logInfo.ToString();
                appSettings.Settings["LogErrors"].Value = logErrors.ToString();
                appSettings.Settings["CodeBaseUrl"].Value = codeBaseUrl;
                appSettings.Settings["PSAddress"].Value = serverAddress;
				appSettings.Settings["CTXXMLPort"].Value = ctxPort;
                appSettings.Settings["Secure"].Value = isSecure.ToString();
                if(isSecure)
                    appSettings.Settings["PolicyName"].Value = policyName;

                // Any exception in this block, such as a missing appSettings key, is caught
                // without a message, so createWebService still records the registry key.
                webConfig.Save(ConfigurationSaveMode.Modified);
            }
            catch (Exception ee) { }
        }


        /// <summary>
        /// Copies Src into Dst recursively, overwriting files of the same name; Dst must not be
        /// empty, since its last character is read.
        /// </summary>
        private static bool copyFiles(string Dst, string Src)
        {
            // Add all files
            // A trailing separator lets entry names be appended directly.
            if (Dst[Dst.Length - 1] != Path.DirectorySeparatorChar)
                Dst += Path.DirectorySeparatorChar;
            if (!Directory.Exists(Dst)) Directory.CreateDirectory(Dst);
            String[] Files = Directory.GetFileSystemEntries(Src);
            foreach (String Element in Files)
            {
                // Sub directories
                if (Directory.Exists(Element))
                    copyFiles(Dst + Path.GetFileName(Element), Element);
                // Files in directory
                else
                    File.Copy(Element, Dst + Path.GetFileName(Element), true);
            }

            // A failed copy is thrown to the caller, so the result is true only when everything was
            // copied.
            return true;
        }

        private static string getPathFromRegistry()
        {
            RegistryKey installKey = Registry.LocalMachine.OpenSubKey(@"Software\Bravalio\WebServices\Application\2.0");
            
            string installedPath = (String)installKey.GetValue("InstallRoot");

            // The service's source files sit in a "Web Services" folder under InstallRoot; the
            // install key must exist, or GetValue is called on null.
            installedPath += "/Web Services";

            installKey.Close();

            return installedPath;
        }


        /// <summary>
        /// Returns the service subkey names insertSiteKey created for the site with this IIS index,
        /// or null when none were recorded.
        /// </summary>
        public static string[] getSitesFromRegistry(int index)
        {
            RegistryKey sitesKey = Registry.LocalMachine.OpenSubKey(@"Software\Bravalio\WebServices\Application\2.0\"+index+@"\Sites");
            
            string[] siteNames = null;

            if(sitesKey!=null)
            {
                siteNames = sitesKey.GetSubKeyNames();
                sitesKey.Close();
            }
            return siteNames;
        }


        /// <summary>
        /// Rebuilds websites from the local IIS metabase, keeping only IIsWebServer entries in
        /// enumeration order; positions held by callers refer to the latest list.
        /// </summary>
        public static void getIISSites()
        {

            if (websites != null)
            {
                websites = null;
                GC.Collect();
            }

            System.DirectoryServices.DirectoryEntry webInfo = new System.DirectoryServices.DirectoryEntry("IIS://localhost/W3SVC");
            System.Collections.ArrayList mySitesList = new System.Collections.ArrayList();
            foreach (System.DirectoryServices.DirectoryEntry childDir in webInfo.Children)
            {
                if (string.Compare(childDir.SchemaClassName, "IIsWebServer", true) == 0)
                {
                    IISWebSite newSite = new IISWebSite();
                    // Only the first server binding gives the port; Index is the entry's numeric
                    // name, such as 1 for W3SVC/1.
                    newSite.Port = extractPort((string)childDir.Properties["ServerBindings"][0]);
                    newSite.Name = System.Convert.ToString(childDir.Invoke("Get", new object[] { "ServerComment" }));
                    newSite.Path = childDir.Path;
                    newSite.Index = System.Convert.ToInt32(childDir.Name);

                    System.DirectoryServices.DirectoryEntry webSite = new System.DirectoryServices.DirectoryEntry(newSite.Path + "/Root");
                    newSite.Home = (string)webSite.Properties["Path"].Value;
                    webSite.Close();

                    mySitesList.Add(newSite);
                }
                childDir.Close();
            }
            webInfo.Close();

            websites = (IISWebSite[])mySitesList.ToArray(typeof(IISWebSite));
            mySitesList.Clear();
        }

        /// <summary>
        /// A binding without a colon, or with an empty port field, makes the index or int.Parse
        /// throw.
        /// </summary>
        private static int extractPort(string p)
        {
            // A binding is "IP:port:host header", so ":80:" and "10.0.0.1:80:www" give 80.
            return int.Parse(p.Split(':')[1]);
        }
    }
}
