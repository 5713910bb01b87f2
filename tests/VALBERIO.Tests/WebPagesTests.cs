/*
 * Tests the modpack web page button against the sample game's links. With two links, a click opens
 * a WindowLinks dialog, and clicking its last button is expected to add a URL to explorer.log in
 * the log folder. With one link, a click opens it directly, and with no links the button is
 * disabled. Links are changed on the GameX object, and Activate makes the control read them again.
 */
using System.Reflection;
using VALBERIO.GUI.Common;
using VALBERIO.GUI.Games.GamesXMLData;
using VALBERIO.GUI.Main.ModpackWebPages;

namespace VALBERIO.Tests
{
    public class WebPagesTests
    {
        /// <summary>
        /// A missing log file means no page was opened, so an empty array is returned.
        /// </summary>
        private static string[] Opened(string log) => File.Exists(Path.Combine(log, "explorer.log")) ? File.ReadAllLines(Path.Combine(log, "explorer.log")) : new string[0];

        [Fact]
        public void TheWebPageButtonFollowsTheGamesLinks()
        {
            string log = Scratch.Folder();
            // This points explorer.log at the scratch folder that Opened reads.
            Environment.SetEnvironmentVariable("VALBERIO_STUB_LOG", log);
            StandIn.Install();
            Launcher.Run(() =>
            {
                Launcher.Start();
                Button webPage = Controls.mainWindow.btnWebPageModpack;
                Assert.Equal((true, "Modpack web page\r\nSample Modpack"), (webPage.Enabled, webPage.Text));

                string[] links = null;
                string title = null;
                using (new Dialogs(onDialog: form =>
                {
                    WindowLinks window = (WindowLinks)form;
                    title = window.Text;
                    links = window.Controls.OfType<Button>().Select(button => button.Text).ToArray();
                    Button forum = window.Controls.OfType<Button>().Last();
                    // OnMouseClick is protected on Control, so reflection invokes it with a single
                    // left click at (5, 5) on the forum button.
                    typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(forum, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                    // The dialog is closed only once the log has one line, so the click is known
                    // to have taken effect.
                    Launcher.WaitUntil(() => Opened(log).Length == 1);
                    window.Close();
                }))
                {
                    webPage.PerformClick();
                }
                Assert.Equal("Sample Modpack", title);
                Assert.Equal(new[] { "Modpack home page", "Modpack forum" }, links);
                Assert.Equal(new[] { "https://forum.modpack.example.org/" }, Opened(log));

                GameX game = Controls.ActiveGameControl.GameX;
                // With one page left, the click is expected to open it with no dialog, adding a
                // second line to the log.
                game.ModpackWebPages.RemoveAt(1);
                Controls.ActiveGameControl.Activate();
                webPage.PerformClick();
                Launcher.WaitUntil(() => Opened(log).Length == 2);
                Assert.Equal("https://modpack.example.org/", Opened(log)[1]);

                // With no pages, Activate is expected to disable the button.
                game.ModpackWebPages = null;
                Controls.ActiveGameControl.Activate();
                Assert.False(webPage.Enabled);
            });
        }
    }
}
