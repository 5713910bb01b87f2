/*
 * Starts the launcher with a saved selection and checks the game tree, its icons, and the control
 * placed in the games panel.
 */
using VALBERIO.GUI.Common;

namespace VALBERIO.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartFillsTheTreeWithIconsAndReselectsTheSavedGame()
        {
            Launcher.Run(() =>
            {
                // The name passed here is the node expected to be selected after start.
                Launcher.Start("ModpacksChecksums");
                TreeView tree = Controls.mainWindow.treeGamesList;
                // The node texts are sorted first, so the test does not depend on the order the
                // tree is filled in.
                Assert.Equal(new[] { "Modpack files check", "Sample Game" }, tree.Nodes.Cast<TreeNode>().Select(node => node.Text).OrderBy(text => text));
                Assert.Equal(2, Controls.mainWindow.imgListTreeView.Images.Count);
                // Each of the two nodes gets its own image index in the image list.
                Assert.Equal(new[] { 0, 1 }, tree.Nodes.Cast<TreeNode>().Select(node => node.ImageIndex).OrderBy(index => index));
                Assert.Equal("ModpacksChecksums", tree.SelectedNode.Name);
                Assert.IsType<GUI.ModpacksChecksums.CoreControl>(Assert.Single(Controls.mainWindow.panelGames.Controls.Cast<Control>()));
            });
        }
    }
}
