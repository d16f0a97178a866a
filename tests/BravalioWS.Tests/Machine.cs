using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Web.Configuration;
using System.Xml;
using MelvoTro;
using Microsoft.ManagementConsole;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BravalioWS.Tests
{
    /// <summary>
    /// A fresh machine for each test: an empty registry but for InstallRoot (the product's setup
    /// records it, pointing at src/InstallRoot), and IIS with site 1 "Default Web Site" on port 80
    /// and site 3 "Second Site" on port 8080 (IIS keeps a deleted site's number free, so the second
    /// site is not always number 2). Site 3 has two bindings, the first for one address, the second
    /// for a host name on port 8081. The snap-in and its dialogs run as in the console.
    /// </summary>
    public abstract class Machine
    {
        public static readonly string Repo = FindRepo();
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "bravalio-tests");
        public static readonly string Home1 = Root + "/iis/wwwroot";
        public static readonly string Home2 = Root + "/iis/site2";
        public static readonly string SitesKey = @"Software\Bravalio\WebServices\Application\2.0\1\Sites";
        public readonly List<string> Messages = new List<string>();
        public int TrialShown;

        protected Machine()
        {
            ForgetConfigurations();
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
            Directory.CreateDirectory(Home1);
            Directory.CreateDirectory(Home2);
            Environment.SetEnvironmentVariable("WINDOWS_REGISTRY_FILE", Root + "/registry.txt");
            Environment.SetEnvironmentVariable("IIS_METABASE_FILE", Root + "/iis/metabase.xml");
            Environment.SetEnvironmentVariable("EXPLORER_LOG", Root + "/explorer.log");
            if (!Environment.GetEnvironmentVariable("PATH").StartsWith(Repo + "/stubs:"))
                Environment.SetEnvironmentVariable("PATH", Repo + "/stubs:" + Environment.GetEnvironmentVariable("PATH"));
            Registry.LocalMachine.CreateSubKey(@"Software\Bravalio\WebServices\Application\2.0").SetValue("InstallRoot", Repo + "/src/InstallRoot/");
            File.WriteAllText(Root + "/iis/metabase.xml", "<IIsWebService name='W3SVC'>" +
                "<IIsWebServer name='1' ServerBindings=':80:' ServerComment='Default Web Site'><IIsWebVirtualDir name='Root' Path='" + Home1 + "'/></IIsWebServer>" +
                "<IIsWebServer name='3' ServerBindings='127.0.0.1:8080:&#10;:8081:intranet' ServerComment='Second Site'><IIsWebVirtualDir name='Root' Path='" + Home2 + "'/></IIsWebServer>" +
                "</IIsWebService>");
        }

        static string FindRepo()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "src/InstallRoot")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir.TrimEnd('/');
        }

        /// <summary>Loads the snap-in as the console does, choosing the trial if the dialog shows.</summary>
        public BravalioWSSnapIn LoadSnapIn()
        {
            BravalioWSSnapIn snapIn = null;
            Answer(delegate { snapIn = new BravalioWSSnapIn(); }, new Dialogs().On<TrialLicense>(ChooseTrial));
            return snapIn;
        }

        public void ChooseTrial(TrialLicense f)
        {
            TrialShown++;
            Find<RadioButton>(f, "trial").Checked = true;
            Find<Button>(f, "ActivateBtn").PerformClick();
        }

        /// <summary>Runs an action while dialogs answers what it opens; keeps the messages shown.</summary>
        public void Answer(MethodInvoker action, Dialogs dialogs)
        {
            using (dialogs)
                action();
            Messages.AddRange(dialogs.Messages);
        }

        /// <summary>Creates a web service through ServiceInstaller, as the wizard does, on the site at
        /// one-based position site.</summary>
        public static void CreateService(int site, string name)
        {
            ServiceInstaller.getIISSites();
            ServiceInstaller.iisSite = ServiceInstaller.websites[site - 1];
            ServiceInstaller.iisPath = "/Bravalio/" + name;
            ServiceInstaller.serverAddress = ServiceInstaller.codeBaseUrl = "";
            ServiceInstaller.ctxPort = "80";
            ServiceInstaller.logErrors = ServiceInstaller.logInfo = ServiceInstaller.isSecure = false;
            ServiceInstaller.createWebService();
        }

        /// <summary>
        /// Mono's System.Web keeps each configuration it opened for the life of the process, so a
        /// test starts, or reads files changed behind the console, as a newly started console would.
        /// </summary>
        public static void ForgetConfigurations()
        {
            ((Hashtable)typeof(WebConfigurationManager).GetField("configurations", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }

        public static void SetSetting(string name, string key, string value)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Home1 + "/Bravalio/" + name + "/web.config");
            ((XmlElement)doc.SelectSingleNode("//appSettings/add[@key='" + key + "']")).SetAttribute("value", value);
            doc.Save(Home1 + "/Bravalio/" + name + "/web.config");
            ForgetConfigurations();
        }

        public static string Url(string port, string name)
        {
            return "http://localhost" + port + "/Bravalio/" + name + "/BravalioWebServicesForCPS.asmx";
        }

        public static string Setting(string name, string key)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Home1 + "/Bravalio/" + name + "/web.config");
            XmlAttribute value = (XmlAttribute)doc.SelectSingleNode("//appSettings/add[@key='" + key + "']/@value");
            return value == null ? "" : value.Value;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static ConsoleWindow Show(SnapIn snapIn)
        {
            ConsoleWindow window = new ConsoleWindow(snapIn);
            window.Show();
            return window;
        }

        public static TreeView Tree(ConsoleWindow window)
        {
            return window.Controls.OfType<TreeView>().Single();
        }

        public static ListView Results(ConsoleWindow window)
        {
            return window.Controls.OfType<ListView>().Single();
        }

        public static TreeNode Select(ConsoleWindow window, string path)
        {
            TreeNode node = Tree(window).Nodes.Cast<TreeNode>().SelectMany(Self).Single(n => n.FullPath == path);
            Tree(window).SelectedNode = null;
            Tree(window).SelectedNode = node;
            return node;
        }

        static IEnumerable<TreeNode> Self(TreeNode node)
        {
            return new[] { node }.Concat(node.Nodes.Cast<TreeNode>().SelectMany(Self));
        }

        public static string[] Actions(ConsoleWindow window)
        {
            return window.Controls.OfType<FlowLayoutPanel>().Single().Controls.Cast<Control>().Select(c => c.Text).ToArray();
        }

        public static void Act(ConsoleWindow window, string action)
        {
            window.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == action).PerformClick();
        }
    }

    /// <summary>
    /// Answers the modal dialogs and message boxes that open while it lives, from the test itself:
    /// a message box is recorded as "caption: text" and closed with OK; a form is handed to the
    /// answer given for its type. An answer that fails closes its form and fails the test.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        readonly Dictionary<Type, Action<Form>> answers = new Dictionary<Type, Action<Form>>();
        readonly List<Form> answered = new List<Form>();
        readonly List<Timer> timers = new List<Timer>();
        Exception failure;

        public Dialogs()
        {
            Watch();
        }

        /// <summary>A timer's tick is not entered again while it runs, so each answer gets a new one.</summary>
        void Watch()
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate { AnswerOpenForms(); };
            timers.Add(timer);
            timer.Start();
        }

        public Dialogs On<T>(Action<T> answer) where T : Form
        {
            answers[typeof(T)] = delegate(Form f) { answer((T)f); };
            return this;
        }

        void AnswerOpenForms()
        {
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                if (!form.Visible || answered.Contains(form) || form is ConsoleWindow)
                    continue;
                answered.Add(form);
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                try
                {
                    if (text != null)
                        Messages.Add(form.Text + ": " + text.GetValue(form));
                    else
                    {
                        Watch();
                        answers[form.GetType()](form);
                    }
                }
                catch (Exception e)
                {
                    failure = failure ?? e;
                    form.DialogResult = DialogResult.Cancel;
                }
                if (text != null)
                    form.DialogResult = DialogResult.OK;
            }
        }

        public void Dispose()
        {
            timers.ForEach(t => t.Dispose());
            if (failure != null)
                throw new Exception("A dialog's answer failed", failure);
        }
    }
}
