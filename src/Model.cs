using System;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace ChallengeEditor
{
    /// <summary>
    /// The scene's arena, as in &lt;model name="ch_glade"/&gt;. Whether spawn lists are limited to
    /// the arena's safe spawns is the editor's choice only and is not written.
    /// </summary>
    class Model:GenericSceneItem
    {
        private string name;
        private bool safeSpawns;

        public Model(GenericSceneItem parent, XElement child):
            base(parent, child)
        {
            name = child.Attribute("name").Value;
            setText();
        }

        public Model(GenericSceneItem parent):
            base(parent, "model")
        {
            name = "ch_glade";
            setText();
        }

        private void setText()
        {
            Text = "Model: " + name;
        }

        internal string getName()
        {
            return name;
        }

        internal bool safeSpawnsOnly()
        {
            return safeSpawns;
        }

        internal override void showControls(TableLayoutPanel panel)
        {
            panel.Controls.Clear();
            {
                Label label = new Label();
                label.Text = "Name:";
                label.Dock = DockStyle.Fill;
                panel.Controls.Add(label, 0, 0);

                // The two arenas Spawn and Trigger know; another name can be typed.
                ComboBox box = new ComboBox();
                box.Items.AddRange(new string[] { "ch_glade", "ch_havindr_arena" });
                box.Text = name;
                panel.Controls.Add(box, 1, 0);
                // Attached after the text is set, so filling in the box does not fire nameChanged.
                box.TextChanged += nameChanged;
            }
            {
                Label label = new Label();
                label.Text = "Safe spawns only:";
                label.Dock = DockStyle.Fill;
                panel.Controls.Add(label, 0, 1);

                CheckBox box = new CheckBox();
                box.Checked = safeSpawns;
                panel.Controls.Add(box, 1, 1);
                box.CheckedChanged += safeSpawnsChanged;
            }
        }

        private void nameChanged(object source, EventArgs args)
        {
            name = (source as ComboBox).Text;
            setText();
        }

        private void safeSpawnsChanged(object source, EventArgs args)
        {
            safeSpawns = (source as CheckBox).Checked;
        }

        internal override void writeFormattedXmlAttributes(StringBuilder output)
        {
            output.Append(" " + new XAttribute("name", name));
        }
    }
}
