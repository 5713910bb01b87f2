/*
 * Drives the launcher's main window to check a game's page: choosing an entry in the games tree,
 * the status each page button reports, what Play writes before it starts the game, and how
 * installing the load order picks its files and keeps a backup. Each test calls StandIn.Install
 * and then runs its body through Launcher.Run, which executes it on the one shared STA thread and
 * rethrows any failure on the test thread. Launcher.Start clears the program's shared Controls
 * state and shows a new main window. Launcher.WaitUntil and Launcher.Pump pump messages so that
 * asynchronous work can finish, and a Dialogs instance answers message boxes and keeps their
 * texts.
 */
using VALBERIO.CommonApp.Load;
using VALBERIO.GUI.Common;
using VALBERIO.GUI.Games.GameControl.BaseControl;
using VALBERIO.GUI.Games.GameControl.ButtonLabel;

namespace VALBERIO.Tests
{
    public class GamePageTests
    {
        [Fact]
        public void ChoosingAnEntryShowsItsPageAndIsKeptOverARestart()
        {
            StandIn.Install();
            Launcher.Run(() =>
            {
                // Another entry is saved as the active game, so selecting SampleGame below is a
                // real change of page and not the page loaded at startup.
                Launcher.Start("ModpacksChecksums");
                TreeView tree = Controls.mainWindow.treeGamesList;
                // Setting SelectedNode is what loads the page; Single throws if no node, or more
                // than one node, is named SampleGame.
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(node => node.Name == "SampleGame");
                Assert.Equal("Sample Game", Controls.mainWindow.Text);
                // The games panel must hold exactly one control, a BaseControl, so the new page
                // replaced the previous one instead of being added beside it.
                BaseControl page = Assert.IsType<BaseControl>(Assert.Single(Controls.mainWindow.panelGames.Controls.Cast<Control>()));
                Assert.Contains(page.Controls.OfType<Label>(), label => label.Text == "Sample Game Modpack");
                // Assert.Equal on sequences also checks order, so the buttons must appear in
                // ButtonsList in exactly this order.
                Assert.Equal(new[] { "Play", "Install the modpack", "Install the components", "Optional mods", "Install the load order" }, page.ButtonsList.Select(button => button.btnButton.Text));

                Controls.mainWindow.Close();
                // With null, Launcher.Start leaves Settings.xml as the last run left it, so the
                // check below passes only if the program itself saved the selection made above.
                Launcher.Start(null);
                Assert.Equal("SampleGame", Controls.mainWindow.treeGamesList.SelectedNode.Name);
            });
        }

        [Fact]
        public void ButtonsShowTheirControllersStatus()
        {
            StandIn.Install();
            Launcher.Run(() =>
            {
                Launcher.Start();
                // The button is kept in a variable and read again after each Activate, so the
                // later checks apply to this same control.
                ButtonLabel play = StandIn.Button("Play");
                Assert.Equal(("Game version 1.2.3.4", "ok"), (play.StatusText(), play.StatusIcon()));
                Assert.Equal($"The game in {StandIn.GameFolder} has the version that the modpack needs.", play.StatusToolTip());
                Assert.Equal(("The modpack is not installed", "wrong"), (StandIn.Button("Install the modpack").StatusText(), StandIn.Button("Install the modpack").StatusIcon()));
                Assert.Equal(("The components are not installed", "wrong"), (StandIn.Button("Install the components").StatusText(), StandIn.Button("Install the components").StatusIcon()));
                Assert.Equal(("The male player is installed", "ok"), (StandIn.Button("Optional mods").StatusText(), StandIn.Button("Optional mods").StatusIcon()));
                Assert.Equal(("The load orders are ready", "ok"), (StandIn.Button("Install the load order").StatusText(), StandIn.Button("Install the load order").StatusIcon()));

                // Another game version, and the first failing controller's messages.
                File.Copy(typeof(Before).Assembly.Location, StandIn.Game("SampleGame.exe"), true);
                // Copying the plugin from Components into Data turns the components status from
                // not installed to installed.
                File.Copy(StandIn.Game("Components", "SampleComponents.esp"), StandIn.Game("Data", "SampleComponents.esp"));
                // The statuses are checked only after Activate, which makes the page evaluate the
                // changed files again.
                Controls.ActiveGameControl.Activate();
                Assert.Equal(("Game version 1.0.0.0 is not supported", "wrong"), (play.StatusText(), play.StatusIcon()));
                Assert.Equal(("The components are installed", "ok"), (StandIn.Button("Install the components").StatusText(), StandIn.Button("Install the components").StatusIcon()));
                File.Delete(StandIn.Game("SampleGame.exe"));
                Controls.ActiveGameControl.Activate();
                // The tooltip joins the folder and the file name with a backslash on every
                // platform.
                Assert.Equal($"{StandIn.GameFolder}\\SampleGame.exe does not exist.", play.StatusToolTip());
            });
        }

