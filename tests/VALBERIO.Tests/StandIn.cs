/*
 * Sets up a fresh sample game install for the tests and gives them lookups into the running
 * launcher's active game control. Install must run before Game or any test that uses the game
 * folder, because it sets the static GameFolder that the other members read. The button helpers
 * read the label, the icon and the tooltip of a ButtonLabel to tell its shown status.
 */
using System.Diagnostics;
using VALBERIO.GUI.Common;
using VALBERIO.GUI.Games.GameControl.ButtonLabel;

namespace VALBERIO.Tests
{
    /// <summary>
    /// A fresh stand-in game install (stubs/setup.sh) in a folder of its own, with the My Games
    /// settings and the AppData load order of the sample game reset.
    /// </summary>
    internal static class StandIn
    {
        /// <summary>
        /// This is set by Install and is null before it runs, so Game would fail before then.
        /// </summary>
        public static string GameFolder;
        /// <summary>
        /// MyGamesFolder and AppDataFolder sit under the user profile and are the same on every
        /// run, which is why Install resets them instead of making new ones.
        /// </summary>
        public static string MyGamesFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "My Games", "SampleGame");
        public static string AppDataFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SampleGame");

        public static void Install()
        {
            GameFolder = Path.Combine(Path.GetTempPath(), "valberio-test-game-" + Guid.NewGuid().ToString("N"));
            // Setting EnvironmentVariables requires UseShellExecute to be false.
            ProcessStartInfo setup = new("bash", $"\"{Path.Combine(Launcher.RepositoryFolder, "stubs", "setup.sh")}\" \"{Launcher.ProgramFolder}\"") { UseShellExecute = false };
            setup.EnvironmentVariables["VALBERIO_GAME_DIR"] = GameFolder;
            using (Process process = Process.Start(setup))
            {
                process.WaitForExit();
                // A nonzero exit of the setup script fails the test at once, before any test code
                // uses a half-built folder.
                Assert.Equal(0, process.ExitCode);
            }
            Directory.CreateDirectory(MyGamesFolder);
            // The prefs file is overwritten with the copy from the repository, so size or location
            // values written by earlier tests do not carry over.
            File.Copy(Path.Combine(Launcher.RepositoryFolder, "stubs", "game", "MyGames", "SampleGamePrefs.ini"), Path.Combine(MyGamesFolder, "SampleGamePrefs.ini"), true);
            if (Directory.Exists(AppDataFolder)) { Directory.Delete(AppDataFolder, true); }
        }

        public static string Game(params string[] path) => Path.Combine(new[] { GameFolder }.Concat(path).ToArray());

        /// <summary>
        /// Single throws unless exactly one button of the active game shows that text.
        /// </summary>
        public static ButtonLabel Button(string text) => Controls.ActiveGameControl.ButtonsList.Single(button => button.btnButton.Text == text);

        public static string StatusText(this ButtonLabel button) => button.Controls.OfType<Label>().Single().Text;

        /// <summary>
        /// "ok" or "wrong", told by the colour of the placeholder icon; null when it is hidden.
        /// </summary>
        public static string StatusIcon(this ButtonLabel button)
        {
            PictureBox icon = button.Controls.OfType<PictureBox>().Single();
            if (!icon.Visible) { return null; }
            // Only the green channel of the top-left pixel is read, with 100 as the cut-off
            // between the two icon colours.
            return ((Bitmap)icon.Image).GetPixel(0, 0).G > 100 ? "ok" : "wrong";
        }

        public static string StatusToolTip(this ButtonLabel button)
        {
            // The tooltip is held in the private field toolTip, so it is read by reflection and
            // breaks if that field is renamed.
            ToolTip toolTip = (ToolTip)typeof(ButtonLabel).GetField("toolTip", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(button);
            return toolTip.GetToolTip(button.Controls.OfType<Label>().Single());
        }
    }
}
