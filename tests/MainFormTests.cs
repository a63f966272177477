/*
 * Tests MainForm's open and save against a temporary file. A scene with a model, a rule set and
 * two waves is opened and saved back, and the saved text is checked for the rule set's wave count
 * and the spawn tag. Then a file that is not XML and a spawn without nr must each throw while the
 * form keeps the same scene instance.
 */
using System;
using System.IO;
using Xunit;

namespace ChallengeEditor.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void OpensSavesAndKeepsTheSceneOnABadFile()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "<Scene><model name=\"ch_glade\"/><RuleSet><spawnAreas/></RuleSet><wave><spawn type=\"Druid\" nr=\"2\"/></wave><wave/></Scene>");
                using (MainForm form = new MainForm())
                {
                    form.open(path);
                    Scene scene = form.getScene();
                    // setScene makes the loaded scene the tree's only root node.
                    Assert.Same(scene, Assert.Single(scene.TreeView.Nodes));
                    form.save(path);
                    string saved = File.ReadAllText(path);
                    // The loaded RuleSet has no attributes, so this expects the rule set to write
                    // its type and the number of waves itself.
                    Assert.Contains("<RuleSet type=\"Survival\" waves=\"2\">", saved);
                    Assert.Contains("<spawn type=\"Druid\" nr=\"2\"/>", saved);

                    File.WriteAllText(path, "not xml");
                    // open loads the whole file before setScene runs, so each failure here leaves
                    // the scene opened above.
                    Assert.ThrowsAny<Exception>(() => form.open(path));
                    File.WriteAllText(path, "<Scene><wave><spawn type=\"Druid\"/></wave></Scene>");
                    Assert.ThrowsAny<Exception>(() => form.open(path));
                    Assert.Same(scene, form.getScene());
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
