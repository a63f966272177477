using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace ChallengeEditor
{
    /// <summary>
    /// The editor window: the scene tree on the left, the selected item's controls on the right.
    /// The controls are built here in code, as the items build their own editors.
    /// </summary>
    class MainForm:Form
    {
        private TreeView tree;
        private TableLayoutPanel panel;
        private ContextMenuStrip itemMenu;
        private Scene scene;

        public MainForm()
        {
            Text = "Challenge Editor";
            Width = 900;
            Height = 600;

            panel = new TableLayoutPanel();
            panel.ColumnCount = 2;
            panel.Dock = DockStyle.Fill;
            panel.AutoScroll = true;
            // Added before the tree and the menu, so the fill takes what the docked ones leave.
            Controls.Add(panel);

            tree = new TreeView();
            tree.Dock = DockStyle.Left;
            tree.Width = 320;
            tree.HideSelection = false;
            tree.AfterSelect += nodeSelected;
            tree.NodeMouseClick += nodeClicked;
            Controls.Add(tree);

            itemMenu = new ContextMenuStrip();

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("New", null, newClicked);
            file.DropDownItems.Add("Open...", null, openClicked);
            file.DropDownItems.Add("Save...", null, saveClicked);
            menu.Items.Add(file);
            MainMenuStrip = menu;
            Controls.Add(menu);

            setScene(new Scene());
        }

        internal Scene getScene()
        {
            return scene;
        }

        private void setScene(Scene scene)
        {
            this.scene = scene;
            panel.Controls.Clear();
            tree.Nodes.Clear();
            tree.Nodes.Add(scene);
            scene.Expand();
        }

        /// <summary>
        /// The whole file is read into a scene before it replaces the current one, so a file that
        /// is not XML, or that the items cannot read, throws and leaves the current scene.
        /// </summary>
        internal void open(string path)
        {
            setScene(new Scene(XElement.Load(path)));
        }

        internal void save(string path)
        {
            StringBuilder sb = new StringBuilder();
            scene.Write(sb);
            File.WriteAllText(path, sb.ToString());
        }

        private void newClicked(object sender, EventArgs args)
        {
            setScene(new Scene());
        }

        private void openClicked(object sender, EventArgs args)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Scene files (*.xml)|*.xml|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                try
                {
                    open(dialog.FileName);
                }
                catch (Exception e)
                {
                    MessageBox.Show(this, "Cannot open " + dialog.FileName + ":\n" + e.Message, Text);
                }
            }
        }

        private void saveClicked(object sender, EventArgs args)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Scene files (*.xml)|*.xml|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    save(dialog.FileName);
                }
            }
        }

        private void nodeSelected(object sender, TreeViewEventArgs args)
        {
            GenericSceneItem item = args.Node as GenericSceneItem;
            if (item != null)
            {
                item.showControls(panel);
            }
        }

        /// <summary>
        /// A right click selects the item under the mouse and opens the menu of what can be done
        /// with it.
        /// </summary>
        private void nodeClicked(object sender, TreeNodeMouseClickEventArgs args)
        {
            GenericSceneItem item = args.Node as GenericSceneItem;
            if (args.Button != MouseButtons.Right || item == null)
            {
                return;
            }
            tree.SelectedNode = item;
            itemMenu.Items.Clear();
            foreach (string type in item.getValidSubTypes())
            {
                string typeName = type;
                itemMenu.Items.Add("Add " + typeName, null, (s, e) => select(item.addNew(typeName)));
            }
            GenericSceneItem parent = item.getParent();
            if (item.canDelete())
            {
                itemMenu.Items.Add("Delete", null, (s, e) => { parent.remove(item); select(parent); });
            }
            if (parent != null)
            {
                itemMenu.Items.Add("Move Up", null, (s, e) => { parent.moveChild(item, -1); select(item); });
                itemMenu.Items.Add("Move Down", null, (s, e) => { parent.moveChild(item, 1); select(item); });
            }
            itemMenu.Show(tree, args.Location);
        }

        private void select(GenericSceneItem item)
        {
            item.EnsureVisible();
            tree.SelectedNode = item;
        }
    }
}
