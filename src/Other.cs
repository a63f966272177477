using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

namespace ChallengeEditor
{
    /// <summary>
    /// Any element the editor has no class for, such as the if, then and playMusic of a trigger;
    /// it is written back as it was loaded. Its editor is the item's XML as text, and Apply turns
    /// that text into whatever item it describes.
    /// </summary>
    class Other:GenericSceneItem
    {
        /// <summary>
        /// Kept from showControls for Apply, which reads the box and passes the panel on.
        /// </summary>
        private TableLayoutPanel panel;
        private TextBox box;

        public Other(GenericSceneItem parent, XElement child):
            base(parent, child)
        {
        }

        public Other(GenericSceneItem parent):
            base(parent, "Other")
        {
        }

        internal override void showControls(TableLayoutPanel panel)
        {
            this.panel = panel;
            panel.Controls.Clear();
            {
                StringBuilder sb = new StringBuilder();
                Write(sb, "");
                box = new TextBox();
                box.Multiline = true;
                box.ScrollBars = ScrollBars.Both;
                box.Dock = DockStyle.Fill;
                // Tall enough for an element with a few children; the row takes the box's height.
                box.Height = 300;
                box.Text = sb.ToString();
                panel.Controls.Add(box, 0, 0);
                panel.SetColumnSpan(box, 2);
            }
            {
                Button button = new Button();
                button.Text = "Apply";
                button.Click += apply;
                panel.Controls.Add(button, 0, 1);
            }
        }

        private void apply(object src, EventArgs args)
        {
            XElement element;
            try
            {
                element = XElement.Parse(box.Text);
            }
            catch (XmlException)
            {
                // Text that does not parse leaves the item as it is, so the user can correct it.
                return;
            }
            replaceInParentWith(element, panel);
        }
    }
}
