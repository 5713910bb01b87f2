/*
 * Exercises the optional-mods screen that replaces a game's page: its list of mods, ticking and
 * unticking them with the files and plugins.txt lines that follow, the mods that ticking one entry
 * unselects, and switching between the male and female player. Open presses the page button,
 * asserts that a CoreControl now fills the games panel and waits until the list is enabled and
 * Modlist.ModlistWait is false; every test calls it after Launcher.Start. ModlistWait is the
 * shared busy flag: the tests wait on it after each change, and one test sets it by hand to see a
 * request refused. Two tests hold a file open with FileShare.None before the run, so the copy of
 * that file fails and the failure path can be checked.
 */
using VALBERIO.GUI.Common;
using VALBERIO.GUI.Games.GameControl.BaseControl;
using VALBERIO.GUI.Games.GameControl.OptionalMods;
using ModlistState = VALBERIO.GUI.Games.GameControl.OptionalMods.Modlist.Modlist;

namespace VALBERIO.Tests
{
    public class OptionalModsTests
    {
        /// <summary>
        /// Opens the optional-mods screen from the page's button and waits until its list is built.
        /// </summary>
        internal static CoreControl Open()
        {
            StandIn.Button("Optional mods").btnButton.PerformClick();
            CoreControl screen = Assert.IsType<CoreControl>(Assert.Single(Controls.mainWindow.panelGames.Controls.Cast<Control>()));
            // Both conditions must hold before the list is read, so its items and ticks are
            // complete.
            Launcher.WaitUntil(() => screen.chModList.Enabled && !ModlistState.ModlistWait);
            return screen;
        }

        /// <summary>
        /// CheckedItems holds the item strings, so the cast gives the names of the ticked mods.
        /// </summary>
        private static string[] Ticked(CoreControl screen) => screen.chModList.CheckedItems.Cast<string>().ToArray();

        [Fact]
        public void TheScreenReplacesThePageUntilBack()
        {
            StandIn.Install();
            Launcher.Run(() =>
            {
                Launcher.Start();
                // Putting the Old Layout Mod's texture into Data before opening makes the screen
                // find that mod installed and tick it.
                File.Copy(StandIn.Game("Optional", "Old Layout Mod", "GameFolder", "Data", "textures", "sky.dds"), StandIn.Game("Data", "textures", "sky.dds"), true);
                CoreControl screen = Open();
                // While the screen is shown the games tree is disabled, so no other game can be
                // chosen.
                Assert.False(Controls.mainWindow.treeGamesList.Enabled);
                Assert.True(Controls.OptionalModsControlActive);
                Assert.Equal(new[] { "Checked Content", "Night Sky", "Old Layout Mod" }, screen.chModList.Items.Cast<string>());
                Assert.Equal(new[] { "Old Layout Mod" }, Ticked(screen));
                // After opening, sky.dds also exists under the mod's UnSelected folder.
                Assert.True(File.Exists(StandIn.Game("Optional", "Old Layout Mod", "UnSelected", "GameFolder", "Data", "textures", "sky.dds")));

                // Index 1 is Night Sky, and selecting it shows its description.
                screen.chModList.SelectedIndex = 1;
                Assert.Equal("A night sky. Installing it removes the Old Layout Mod.\n", screen.txtModDescription.Text);

                // Back puts a BaseControl page in the panel again and enables the tree.
                screen.btnBack.PerformClick();
                Assert.IsType<BaseControl>(Assert.Single(Controls.mainWindow.panelGames.Controls.Cast<Control>()));
                Assert.True(Controls.mainWindow.treeGamesList.Enabled);
            });
        }

