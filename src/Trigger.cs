/*
 * Edits a trigger's id and repeat flag, which are loaded from the id and repeat attributes or
 * default to Start and non-repeating, and mirrors both in the node text. Its panel holds a Reset
 * button, a repeat checkbox and an id text box whose handlers update the fields at once. Reset
 * restores the defaults. Under a Scene, reset also replaces this node in its parent with a fresh
 * element built from a template chosen by the scene model's name, passing along the remembered
 * panel. The attribute writer emits only id and repeat.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace ChallengeEditor
{
    class Trigger:GenericSceneItem
    {
        private string id;
        private bool repeat;

        /// <summary>
        /// Panel from the last showControls call, kept so that reset can hand it to
        /// replaceInParentWith.
        /// </summary>
        private TableLayoutPanel panel;

        public Trigger(GenericSceneItem parent, XElement child):
            base(parent, child)
        {
            id = child.Attribute("id").Value;
            // Boolean.Parse accepts only true or false, in any letter case and with surrounding
            // whitespace; any other text throws.
            repeat = Boolean.Parse(child.Attribute("repeat").Value);
            setName();
        }

        public Trigger(GenericSceneItem parent):
        	base(parent, "trigger")
        {
            id = "Start";
            repeat = false;
            setName();
        }

        private void setName()
        {
            // For id Start with repeat on, this reads "Trigger [ Start ] (repeating)".
            Text = "Trigger [ " + id + " ]";
            if (repeat)
            {
                Text += " (repeating)";
            }
        }

        internal override void showControls(TableLayoutPanel panel)
        {
            // A null panel leaves the stored panel unchanged and adds no controls.
            if (panel == null) { return; }
            this.panel = panel;
            panel.Controls.Clear();
            {
                Button button = new Button();
                button.Text = "Reset";
                button.Click += reset;
                // Reset sits in row 0, the repeat label and checkbox in row 1, and the id label
                // and box in row 2.
                panel.Controls.Add(button, 0, 0);
            }
            {
                CheckBox box = new CheckBox();
                box.Checked = repeat;
                panel.Controls.Add(box, 1, 1);
                box.CheckedChanged += repeatChanged;
            }
            {
                Label label = new Label();
                label.Text = "Repeating:";
                label.Dock = DockStyle.Fill;
                panel.Controls.Add(label, 0, 1);
            }
            {
                Label label = new Label();
                label.Text = "ID:";
                label.Dock = DockStyle.Fill;
                panel.Controls.Add(label, 0, 2);
            }
            {
                TextBox box = new TextBox();
                box.Text = id;
                panel.Controls.Add(box, 1, 2);
                box.TextChanged += idChanged;
            }
        }

        private void repeatChanged(object src, EventArgs args)
        {
            repeat = ((CheckBox)src).Checked;
            setName();
        }

        private void idChanged(object src, EventArgs args)
        {
            // Any text is accepted, including an empty id.
            id = ((TextBox)src).Text;
            setName();
        }

        private void reset(object src, EventArgs args)
        {
            id = "Start";
            repeat = false;
            setName();

            // The fields are reset even when the parent is not a Scene; only under a Scene is the
            // element replaced.
            if (getParent() is Scene)
            {
                var model = (getParent() as Scene).getModel();
                string dataToParse = "";
                // ch_havindr_arena and ch_glade get their own start actions; any other name uses
                // the plain default template.
                switch (model.getName())
                {
                    case "ch_havindr_arena":
                        dataToParse = @"
                          <trigger id=""Start"" repeat=""false"">
                            <if />
                            <then>
                              <cameramagnify magnification=""0.8""/>
                              <playMusic cue=""music_encounter"" delay=""3""/>
                              <playAnimation name=""rope1"" loop=""true""/>
                              <playAnimation name=""rope2"" loop=""true""/>
                              <playAnimation name=""rope3"" loop=""true""/>
                              <playAnimation name=""rope4"" loop=""true""/>

                              <playSound id=""ch_arena_bars01"" volume=""0"" area=""ch_arena_bars01"" radius=""150"" apply3d=""true"" cue=""Misc/misc_arena_gate01"" />

                            </then>
                          </trigger>";
                        break;
                    case "ch_glade":
                        dataToParse = @"
                            <trigger id=""Start"" repeat=""false"">
                              <if />
                              <then>
                                <cameramagnify magnification=""0.85""/>
                                <playMusic cue=""music_encounter"" />
                                <playAnimation name=""Godrays"" loop=""true""/>
                                <playSound id=""glade_01"" cue=""Ambience/amb_tree_creak01"" volume=""-20"" area=""glade_01"" radius=""170"" apply3d=""true"" />
                                <playSound id=""glade_02"" cue=""Ambience/amb_wind_trees02"" volume=""-14"" area=""glade_02"" radius=""150"" apply3d=""true"" />
                              </then>
                            </trigger>";
                        break;
                    default:
                        dataToParse = @"
                            <trigger id=""Start"" repeat=""false"">
                              <if />
                              <then>
                                <cameramagnify magnification=""0.85""/>
                                <playMusic cue=""music_encounter"" />
                                <playAnimation name=""Godrays"" loop=""true""/>
                              </then>
                            </trigger>";
                        break;
                }
                // XElement.Parse ignores the whitespace before the root element in the verbatim
                // string, and the parsed element replaces this node, with the panel passed along.
                replaceInParentWith(XElement.Parse(dataToParse), panel);
            }



        }
        internal override void writeFormattedXmlAttributes(StringBuilder output)
        {
            // XAttribute gives id="value" with the value escaped.
            output.Append(" " + new XAttribute("id", id));
            // ToLower turns True into true, the form the element templates use.
            output.Append(" repeat=\"" + repeat.ToString().ToLower() + "\"");
        }
    }
}
