using VALBERIO.CommonApp.Configs;

namespace VALBERIO.GUI.Main
{
    /// <summary>
    /// The main window: the game tree on the left, the chosen entry's page on the right, and the
    /// modpack web page button under the tree.
    /// </summary>
    internal partial class MainWindow : Form
    {
        public delegate void ModpackWebpageStart();
        /// <summary>
        /// Set for the shown game by ModpackWebPages; the web page button runs it.
        /// </summary>
        public ModpackWebpageStart modpackWebpageStart;

        public MainWindow()
        {
            InitializeComponent();
            FormClosed += (_sender, _e) => Config.Save();
        }

        public void AppCaption(string text)
        {
            Text = text;
        }

        private void btnWebPageModpack_Click(object sender, EventArgs e)
        {
            modpackWebpageStart?.Invoke();
        }
    }
}