        [Fact]
        public void TickingAModInstallsItAndRemovesTheModsItUnselects()
        {
            StandIn.Install();
            // Night Sky's UnSelectOptions names, one per line, the mods that ticking it removes;
            // the first line differs from its list entry only in case, and Checked only begins the
            // name Checked Content, which the end of the test relies on.
            File.WriteAllText(StandIn.Game("Optional", "Night Sky", "UnSelectOptions"), "old layout mod\r\nChecked\r\n");
            Launcher.Run(() =>
            {
                Launcher.Start();
                CoreControl screen = Open();
                // Index 2 is Old Layout Mod, whose sky texture replaces the one in Data.
                screen.chModList.SetItemChecked(2, true);
                Launcher.WaitUntil(() => !ModlistState.ModlistWait);
                Assert.Equal("HD sky texture, the old layout mod\n", File.ReadAllText(StandIn.Game("Data", "textures", "sky.dds")));

                // Ticking Night Sky unticks Old Layout Mod, so the wait also needs a single ticked
                // item, and the standard texture is back in Data.
                screen.chModList.SetItemChecked(1, true);
                Launcher.WaitUntil(() => !ModlistState.ModlistWait && Ticked(screen).Length == 1);
                Assert.Equal(new[] { "Night Sky" }, Ticked(screen));
                Assert.True(File.Exists(StandIn.Game("Data", "textures", "night.dds")));
                Assert.Equal("standard sky texture\n", File.ReadAllText(StandIn.Game("Data", "textures", "sky.dds")));

                // Ticking Checked Content adds its plugin to plugins.txt with an asterisk;
                // unticking removes both the file from Data and the line.
                screen.chModList.SetItemChecked(0, true);
                Launcher.WaitUntil(() => !ModlistState.ModlistWait);
                Assert.Contains("*CheckedContent.esp", File.ReadAllLines(Path.Combine(StandIn.AppDataFolder, "plugins.txt")));
                screen.chModList.SetItemChecked(0, false);
                Launcher.WaitUntil(() => !ModlistState.ModlistWait);
                Assert.False(File.Exists(StandIn.Game("Data", "CheckedContent.esp")));
                Assert.DoesNotContain("*CheckedContent.esp", File.ReadAllLines(Path.Combine(StandIn.AppDataFolder, "plugins.txt")));

                // A line that only begins a mod's name unselects no mod.
                screen.chModList.SetItemChecked(0, true);
                Launcher.WaitUntil(() => !ModlistState.ModlistWait);
                screen.chModList.SetItemChecked(1, false);
                Launcher.WaitUntil(() => !ModlistState.ModlistWait);
                screen.chModList.SetItemChecked(1, true);
                Launcher.WaitUntil(() => !ModlistState.ModlistWait);
                // The extra pump gives any late untick time to happen, and Checked Content must
                // still be ticked beside Night Sky.
                Launcher.Pump(300);
                Assert.Equal(new[] { "Checked Content", "Night Sky" }, Ticked(screen));
            });
        }

