// Stand-in for the Microsoft Management Console (mmc.exe), which these machines lack: it loads the
// snap-ins that SnapInInstaller recorded in the registry and shows them in one window: the scope
// tree on the left, the result list of the selected node's view in the middle and, on the right,
// the actions of the selected node (and Refresh where the node enables it). A snap-in's
// SmallImages are the icons of its nodes and results.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Microsoft.ManagementConsole
{
    public class ConsoleWindow : Form
    {
        internal const string SnapInsKey = @"Software\Microsoft\MMC\SnapIns";
        readonly TreeView tree = new TreeView();
        readonly ListView results = new ListView();
        readonly FlowLayoutPanel actions = new FlowLayoutPanel();
        readonly ImageList images = new ImageList();
        readonly Dictionary<ScopeNode, int> imageOffsets = new Dictionary<ScopeNode, int>();

        [STAThread]
        static void Main()
        {
            Application.Run(new ConsoleWindow(LoadSnapIns()));
        }

        /// <summary>Creates each snap-in that SnapInInstaller recorded.</summary>
        internal static SnapIn[] LoadSnapIns()
        {
            List<SnapIn> snapIns = new List<SnapIn>();
            // Every snap-in recorded here is loaded at start; MMC instead loads only those the
            // user adds to a console or a saved console file names.
            RegistryKey recorded = Registry.LocalMachine.OpenSubKey(SnapInsKey);
            if (recorded != null)
            {
                foreach (string name in recorded.GetSubKeyNames())
                {
                    RegistryKey key = recorded.OpenSubKey(name);
                    Assembly assembly = Assembly.LoadFrom((string)key.GetValue("AssemblyPath"));
                    snapIns.Add((SnapIn)Activator.CreateInstance(assembly.GetType((string)key.GetValue("Type"))));
                }
            }
            return snapIns.ToArray();
        }

        public ConsoleWindow(params SnapIn[] snapIns)
        {
            Text = "Console Root";
            Size = new Size(900, 480);
            tree.Dock = DockStyle.Left;
            tree.Width = 280;
            tree.HideSelection = false;
            tree.ImageList = images;
            // The list is shown in detail, as MMC's View menu allows, so that values can be read.
            results.Dock = DockStyle.Fill;
            results.View = View.Details;
            results.SmallImageList = images;
            actions.Dock = DockStyle.Right;
            actions.Width = 190;
            actions.FlowDirection = FlowDirection.TopDown;
            actions.BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(results);
            Controls.Add(actions);
            Controls.Add(tree);
            tree.AfterSelect += delegate { ShowSelected(); };

            foreach (SnapIn snapIn in snapIns)
            {
                imageOffsets[snapIn.RootNode] = images.Images.Count;
                foreach (Image image in snapIn.SmallImages)
                    images.Images.Add(image);
                Fill(tree.Nodes, new ScopeNode[] { snapIn.RootNode }, imageOffsets[snapIn.RootNode]);
            }
            tree.ExpandAll();
        }

        static void Fill(TreeNodeCollection nodes, IEnumerable<ScopeNode> scopeNodes, int imageOffset)
        {
            nodes.Clear();
            foreach (ScopeNode node in scopeNodes)
            {
                TreeNode treeNode = nodes.Add(node.DisplayName);
                treeNode.Tag = node;
                treeNode.ImageIndex = imageOffset + node.ImageIndex;
                treeNode.SelectedImageIndex = imageOffset + node.SelectedImageIndex;
                Fill(treeNode.Nodes, node.Children, imageOffset);
            }
        }

        int ImageOffset(TreeNode treeNode)
        {
            while (treeNode.Parent != null)
                treeNode = treeNode.Parent;
            return imageOffsets[(ScopeNode)treeNode.Tag];
        }

        void ShowSelected()
        {
            actions.Controls.Clear();
            results.Clear();
            TreeNode treeNode = tree.SelectedNode;
            if (treeNode == null)
                return;
            ScopeNode node = (ScopeNode)treeNode.Tag;
            foreach (Action action in node.ActionsPaneItems)
                AddAction(action.DisplayName, delegate { node.DoAction(action); });
            // Refresh is the only standard verb offered here; MMC also shows the other verbs a
            // node enables, such as Delete and Properties, and puts the actions in the node's
            // context menu as well.
            if ((node.EnabledStandardVerbs & StandardVerbs.Refresh) != 0)
                AddAction("Refresh", node.DoRefresh);

            MmcListView view = node.ShowView();
            if (view == null)
            {
                results.Columns.Add("Name", 250);
                foreach (ScopeNode child in node.Children)
                    results.Items.Add(child.DisplayName, ImageOffset(treeNode) + child.ImageIndex);
                return;
            }
            foreach (MmcListViewColumn column in view.Columns)
                results.Columns.Add(column.Title, column.Width);
            foreach (ResultNode resultNode in view.ResultNodes)
            {
                ListViewItem item = results.Items.Add(resultNode.DisplayName, ImageOffset(treeNode) + resultNode.ImageIndex);
                foreach (string subItem in resultNode.SubItemDisplayNames)
                    item.SubItems.Add(subItem);
            }
        }

        /// <summary>After an action the selected node's children and view are shown anew.</summary>
        void AddAction(string title, MethodInvoker run)
        {
            Button button = new Button();
            button.Text = title;
            button.Width = 180;
            button.TextAlign = ContentAlignment.MiddleLeft;
            button.Click += delegate
            {
                // Changes to a node's children appear here only after one of its actions runs and
                // the tree is rebuilt, while MMC shows them as soon as the snap-in changes the
                // collection.
                run();
                TreeNode treeNode = tree.SelectedNode;
                Fill(treeNode.Nodes, ((ScopeNode)treeNode.Tag).Children, ImageOffset(treeNode));
                treeNode.Expand();
                ShowSelected();
            };
            actions.Controls.Add(button);
        }
    }
}
