/*
 * Acts as the root node of a challenge scene. It keeps its Wave, Model, Trigger and RuleSet
 * children in typed fields as they are added, and renumbers the waves from 1 whenever
 * childrenUpdated runs. It writes the document from an empty indent, with an XML declaration
 * before the Scene tag. A new scene gets a default Model, Trigger and RuleSet child, while the
 * element-based constructor adds none itself. A scene reports that it cannot be deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace ChallengeEditor
{
    class Scene:GenericSceneItem
    {
        void init()
        {
            Text = "Scene";
        }

        List<GenericSceneItem> Children = new List<GenericSceneItem>();

        /// <summary>
        /// Waves in child order; RuleSet.Write reads its Count as the wave total.
        /// </summary>
        private List<Wave> waves = new List<Wave>();
        private Model model;
        private Trigger trigger;
        private RuleSet ruleSet;

        public Scene(XElement scene):
            base(null, scene)
        {
            init();
        }

        public Scene():
            base(null,"Scene")
        {
            init();
            addChild(new Model(this));
            addChild(new Trigger(this));
            addChild(new RuleSet(this));
        }

        /// <summary>
        /// Each later Model, Trigger or RuleSet child replaces the reference kept for its kind.
        /// </summary>
        protected override void addChild(GenericSceneItem child)
        {
            base.addChild(child);
            if (child is Wave)
            {
                Wave wav = child as Wave;
                waves.Add(wav);
                // Numbers are assigned as waves are added, starting at 1, as childrenUpdated does.
                wav.setWaveNumber(waves.Count);
            }
            else if (child is Model)
            {
                model = child as Model;
            }
            else if (child is Trigger)
            {
                trigger = child as Trigger;
            }
            else if (child is RuleSet)
            {
                ruleSet = child as RuleSet;
            }
        }

        /// <summary>
        /// Rebuilds the wave list from the children in order, so after a reorder or removal that
        /// leaves three waves they are numbered 1, 2 and 3 with no gaps.
        /// </summary>
        internal override void childrenUpdated()
        {
            waves.Clear();
            int counter = 1;
            foreach (GenericSceneItem child in children)
            {
                Wave wav = child as Wave;
                if (wav != null)
                {
                    waves.Add(wav);
                    wav.setWaveNumber(counter);
                    counter++;
                }
            }
        }

        internal override void showControls(TableLayoutPanel panel)
        {
            panel.Controls.Clear();
        }

        internal Model getModel()
        {
            return model;
        }

        internal override string[] getValidSubTypes()
        {
            return new string[]{ "Wave","Trigger","RuleSet","Model","Other" };
        }

        internal override bool canDelete()
        {
            return false;
        }

        internal override void simpleWrite(StringBuilder output, string indent)
        {
            // The declaration is written first, and the attributes follow on the open Scene tag.
            output.AppendLine(indent + "<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
            output.Append(indent + "<Scene");
            writeFormattedXmlAttributes(output);
        }

        public void Write(StringBuilder sb)
        {
            Write(sb, "");
        }

        internal List<Wave> getWaves()
        {
            return waves;
        }
    }
}
