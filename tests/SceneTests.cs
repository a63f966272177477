/*
 * Tests Scene and its items without a window. write renders a scene and normalizes line ends.
 * control reads a panel cell by column and row, as each showControls places its controls. The
 * tests cover a new scene, an exact round trip of a loaded file, added waves, edits through the
 * controls, trigger reset, safe-spawn limiting, Other's Apply and wave numbering.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace ChallengeEditor.Tests
{
    public class SceneTests
    {
        const string Declaration = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n";

        static string write(Scene scene)
        {
            StringBuilder sb = new StringBuilder();
            scene.Write(sb);
            // AppendLine ends lines with Environment.NewLine, "\r\n" on Windows, so replacing it
            // lets every expected string use "\n" alone.
            return sb.ToString().Replace("\r\n", "\n");
        }

        static T control<T>(TableLayoutPanel panel, int column, int row) where T : Control
        {
            return (T)panel.GetControlFromPosition(column, row);
        }

        [Fact]
        public void NewSceneIsWritten()
        {
            // With no waves the rule set still writes waves="0", and each area is a leaf whose
            // text stays on the same line as its tags.
            Assert.Equal(Declaration +
                "<Scene>\n" +
                "  <model name=\"ch_glade\"/>\n" +
                "  <trigger id=\"Start\" repeat=\"false\"/>\n" +
                "  <RuleSet type=\"Survival\" waves=\"0\">\n" +
                "    <spawnAreas>\n" +
                "      <area>north</area>\n" +
                "      <area>east</area>\n" +
                "      <area>south</area>\n" +
                "      <area>west</area>\n" +
                "    </spawnAreas>\n" +
                "  </RuleSet>\n" +
                "</Scene>\n", write(new Scene()));
        }

        [Fact]
        public void LoadedSceneIsWrittenBackUnchanged()
        {
            // The trigger's if, then and playMusic load as Other, and so does note, whose
            // attribute and text must come back escaped exactly as written, through XAttribute and
            // XText.
            string file = Declaration +
                "<Scene>\n" +
                "  <model name=\"ch_havindr_arena\"/>\n" +
                "  <trigger id=\"Start\" repeat=\"true\">\n" +
                "    <if/>\n" +
                "    <then>\n" +
                "      <playMusic cue=\"music_encounter\" delay=\"3\"/>\n" +
                "    </then>\n" +
                "  </trigger>\n" +
                "  <RuleSet type=\"Survival\" waves=\"2\">\n" +
                "    <spawnAreas>\n" +
                "      <area>north</area>\n" +
                "      <area>southeast</area>\n" +
                "    </spawnAreas>\n" +
                "  </RuleSet>\n" +
                "  <wave>\n" +
                "    <spawn type=\"Orc_regular\" nr=\"3\"/>\n" +
                "  </wave>\n" +
                "  <wave>\n" +
                "    <spawn type=\"Troll_war\" nr=\"1\"/>\n" +
                "    <spawn type=\"Firedrake\" nr=\"2\"/>\n" +
                "  </wave>\n" +
                "  <note kind=\"a &amp; &quot;b&quot;\">x &lt; y</note>\n" +
                "</Scene>\n";
            Scene scene = new Scene(XElement.Parse(file));
            Assert.Equal(file, write(scene));
            // Waves are numbered in document order, starting at 1.
            Assert.Equal(new[] { "Wave 1", "Wave 2" }, scene.getWaves().Select(w => w.Text));
        }

        [Fact]
        public void AddedItemsAreWrittenAndCountedByTheRuleSet()
        {
            Scene scene = new Scene();
            // addNew resolves these names as class names in the ChallengeEditor namespace, so the
            // case must match.
            GenericSceneItem wave = scene.addNew("Wave");
            Assert.IsType<Spawn>(wave.addNew("Spawn"));
            scene.addNew("Wave");
            string written = write(scene);
            Assert.Contains("<RuleSet type=\"Survival\" waves=\"2\">", written);
            // A new spawn is expected to start as type Goblin_ranger, nr 1, and a wave with no
            // spawns closes with "/>".
            Assert.Contains("  <wave>\n    <spawn type=\"Goblin_ranger\" nr=\"1\"/>\n  </wave>\n  <wave/>\n", written);
        }

        [Fact]
        public void SpawnIsEditedThroughItsControls()
        {
            Spawn spawn = (Spawn)new Scene().addNew("Wave").addNew("Spawn");
            TableLayoutPanel panel = new TableLayoutPanel();
            spawn.showControls(panel);
            // Column 1 holds the editors: row 0 the count box, row 1 the mob box.
            TextBox count = control<TextBox>(panel, 1, 0);
            count.Text = "4";
            // Text that is not a number is expected to leave the count at the last valid value, 4.
            count.Text = "four";
            control<ComboBox>(panel, 1, 1).Text = "Orc_regular";
            Assert.Equal(4, spawn.Count);
            Assert.Equal("Spawn: 4x Orc_regular", spawn.Text);
        }

        [Fact]
        public void AreasAreTickedAndUntickedInTheGrid()
        {
            Scene scene = new Scene();
            // In a new scene Nodes[2] is the rule set, after model and trigger, and its first
            // child is the spawn areas.
            SpawnArea areas = (SpawnArea)scene.Nodes[2].Nodes[0];
            TableLayoutPanel panel = new TableLayoutPanel();
            areas.showControls(panel);
            // The expected node texts show row 0 is north and row 4 northeast: ticking appends an
            // area at the end and unticking removes it.
            control<CheckBox>(panel, 0, 4).Checked = true;
            control<CheckBox>(panel, 0, 0).Checked = false;
            Assert.Equal(new[] { "east", "south", "west", "northeast" }, areas.Nodes.Cast<TreeNode>().Select(n => n.Text));
            // Rebuilding the grid checks that the boxes are read back from the area children.
            areas.showControls(panel);
            Assert.False(control<CheckBox>(panel, 0, 0).Checked);
            Assert.True(control<CheckBox>(panel, 0, 4).Checked);
        }

        [Fact]
        public void TriggerResetTakesTheArenaPreset()
        {
            Scene scene = new Scene(XElement.Parse(
                "<Scene><model name=\"ch_havindr_arena\"/><trigger id=\"Old\" repeat=\"true\"/><wave/></Scene>"));
            TreeView tree = new TreeView();
            tree.Nodes.Add(scene);
            TableLayoutPanel panel = new TableLayoutPanel();
            // Selecting the trigger first lets the test check that its replacement takes the
            // selection, as replaceInParentWith does inside a TreeView.
            tree.SelectedNode = scene.Nodes[1];
            ((Trigger)scene.Nodes[1]).showControls(panel);
            // For ch_havindr_arena the reset is expected to give id Start, repeat false and a
            // playAnimation action.
            control<Button>(panel, 0, 0).PerformClick();

            Trigger reset = Assert.IsType<Trigger>(scene.Nodes[1]);
            Assert.Equal("Trigger [ Start ]", reset.Text);
            Assert.Same(reset, tree.SelectedNode);
            Assert.Equal("Start", control<TextBox>(panel, 1, 2).Text);
            // Still three children, because the old trigger is removed before the new one is
            // placed at its index.
            Assert.Equal(3, scene.children.Count);
            string written = write(scene);
            Assert.Contains("<playAnimation name=\"rope4\" loop=\"true\"/>", written);
            Assert.Contains("<trigger id=\"Start\" repeat=\"false\">\n    <if/>\n    <then>", written);
        }

        [Fact]
        public void SafeSpawnsOnlyLimitsTheMobListToTheArena()
        {
            Scene scene = new Scene();
            Spawn spawn = (Spawn)scene.addNew("Wave").addNew("Spawn");
            TableLayoutPanel panel = new TableLayoutPanel();
            spawn.showControls(panel);
            // Before the model changes, the mob box holds the full list.
            Assert.Equal(87, control<ComboBox>(panel, 1, 1).Items.Count);

            // Model's showControls clears the shared panel, so the spawn's controls are gone until
            // they are rebuilt below.
            scene.getModel().showControls(panel);
            control<ComboBox>(panel, 1, 0).Text = "ch_havindr_arena";
            // The flag is never written, yet the spawn is expected to read it when it builds its
            // list.
            control<CheckBox>(panel, 1, 1).Checked = true;
            spawn.showControls(panel);
            ComboBox mobs = control<ComboBox>(panel, 1, 1);
            Assert.Equal(15, mobs.Items.Count);
            Assert.Equal("beholder_malign", mobs.Items[0]);
            Assert.Contains("<model name=\"ch_havindr_arena\"/>", write(scene));
        }

        [Fact]
        public void OtherAppliesParsedTextAndKeepsItselfOnBadText()
        {
            Scene scene = new Scene();
            GenericSceneItem wave = scene.addNew("Wave");
            GenericSceneItem other = wave.addNew("Other");
            TableLayoutPanel panel = new TableLayoutPanel();
            other.showControls(panel);
            TextBox box = control<TextBox>(panel, 0, 0);
            // A new Other is an empty element written as one line ending in a line break, hence
            // the Trim.
            Assert.Equal("<Other/>", box.Text.Trim());

            // An unclosed tag fails XElement.Parse, and apply returns without touching the tree.
            box.Text = "<spawn type=\"Orc_regular\"";
            control<Button>(panel, 0, 1).PerformClick();
            Assert.Same(other, wave.Nodes[0]);

            box.Text = "<spawn type=\"Orc_regular\" nr=\"2\"/>";
            control<Button>(panel, 0, 1).PerformClick();
            // Valid spawn text replaces the Other with a Spawn at the same place.
            Assert.Equal("Spawn: 2x Orc_regular", Assert.IsType<Spawn>(wave.Nodes[0]).Text);
            Assert.Single(wave.children);
        }

        [Fact]
        public void WavesAreNumberedFromOneAfterDeleteAndMove()
        {
            Scene scene = new Scene();
            GenericSceneItem first = scene.addNew("Wave");
            scene.addNew("Wave");
            GenericSceneItem last = scene.addNew("Wave");
            // Both remove and move run childrenUpdated, after which the waves are expected to be
            // numbered from 1 again.
            scene.remove(first);
            scene.moveChild(last, -1);
            Wave[] waves = scene.Nodes.OfType<Wave>().ToArray();
            Assert.Equal(new[] { "Wave 1", "Wave 2" }, waves.Select(w => w.Text));
            // The last wave, moved up one place, is now first and shown as Wave 1.
            Assert.Same(last, waves[0]);
        }
    }
}