        [Fact]
        public void AModThatCannotBeCopiedGivesTheListBack()
        {
            StandIn.Install();
            using FileStream locked = new(StandIn.Game("Data", "textures", "night.dds"), FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            // The night.dds held open by the test thread keeps Night Sky from being copied.
            Launcher.Run(() =>
            {
                Launcher.Start();
                CoreControl screen = Open();
                using Dialogs dialogs = new();
                screen.chModList.SetItemChecked(1, true);
                Launcher.WaitUntil(() => !ModlistState.ModlistWait);
                // Pumping lets the message box be answered and the screen restore its controls.
                Launcher.Pump(500);
                Assert.Single(dialogs.Messages);
                // One message was shown, and the list, Back and the caption are usable and as they
                // were before the tick.
                Assert.Equal((true, true, "Optional mods"), (screen.chModList.Enabled, screen.btnBack.Enabled, screen.lbModListCaption.Text));
            });
        }

        [Fact]
        public void TheOtherPlayerIsInstalledAndRefusedWhileTheListIsBusy()
        {
            StandIn.Install();
            Launcher.Run(() =>
            {
                Launcher.Start();
                CoreControl screen = Open();
                // With the male player installed, only the female button is enabled.
                Assert.Equal((true, false, "The male player is installed"), (screen.btnInstallFemale.Enabled, screen.btnInstallMale.Enabled, screen.lbFMButtonsCaption.Text));
                // Opening writes each switch's delete list: deletelistMtoF names what the female
                // switch removes, and deletelistFtoM what the male switch removes, including a
                // folder given with a leading backslash.
                Assert.Equal(new[] { "MaleBody.esp" }, File.ReadAllLines(StandIn.Game("GenderGame", "deletelistMtoF")));
                Assert.Equal(new[] { "FemaleBody.esp", "\\meshes\\female" }, File.ReadAllLines(StandIn.Game("GenderGame", "deletelistFtoM")));

                using Dialogs dialogs = new();
                // With the busy flag set by hand, the switch is refused with a message and changes
                // nothing.
                ModlistState.ModlistWait = true;
                screen.btnInstallFemale.PerformClick();
                Assert.Contains("Wait until the optional mods are installed.", Assert.Single(dialogs.Messages));
                ModlistState.ModlistWait = false;

                // A blank line and a line holding only a space are added to the list, and the
                // switch below must still succeed.
                File.AppendAllText(StandIn.Game("GenderGame", "deletelistMtoF"), "\r\n \r\n");
                screen.btnInstallFemale.PerformClick();
                Launcher.WaitUntil(() => screen.btnInstallMale.Enabled);
                // The gender file holds the name of the installed player.
                Assert.Equal((false, "female"), (screen.btnInstallFemale.Enabled, File.ReadAllText(StandIn.Game("GenderGame", "gender"))));
                Assert.False(File.Exists(StandIn.Game("Data", "MaleBody.esp")));
                Assert.True(File.Exists(StandIn.Game("Data", "SampleGame.esm")));
                Assert.Equal("female player\n", File.ReadAllText(StandIn.Game("Data", "player.txt")));
                Assert.True(File.Exists(Path.Combine(StandIn.MyGamesFolder, "Saves", "female1.ess")));
                Assert.Contains("*FemaleBody.esp", File.ReadAllLines(Path.Combine(StandIn.AppDataFolder, "plugins.txt")));

                screen.btnInstallMale.PerformClick();
                Launcher.WaitUntil(() => screen.btnInstallFemale.Enabled);
                // Switching back deletes the folder named in deletelistFtoM as well as the female
                // save.
                Assert.False(Directory.Exists(StandIn.Game("Data", "meshes", "female")));
                Assert.False(File.Exists(Path.Combine(StandIn.MyGamesFolder, "Saves", "female1.ess")));
                Assert.Equal("male", File.ReadAllText(StandIn.Game("GenderGame", "gender")));
            });
        }

        [Fact]
        public void ASwitchDisablesBothPlayersAndAFailureGivesThemBack()
        {
            StandIn.Install();
            // An unknown player leaves both buttons enabled.
            File.WriteAllText(StandIn.Game("GenderGame", "gender"), "unknown");
            using FileStream locked = new(StandIn.Game("Data", "FemaleBody.esp"), FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            Launcher.Run(() =>
            {
                Launcher.Start();
                CoreControl screen = Open();
                using Dialogs dialogs = new();
                screen.btnInstallFemale.PerformClick();
                // Both buttons are disabled at once while the switch runs.
                Assert.Equal((false, false), (screen.btnInstallFemale.Enabled, screen.btnInstallMale.Enabled));
                Launcher.WaitUntil(() => screen.btnBack.Enabled);
                Launcher.Pump(1000);
                Assert.Single(dialogs.Messages);
                // The locked FemaleBody.esp makes the switch fail with one message; both buttons
                // come back and the player is still reported as unknown.
                Assert.Equal((true, true, "The installed player is unknown"), (screen.btnInstallFemale.Enabled, screen.btnInstallMale.Enabled, screen.lbFMButtonsCaption.Text));
            });
        }

        [Fact]
        public void AGameWithoutGenderDisablesBothPlayers()
        {
            StandIn.Install();
            Launcher.Run(() =>
            {
                Launcher.Start();
                // Turning Gender off on the loaded game data before opening disables both buttons
                // and sets a caption that explains why.
                Controls.ActiveGameControl.GameX.Gender = false;
                CoreControl screen = Open();
                Assert.Equal((false, false, "Male and female players are not used in this game"), (screen.btnInstallFemale.Enabled, screen.btnInstallMale.Enabled, screen.lbFMButtonsCaption.Text));
            });
        }
    }
}
