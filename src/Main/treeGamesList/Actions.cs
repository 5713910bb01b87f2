/*
 * Fills the games tree from Controls.GamesX, creating one tree node with an icon and one Game
 * control per game, and selects the saved active game. Controls.Games is filled in the same order
 * as the nodes, so a node's Index also indexes its Game control. Selecting a node shows the
 * matching control and records its menu ID as the active game, and focus changes tint the selected
 * node.
 */
using VALBERIO.CommonApp.Configs;
using VALBERIO.GUI.Common;
using VALBERIO.GUI.Games.GameControl;
using System;
using System.Windows.Forms;
using Image = System.Drawing.Image;

namespace VALBERIO.GUI.Main.treeGamesList
{
    class Actions
    {
        public Actions()
        {
            // Загрузка игр в список
            foreach (var game in Controls.GamesX)
            {
                var mainWindow = Controls.mainWindow;
                var treeNode = mainWindow?.treeGamesList.Nodes.Add(game.GameName);
                // Each icon is appended as it is loaded, so the node's image index is the last
                // index in the list.
                Controls.mainWindow?.imgListTreeView.Images.Add(Image.FromFile(System.IO.Path.Combine("AppResources", "Games", "Icons", game.Icon)));
                var imageIndex = mainWindow is null ? 0 : mainWindow.imgListTreeView.Images.Count - 1;
                treeNode.ImageIndex = imageIndex;
                treeNode.SelectedImageIndex = imageIndex;

                treeNode.Name = game.GameMenuID;

                Game control = new(game);
                control.GameIndex = treeNode.Index;
                Controls.Games.Add(control);

                // The AfterSelect handler is attached only after this loop, so setting
                // SelectedNode here does not show the control, and it is shown explicitly instead.
                if (Config.Settings.ActiveGame == game.GameMenuID)
                {
                    // Set start node
                    Controls.mainWindow.treeGamesList.SelectedNode = treeNode;
                    control.ShowControl();
                }
            }

            // Добавление событий
            Controls.mainWindow.treeGamesList.AfterSelect += new TreeViewEventHandler(this.TreeGamesList_AfterSelect);
            Controls.mainWindow.treeGamesList.LostFocus += (_sender, _e) => treeGamesList_LostFocus();
            Controls.mainWindow.treeGamesList.GotFocus += (_sender, _e) => treeGamesList_GotFocus();
        }

        private void TreeGamesList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The node's Name holds the game's GameMenuID, which the constructor compares with
            // ActiveGame to pick the start node.
            CommonApp.Configs.Config.Settings.ActiveGame = Controls.mainWindow.treeGamesList.SelectedNode.Name;
            Controls.Games[Controls.mainWindow.treeGamesList.SelectedNode.Index].ShowControl();
        }

        /// <summary>
        /// The tint keeps the selected game marked while the tree has no focus.
        /// </summary>
        private void treeGamesList_LostFocus() => Controls.mainWindow.treeGamesList.SelectedNode?.BackColor = System.Drawing.SystemColors.ActiveCaption;
        /// <summary>
        /// Color.Empty returns the node to the tree's default background. With no node selected
        /// there is nothing to tint.
        /// </summary>
        private void treeGamesList_GotFocus() => Controls.mainWindow.treeGamesList.SelectedNode?.BackColor = System.Drawing.Color.Empty;
    }
}
