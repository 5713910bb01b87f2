/*
 * Sets up the main window's modpack web page button for one game. UpdateMainButton labels the
 * button and then, depending on the number of links, disables it, makes it open the single URL, or
 * makes it open a dialog with one button per link. The chosen action is stored as the main
 * window's modpackWebpageStart delegate. The dialog reuses one WindowLinks instance each time it
 * opens.
 */
using VALBERIO.CommonApp.AppLang;
using VALBERIO.GUI.Common;
using VALBERIO.GUI.Games.GamesXMLData;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace VALBERIO.GUI.Main.ModpackWebPages
{
    internal class ModpackWebPages
    {
        string MainButtonText = "";
        Button MainButton;
        MainWindow MainWindow;
        List<WebPages> WebPages;
        readonly WindowLinks WindowLinks = new();

        /// <summary>
        /// Controls.mainWindow must already exist, because the button and the window are captured
        /// here.
        /// </summary>
        public ModpackWebPages(List<WebPages> webPages, string mainButtonText)
        {
            MainButton = Controls.mainWindow.btnWebPageModpack;
            this.MainWindow = Controls.mainWindow;
            this.WebPages = webPages;
            this.MainButtonText = mainButtonText;
        }

        public void UpdateMainButton()
        {
            MainButton.Text = Strings.TextString.ModpackWebPage + "\r\n" + MainButtonText;

            // A null list means the game XML had no ModpackWebPages element; an empty one has no
            // links either.
            if (this.WebPages == null || this.WebPages.Count == 0)
            {
                MainButton.Enabled = false;
                return;
            }

            if (this.WebPages.Count == 1)
            {
                CreateOneButton();
                return;
            }

            if (this.WebPages.Count > 1)
            {
                MainButton.Enabled = true;
                this.MainWindow.modpackWebpageStart = new MainWindow.ModpackWebpageStart(this.CreateButtonsWindow);
            }
        }

        /// <summary>
        /// Rebuilds the links window on every open, disposing of the buttons from the previous time.
        /// </summary>
        void CreateButtonsWindow()
        {
            WindowLinks.Text = this.MainButtonText;
            // Disposing a control removes it from its parent's collection, so this loop ends once
            // the previous buttons are gone.
            while (WindowLinks.Controls.Count > 0) { WindowLinks.Controls[0].Dispose(); }

            Button prevButton = null;
            foreach (var link in WebPages)
            {
                Button newButton = new();
                // Buttons stack vertically with a 3-pixel gap: the first sits at (3, 3), and if it
                // is 23 pixels high the next sits at Y = 3 + 23 + 3 = 29.
                newButton.Location = prevButton == null ? new(3, 3) : new(prevButton.Location.X, prevButton.Location.Y + prevButton.Height + 3);

                newButton.Text = link.Name;
                newButton.AutoSize = true;
                newButton.MinimumSize = new Size(300, 20);

                WindowLinks.Controls.Add(newButton);
                // Each iteration's link is captured separately, so every button opens its own URL
                // through explorer.
                newButton.MouseClick += new MouseEventHandler((o, e) => Process.Start("explorer", link.Url));

                prevButton = newButton;
            }

            this.WindowLinks.ShowDialog(this.MainWindow);
        }

        void CreateOneButton()
        {
            MainButton.Enabled = true;
            this.MainWindow.modpackWebpageStart = new MainWindow.ModpackWebpageStart(() => Process.Start("explorer", this.WebPages[0].Url));
        }
    }
}
