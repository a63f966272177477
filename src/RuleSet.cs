/*
 * Represents a survival rule set that holds spawn areas. A new one starts with one SpawnArea
 * child. Writing emits a RuleSet element whose waves count comes from the owning Scene, then each
 * child writes itself one indent deeper.
 */
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace ChallengeEditor
{
    class RuleSet:GenericSceneItem
    {
        SpawnArea areas;

        public RuleSet(GenericSceneItem parent, XElement child):
            base(parent,child)
        {
        }
        
        public RuleSet(GenericSceneItem parent):
            base(parent, "RuleSet")
        {
            addChild(new SpawnArea(this));
        }

        internal override void showControls(TableLayoutPanel panel)
        {
            panel.Controls.Clear();
        }

        protected override void addChild(GenericSceneItem child)
        {
            base.addChild(child);
            // Remembers the most recently added SpawnArea child in areas.
            if(child is SpawnArea)
            {
                areas = child as SpawnArea;
            }
        }

        internal override string[] getValidSubTypes()
        {
            return new string[] { "SpawnArea" };
        }

        internal override void Write(System.Text.StringBuilder sb, string indent)
        {
            // Falls back to 20 waves when the parent is not a Scene; under a Scene with three Wave
            // children, waves="3" is written.
            int waveCount = 20;
            if (getParent() is Scene)
            {
                waveCount = (getParent() as Scene).getWaves().Count;
            }

            sb.AppendLine(indent + "<RuleSet type=\"Survival\" waves=\"" + waveCount + "\">");

            foreach (GenericSceneItem item in children)
            {
                item.Write(sb, indent + "  ");
            }
            sb.AppendLine(indent + "</RuleSet>");
        }
    }
}
