/*
 * Keeps the set of enabled spawn directions in step with the Area children. Adding an Area child
 * records its name and removing one drops it. The panel's eight checkboxes add or remove both the
 * name and the matching Area. A new instance starts with north, east, south and west.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace ChallengeEditor
{
    class SpawnArea:GenericSceneItem
    {
        /// <summary>
        /// Names of the enabled areas; the checkboxes read this set to decide their initial state.
        /// </summary>
        HashSet<string> spawns = new HashSet<string>();
        
        public SpawnArea(GenericSceneItem parent, XElement child):
            base(parent, child)
        {
        }

        public SpawnArea(GenericSceneItem parent):
            base(parent,"spawnAreas")
        {
            addSpawn("north");
            addSpawn("east");
            addSpawn("south");
            addSpawn("west");
        }

        protected override void addChild(GenericSceneItem child)
        {
            base.addChild(child);
            if (child is Area)
            {
                spawns.Add(child.xText());
            }
        }

        internal override void remove(GenericSceneItem child)
        {
        	if(child is Area)
            {
                spawns.Remove(child.xText());
            }
            base.remove(child);
        }
        internal override void showControls(TableLayoutPanel panel)
        {
            panel.Controls.Clear();
            // The four diagonal directions are offered here, although a new instance starts with
            // only the four cardinal ones.
            string[] areaNames = new string[]{ "north","east","south","west","northeast","northwest","southeast","southwest"};
            for (int i = 0; i < areaNames.Count();i++ )
            {
                {
                    CheckBox box = new CheckBox();
                    box.Checked = spawns.Contains(areaNames[i]);
                    panel.Controls.Add(box, 0, i);
                    // The checkbox name carries the area name to boxChecked, which has no other
                    // way to tell the boxes apart.
                    box.Name = areaNames[i];
                    box.CheckedChanged += boxChecked;
                }
                {
                    Label label = new Label();
                    label.Text = areaNames[i];
                    label.Dock = DockStyle.Fill;
                    panel.Controls.Add(label, 1, i);
                }
            }
        }

        private void boxChecked(object sender, EventArgs args)
        {
            CheckBox box = sender as CheckBox;
            if (box != null)
            {
                string name = box.Name;
                if (box.Checked)
                {
                    addSpawn(name);
                }
                else
                {
                    removeSpawn(name);
                }

            }
        }

        /// <summary>
        /// Removes only the first Area whose name matches and then stops iterating, so any later
        /// copy with the same name stays in place.
        /// </summary>
        private void removeSpawn(string areaName)
        {
            spawns.Remove(areaName);
            foreach(GenericSceneItem item in children)
            {
                Area area = item as Area;
                if (area != null && area.getAreaName() == areaName)
                {
                    removeChild(area);
                    break;
                }
            }
        }

        /// <summary>
        /// Adds the name to the set and appends a new Area child carrying it; the Area constructor
        /// also sets its element's text.
        /// </summary>
        private void addSpawn(string area)
        {
            spawns.Add(area);
            addChild(new Area(this, area));
        }

        internal override string[] getValidSubTypes()
        {
            return new string[]{ };
        }
    }
}