        [Fact]
        public void PlayRewritesTheSettingsAndStartsTheGame()
        {
            StandIn.Install();
            Launcher.Run(() =>
            {
                Launcher.Start();
                // PerformClick returns before the game has run, so the test waits for started.log
                // to appear in the game folder.
                StandIn.Button("Play").btnButton.PerformClick();
                Launcher.WaitUntil(() => File.Exists(StandIn.Game("started.log")));
                // ReadAllLines returns every line, so the order and the blank line between the
                // sections are checked too.
                Assert.Equal(new[] { "[Display]", "bBorderless=1", "iPresentInterval=0", "fGamma=1.0", "", "[General]", "sLanguage=ENGLISH" }, File.ReadAllLines(StandIn.Game("SampleGame.ini")));
                Rectangle screen = Screen.PrimaryScreen.Bounds;
                string[] prefs = File.ReadAllLines(Path.Combine(StandIn.MyGamesFolder, "SampleGamePrefs.ini"));
                // The window is centred for 1280×720 on the primary screen: on a 1920×1080 screen
                // X = (1920 - 1280) / 2 = 320 and Y = (1080 - 720) / 2 = 180.
                Assert.Contains($"iLocation X={(screen.Width - 1280) / 2}", prefs);
                Assert.Contains($"iLocation Y={(screen.Height - 720) / 2}", prefs);
                // The same Y offset must also reach the OneTweak plugin settings.
                Assert.Contains($"WindowPosY={(screen.Height - 720) / 2}", File.ReadAllLines(StandIn.Game("Data", "SKSE", "Plugins", "OneTweak.ini")));
                // After Play, SampleGameCustom.ini is read-only while SampleGame.ini stays
                // writable.
                Assert.True(new FileInfo(StandIn.Game("SampleGameCustom.ini")).IsReadOnly);
                Assert.False(new FileInfo(StandIn.Game("SampleGame.ini")).IsReadOnly);
            });
        }

        [Fact]
        public void PlayWarnsOfADocumentsPathWithOtherCharactersAndNoCancels()
        {
            StandIn.Install();
            Launcher.Run(() =>
            {
                Launcher.Start();
                // A documents path containing a non-ASCII letter is set on the loaded game data,
                // so Play asks before it continues.
                Controls.ActiveGameControl.GameData.MyGamesPath = "/home/Jörg/My Games";
                using Dialogs dialogs = new(DialogResult.No);
                StandIn.Button("Play").btnButton.PerformClick();
                // Exactly one message box opened, and its text names the path.
                Assert.Contains("/home/Jörg/My Games", Assert.Single(dialogs.Messages));
                // Answering No must stop the launch; a second of pumping gives a started game time
                // to write its log, so the log's absence shows it was not started.
                Launcher.Pump(1000);
                Assert.False(File.Exists(StandIn.Game("started.log")));
                // bBorderless is still 0 while a completed Play writes 1, so the settings were not
                // rewritten either.
                Assert.Equal(new[] { "bBorderless=0" }, File.ReadAllLines(StandIn.Game("SampleGame.ini")).Where(line => line.StartsWith("bBorderless")));
            });
        }

        [Fact]
        public void LoadOrderInstallsThePluginsOfDataAndKeepsABackup()
        {
            StandIn.Install();
            Launcher.Run(() =>
            {
                Launcher.Start();
                using Dialogs dialogs = new();
                StandIn.Button("Install the load order").btnButton.PerformClick();
                // In plugins.txt each plugin is marked with an asterisk, while loadorder.txt lists
                // the same names without it.
                Assert.Equal(new[] { "*SampleGame.esm", "*Update.esm", "*MaleBody.esp" }, File.ReadAllLines(Path.Combine(StandIn.AppDataFolder, "plugins.txt")));
                Assert.Equal(new[] { "SampleGame.esm", "Update.esm", "MaleBody.esp" }, File.ReadAllLines(Path.Combine(StandIn.AppDataFolder, "loadorder.txt")));
                Assert.Contains("The load order is installed.", Assert.Single(dialogs.Messages));

                // Installing again over the existing files leaves exactly one plugins_*.bak in the
                // AppData folder.
                StandIn.Button("Install the load order").btnButton.PerformClick();
                Assert.Single(Directory.GetFiles(StandIn.AppDataFolder, "plugins_*.bak"));

                // Without the male plugins.txt in the LoadOrder folder, the install reports
                // failure instead.
                File.Delete(StandIn.Game("LoadOrder", "Male", "plugins.txt"));
                StandIn.Button("Install the load order").btnButton.PerformClick();
                // The Dialogs instance keeps every message of this test, so only the newest one is
                // checked.
                Assert.Contains("The load order was not installed.", dialogs.Messages.Last());

                // Without the player marker, the female load order is the one installed.
                File.Delete(StandIn.Game("GenderGame", "gender"));
                StandIn.Button("Install the load order").btnButton.PerformClick();
                Assert.Contains("The load order is installed.", dialogs.Messages.Last());
                // The female list lacks MaleBody.esp, which shows that the other set of files was
                // used.
                Assert.Equal(new[] { "*SampleGame.esm", "*Update.esm" }, File.ReadAllLines(Path.Combine(StandIn.AppDataFolder, "plugins.txt")));
            });
        }
    }
}
