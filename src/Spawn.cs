/*
 * Edits one spawn entry: a count and a mob type, loaded from the nr and type attributes or
 * defaulted to one Goblin_ranger. Every change to either value, through the properties or through
 * the panel's text box and combo box, rebuilds the node text. The combo box's choices depend on
 * the scene's model, which is found by walking up the parent chain. Write emits a self-closing
 * spawn element from the current values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace ChallengeEditor
{
    class Spawn:GenericSceneItem
    {
        int count;
        string mobType;
        /// <summary>
        /// Full list, offered when no model applies or when the model name matches neither special
        /// case.
        /// </summary>
        string[] mobs = new string[] { 
            "Beastman_brute", 
            "Beastman_brute_earth", 
            "Beastman_brute_fire", 
            "Beastman_chieftain", 
            "Beastman_raider", 
            "Beastman_raider_lightning", 
            "Beastman_raider_water", 
            "Beastman_torcher", 
            "Beholder_benign", 
            "Beholder_malign", 
            "Boss_Cult_Cold", 
            "Boss_Cult_Fire", 
            "Boss_Cult_Leader", 
            "Boss_Cult_Lightning", 
            "Boss_Cult_Nature", 
            "Boss_Machine_Warlock", 
            "Boss_Vlad_Swamp", 
            "Boss_Warlord", 
            "Daemon_greater", 
            "Daemon_lesser", 
            "Daemon_lord", 
            "Druid", 
            "Dwarf_captain", 
            "Dwarf_captain_noshield", 
            "Dwarf_mage", 
            "Dwarf_smith", 
            "Dwarf_warrior", 
            "Dwarf_warrior_noshield", 
            "Elemental", 
            "Elemental_Arcane", 
            "Elemental_Cold", 
            "Elemental_Fire", 
            "Elemental_Life", 
            "Elemental_Lightning", 
            "Elemental_Poison", 
            "Elemental_Steam", 
            "Elemental_Water", 
            "Firedrake", 
            "Ghost", 
            "Ghoul", 
            "Ghoul_flamer", 
            "Goblin_bomber", 
            "Goblin_commando", 
            "Goblin_commando_bush", 
            "Goblin_miner", 
            "Goblin_pirate", 
            "Goblin_ranger", 
            "Goblin_rogue", 
            "Goblin_rogue_archer", 
            "Goblin_shaman", 
            "Goblin_warlock", 
            "Goblin_warrior", 
            "Goblin_warrior_archer", 
            "Goblin_warrior_captain", 
            "Goblin_warrior_captain_noshield", 
            "Goblin_warrior_noshield", 
            "Necromancer", 
            "Orc_berserk", 
            "Orc_captain", 
            "Orc_captain_noarmour", 
            "Orc_captain_noshield", 
            "Orc_regular", 
            "Orc_warrior", 
            "Orc_warrior_noarmour", 
            "Orc_warrior_noshield", 
            "Skeleton_archer", 
            "Skeleton_darksoul_arcane", 
            "Skeleton_darksoul_arcane_mug", 
            "Skeleton_darksoul_frost", 
            "Skeleton_darksoul_lightning", 
            "Skeleton_darksoul_poison", 
            "Skeleton_noob", 
            "Skeleton_swordsman", 
            "Skeleton_wight", 
            "Spider_baby", 
            "Spider_forest", 
            "Spider_poison", 
            "Swampthing", 
            "Troll_forest", 
            "Troll_forest_unarmed", 
            "Troll_snow", 
            "Troll_stone", 
            "Troll_stone_unarmed", 
            "Troll_war", 
            "Troll_war_arbalest", 
            "Warlock", 
            "Warlock_Ice" 
        };

        /// <summary>
        /// Offered only when the model name is ch_glade and the model reports safe spawns only.
        /// </summary>
        string[] mobs_Glade = new string[] { 
            "beastman_brute", 
            "beastman_brute_earth", 
            "beastman_brute_fire", 
            "beastman_chieftain", 
            "beastman_raider", 
            "beastman_raider_lightning", 
            "beastman_raider_water", 
            "druid", 
            "goblin_bomber", 
            "goblin_ranger", 
            "goblin_rogue", 
            "goblin_rogue_archer", 
            "goblin_shaman", 
            "orc_berserk", 
            "orc_regular", 
            "troll_forest", 
            "troll_forest_unarmed" 
        };

        /// <summary>
        /// Offered only for ch_havindr_arena, under the same safe-spawns condition.
        /// </summary>
        string[] mobs_Havindr = new string[] { 
            "beholder_malign", 
            "boss_warlord", 
            "firedrake", 
            "orc_berserk", 
            "orc_captain", 
            "orc_regular", 
            "orc_warrior", 
            "spider_forest", 
            "spider_poison", 
            "troll_snow", 
            "troll_stone", 
            "troll_stone_unarmed", 
            "troll_war", 
            "troll_war_arbalest", 
            "warlock" 
        };

        
        public Spawn(GenericSceneItem parent, XElement child):
            base(parent,child)
        {
            // A missing nr or type attribute throws when .Value is read, and a non-numeric nr
            // makes Int32.Parse throw, so the element must carry both.
            count = Int32.Parse(child.Attribute("nr").Value);
            mobType = child.Attribute("type").Value;
            setText();
        }
        public Spawn(GenericSceneItem parent) :
            base(parent, "spawn")
        {
            count = 1;
            mobType = "Goblin_ranger";
            setText();
        }

        /// <summary>
        /// Only defers to the base; spawns accept no sub types.
        /// </summary>
        protected override void addChild(GenericSceneItem child)
        {
            base.addChild(child);
        }

        public int Count
        {
            get { return count; }
            // Setting either property refreshes the tree text; for example, Count = 3 with type
            // Orc_regular shows "Spawn: 3x Orc_regular".
            set { count = value;
                setText();
            }
        }

        public string MobType
        {
            get { return mobType; }
            set
            {
                mobType = value;
                setText();
            }
        }

        private void setText()
        {
            Text = "Spawn: " + count + "x " + mobType;
        }

        /// <summary>
        /// Lays out a two-row grid. Row 0 holds the count label and text box, and row 1 holds the
        /// mob type label and combo box. Each input is wired to a handler that writes straight back
        /// into this spawn.
        /// </summary>
        internal override void showControls(TableLayoutPanel panel)
        {
            panel.Controls.Clear();


            {
                Label label = new Label();
                label.Text = "Count:";
                label.Dock = DockStyle.Fill;
                panel.Controls.Add(label, 0, 0);

                TextBox box = new TextBox();
                box.Text = count.ToString();
                panel.Controls.Add(box, 1, 0);
                // Each keystroke fires TextChanged, so the count updates while the user types.
                box.TextChanged += countChanged;
            }

            {
                Label label = new Label();
                label.Text = "Mob Type:";
                panel.Controls.Add(label, 0, 1);

                ComboBox box = new ComboBox();

                // A null model name falls to default, so the full list shows when no scene model
                // is found or the model does not restrict spawns.
                switch(getModel())
                {
                    case "ch_glade":
                        box.Items.AddRange(mobs_Glade);
                        break;
                        case "ch_havindr_arena":
                        box.Items.AddRange(mobs_Havindr);
                        break;
                    default:
                        box.Items.AddRange(mobs);
                        break;
                }

                // Setting Text keeps a mob type that is not in the list, since a ComboBox with the
                // default drop-down style accepts free text.
                box.Text = mobType;
                panel.Controls.Add(box, 1, 1);
                // The handler is attached after the initial text is set, so filling the box does
                // not fire it.
                box.TextChanged += mobTypeChanged;
            }
        }

        /// <summary>
        /// Walks from this node up through getParent to the first Scene that has a model. It
        /// returns that model's name only when the model reports safe spawns only; otherwise, or
        /// when no such Scene exists, it returns null.
        /// </summary>
        private string getModel()
        {
            for (GenericSceneItem o = this; o != null; o = o.getParent() )
            {
                if (o is Scene)
                {
                    if ((o as Scene).getModel() != null)
                    {
                        Model model = (o as Scene).getModel();
                        if (!model.safeSpawnsOnly())
                        {
                            return null;
                        }
                        return model.getName();
                    }
                }
            }
            return null;
        }


        private void mobTypeChanged(object source, EventArgs args)
        {
            // Takes whatever text the combo box holds, whether typed or picked.
            mobType = (source as ComboBox).Text;
            setText();
        }

        private void countChanged(object source, EventArgs args)
        {
            int val;
            // Text that does not parse, such as an empty box or "3a", leaves the count unchanged,
            // so the node keeps its last valid value.
            if (int.TryParse((source as TextBox).Text, out val))
            {
                count = val;
                setText();
            }
        }

        internal override string[] getValidSubTypes()
        {
            return new string[] { };
        }

        /// <summary>
        /// Writes one line such as &lt;spawn type="Orc_regular" nr="3"/&gt; at the given indent and
        /// nothing else.
        /// </summary>
        internal override void Write(System.Text.StringBuilder sb, string indent)
        {
            // XAttribute escapes a typed type that holds a quote, ampersand or angle bracket.
            sb.AppendFormat(indent + "<spawn {0} nr=\"{1}\"/>", new XAttribute("type", mobType), count);
            sb.AppendLine();
        }
    }
}
