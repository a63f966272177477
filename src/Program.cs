using System;
using System.Windows.Forms;

namespace ChallengeEditor
{
    static class Program
    {
        /// <summary>
        /// Opens the editor window on a new scene.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
