// Stand-in for the MMC 3.0 SDK (Microsoft.ManagementConsole), which these machines lack: only the
// members that the snap-in uses. ConsoleWindow.cs is the console that MMC itself is.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Reflection;
using System.Windows.Forms;

namespace Microsoft.ManagementConsole
{
    public abstract class SnapIn
    {
        readonly ImageList smallImages = new ImageList();

        public ScopeNode RootNode { get; set; }

        public ImageList.ImageCollection SmallImages
        {
            get { return smallImages.Images; }
        }
    }

    public class ScopeNode
    {
        MmcListView view;

        public ScopeNode() : this(false)
        {
        }

        public ScopeNode(bool hideExpandIcon)
        {
            Children = new List<ScopeNode>();
            ActionsPaneItems = new List<Action>();
            ViewDescriptions = new List<MmcListViewDescription>();
        }

        public string DisplayName { get; set; }
        public int ImageIndex { get; set; }
        public int SelectedImageIndex { get; set; }
        public List<ScopeNode> Children { get; private set; }
        public List<Action> ActionsPaneItems { get; private set; }
        public StandardVerbs EnabledStandardVerbs { get; set; }
        public List<MmcListViewDescription> ViewDescriptions { get; private set; }

        protected virtual void OnAction(Action action, AsyncStatus status)
        {
        }

        protected virtual void OnRefresh(AsyncStatus status)
        {
        }

        internal void DoAction(Action action)
        {
            OnAction(action, new AsyncStatus());
        }

        internal void DoRefresh()
        {
            OnRefresh(new AsyncStatus());
        }

        /// <summary>The node's first view: created and initialized once, shown each time.</summary>
        internal MmcListView ShowView()
        {
            if (ViewDescriptions.Count == 0)
                return null;
            if (view == null)
            {
                view = (MmcListView)Activator.CreateInstance(ViewDescriptions[0].ViewType);
                view.ScopeNode = this;
                view.Initialize();
            }
            view.Show();
            return view;
        }
    }

    public class Action
    {
        /// <summary>
        /// The description and image index are not kept here, whereas MMC's Action keeps them as
        /// its Description and ImageIndex properties.
        /// </summary>
        public Action(string displayName, string description, int imageIndex, object tag)
        {
            DisplayName = displayName;
            Tag = tag;
        }

        public string DisplayName { get; private set; }
        public object Tag { get; private set; }
    }

    public class AsyncStatus
    {
    }

    [Flags]
    public enum StandardVerbs
    {
        None = 0,
        Refresh = 0x800
    }

    public class MmcListViewDescription
    {
        public string DisplayName { get; set; }
        public Type ViewType { get; set; }
        public MmcListViewOptions Options { get; set; }
    }

    [Flags]
    public enum MmcListViewOptions
    {
        ExcludeScopeNodes = 1
    }

    public enum MmcListViewMode
    {
        LargeIcon
    }

    public class MmcListViewColumn
    {
        public MmcListViewColumn(string title, int width)
        {
            Title = title;
            Width = width;
        }

        public string Title { get; set; }
        internal int Width { get; private set; }

        public void SetWidth(int width)
        {
            Width = width;
        }
    }

    public class ResultNode
    {
        public ResultNode()
        {
            SubItemDisplayNames = new List<string>();
        }

        public string DisplayName { get; set; }
        public List<string> SubItemDisplayNames { get; private set; }
        public int ImageIndex { get; set; }
    }

    public class MmcListView
    {
        public MmcListView()
        {
            Columns = new List<MmcListViewColumn>();
            Columns.Add(new MmcListViewColumn("Name", 150));
            ResultNodes = new List<ResultNode>();
        }

        public List<MmcListViewColumn> Columns { get; private set; }
        public MmcListViewMode Mode { get; set; }
        public ScopeNode ScopeNode { get; internal set; }
        public List<ResultNode> ResultNodes { get; private set; }

        protected virtual void OnInitialize(AsyncStatus status)
        {
        }

        protected virtual void OnShow()
        {
        }

        internal void Initialize()
        {
            OnInitialize(new AsyncStatus());
        }

        internal void Show()
        {
            OnShow();
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SnapInSettingsAttribute : Attribute
    {
        public SnapInSettingsAttribute(string guid)
        {
            Guid = guid;
        }

        public string Guid { get; private set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string Vendor { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SnapInAboutAttribute : Attribute
    {
        public SnapInAboutAttribute(string resourceDllName)
        {
        }

        public int VersionId { get; set; }
        public int IconId { get; set; }
    }

    /// <summary>
    /// Records each snap-in of the installer's assembly under Software\Microsoft\MMC\SnapIns, keyed by
    /// its GUID, with the names of its SnapInSettings, its type and the assembly's path: what the
    /// console loads; Uninstall removes that record. Mono's installutil gives no Context, so none is read.
    /// </summary>
    public class SnapInInstaller : Installer
    {
        // Mono's installutil runs Install for /u too, after OnBeforeUninstall: this notes it.
        bool uninstalling;

        protected override void OnBeforeUninstall(IDictionary savedState)
        {
            uninstalling = true;
            base.OnBeforeUninstall(savedState);
        }

        public override void Install(IDictionary stateSaver)
        {
            if (uninstalling)
            {
                Uninstall(stateSaver);
                return;
            }
            Assembly assembly = GetType().Assembly;
            foreach (Type type in assembly.GetTypes())
            {
                SnapInSettingsAttribute settings = (SnapInSettingsAttribute)Attribute.GetCustomAttribute(type, typeof(SnapInSettingsAttribute));
                if (settings == null || !typeof(SnapIn).IsAssignableFrom(type))
                    continue;
                RegistryKey key = Registry.LocalMachine.CreateSubKey(ConsoleWindow.SnapInsKey + "\\FX:" + settings.Guid);
                key.SetValue("NameString", settings.DisplayName);
                key.SetValue("Description", settings.Description);
                key.SetValue("Provider", settings.Vendor);
                key.SetValue("Type", type.FullName);
                key.SetValue("AssemblyPath", assembly.Location);
                key.Close();
            }
        }

        public override void Uninstall(IDictionary savedState)
        {
            foreach (Type type in GetType().Assembly.GetTypes())
            {
                SnapInSettingsAttribute settings = (SnapInSettingsAttribute)Attribute.GetCustomAttribute(type, typeof(SnapInSettingsAttribute));
                if (settings == null || !typeof(SnapIn).IsAssignableFrom(type))
                    continue;
                Registry.LocalMachine.DeleteSubKeyTree(ConsoleWindow.SnapInsKey + "\\FX:" + settings.Guid, false);
            }
        }
    }
}
