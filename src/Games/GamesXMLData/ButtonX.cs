/*
 * Parses one Button element of a game's XML into public fields. Child element texts become
 * strings, flag elements become booleans, and multi-line elements become arrays with one trimmed
 * entry per line. Optional sections (GameSettings, FilesReadOnly, FilesWritable, Installation) are
 * read only when present, and their fields stay null or empty otherwise. The raw element is kept
 * in XButton for callers that need more than these fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace VALBERIO.GUI.Games.GamesXMLData
{
    public class ButtonX
    {
        public string Text;
        public string Action;
        public string AppPath;

        public InstallationX InstallationX;

        //GameSettings
        public bool GameSettingsExists;
        public string[] GameSettingsFiles;
        public string GameSettings;
        public List<string> GameSettingsList = new();

        public string[] FilesReadOnly;
        public string[] FilesWritable;

        public bool ValidateDocumentsPath;
        public bool NonBlocking;
        public bool NoControllerIcon;
        public bool Runas;
        public bool WindowMinimized;

        public string[] Extensions;

        public XElement XButton;

        public bool ScreenSettings;
        public bool ScreenSettingsInOneTweak;
        public string ScreenSettingsFile;

        /// <summary>
        /// Flags go through Convert.ToBoolean: a missing element gives false, "true" or "false" in
        /// any case parses, and any other text throws FormatException.
        /// </summary>
        public ButtonX(XElement xButton)
        {
            this.XButton = xButton;

            Text = xButton.Element("Text")?.Value;
            Action = xButton.Attribute("action")?.Value;
            AppPath = xButton.Element("AppPath")?.Value;
            NonBlocking = Convert.ToBoolean(xButton.Element("NonBlocking")?.Value);
            NoControllerIcon = Convert.ToBoolean(xButton.Element("NoControllerIcon")?.Value);
            Runas = Convert.ToBoolean(xButton.Element("Runas")?.Value);
            WindowMinimized = Convert.ToBoolean(xButton.Element("WindowMinimized")?.Value);
            ValidateDocumentsPath = Convert.ToBoolean(xButton.Element("ValidateDocumentsPath")?.Value);
            // Each line becomes one entry, with its whitespace and the trailing \r of CRLF files
            // trimmed. Blank lines in the middle stay as empty strings, and a missing element
            // leaves the array null.
            Extensions = xButton.Element("Extensions")?.Value.Trim().Split("\n", StringSplitOptions.TrimEntries);

            ScreenSettings = Convert.ToBoolean(xButton.Element("ScreenSettings")?.Value);
            ScreenSettingsInOneTweak = Convert.ToBoolean(xButton.Element("ScreenSettingsInOneTweak")?.Value);
            ScreenSettingsFile = xButton.Element("ScreenSettingsFile")?.Value.Trim();

            #region Game Settings

            XElement xGameSetting = xButton.Element("GameSettings");
            if (xGameSetting != null)
            {
                GameSettingsExists = true;

                GameSettingsFiles = xGameSetting.Element("SettingsFiles")?.Value.Trim().Split("\n", StringSplitOptions.TrimEntries);
                // Blank lines are dropped here, unlike the other line lists; no Settings element
                // gives an empty list.
                GameSettingsList = xGameSetting.Element("Settings")?.Value.Trim().Split("\n", StringSplitOptions.TrimEntries)
                    .Where(x => x.Length > 0).ToList() ?? new();
                // GameSettings holds the same list as one CRLF-joined string; lines "a" and "b"
                // give "a\r\nb".
                GameSettings = string.Join("\r\n", this.GameSettingsList);
            }

            #endregion

            #region FilesReadOnly

            XElement xFilesReadOnly = xButton.Element("FilesReadOnly");
            if (xFilesReadOnly != null)
            {
                FilesReadOnly = xFilesReadOnly.Value.Trim().Split('\n', StringSplitOptions.TrimEntries);
            }

            #endregion

            #region FilesWritable

            // The variable left over from the read-only block is reused, and here it holds the
            // FilesWritable element.
            xFilesReadOnly = xButton.Element("FilesWritable");
            if (xFilesReadOnly != null)
            {
                FilesWritable = xFilesReadOnly.Value.Trim().Split('\n', StringSplitOptions.TrimEntries);
            }

            #endregion

            #region InstallationX

            // The action comparison is case-sensitive. For any other action InstallationX stays
            // null, even if an Installation element exists.
            if (Action == "Install" || Action == "InstallComponents")
            {
                var xInstallationX = xButton.Element("Installation");
                this.InstallationX = xInstallationX is not null ? new InstallationX(xInstallationX) : null;
            }

            #endregion
        }
    }
}
