/*
 * Wraps one area name as a leaf scene node: the name is read from an element's text or set
 * directly, shown as the node's tree text, and written back as an area element. It hands its
 * editing panel to a SpawnArea parent.
 */
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace ChallengeEditor
{
    class Area:GenericSceneItem
    {
        private string area;

        public string getAreaName()
        {
            return area;
        }

        public Area(GenericSceneItem parent,XElement child):
            base(parent, child)
        {
            area = child.Value;
            Text = area;
        }

        public Area(GenericSceneItem parent, string area) :
            base(parent, "area")
        {
            this.area = area;
            Text = area;
            getXML().SetValue(area);
        }

        internal override void showControls(TableLayoutPanel panel)
        {
            if (Parent is SpawnArea)
            {
                (Parent as SpawnArea).showControls(panel);
            }
        }

        internal override string[] getValidSubTypes()
        {
            return new string[] { };
        }

        internal override void Write(System.Text.StringBuilder sb, string indent)
        {
            // XText escapes the name's markup characters, so an ampersand in a name is written as
            // &amp;.
            sb.AppendLine(indent + "<area>" + new XText(area) + "</area>");
        }
    }
}
