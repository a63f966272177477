using System.Windows.Forms;
using System.Xml.Linq;

namespace ChallengeEditor
{
    /// <summary>
    /// One wave of the survival challenge, holding its spawns; the scene gives it its number.
    /// </summary>
    class Wave:GenericSceneItem
    {
        private int waveNumber;

        public Wave(GenericSceneItem parent, XElement child):
            base(parent, child)
        {
        }

        public Wave(GenericSceneItem parent):
            base(parent, "wave")
        {
        }

        internal void setWaveNumber(int number)
        {
            waveNumber = number;
            Text = "Wave " + waveNumber;
        }

        internal override void showControls(TableLayoutPanel panel)
        {
            panel.Controls.Clear();
        }

        internal override string[] getValidSubTypes()
        {
            return new string[] { "Spawn" };
        }
    }
}
