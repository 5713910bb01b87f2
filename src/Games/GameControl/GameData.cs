/*
 * Fills the shared game fields from one GameX entry and tells which load order and gender are
 * current. Update copies the entry's values, calls CreateGameData, then refreshes the placeholder
 * table. The load-order and gender methods read a file named "gender" under GenderGamePath on
 * every call.
 */
using System.Collections.Generic;
using System.IO;
using VALBERIO.GUI.Games.Common;
using VALBERIO.GUI.Games.GamesXMLData;

namespace VALBERIO.GUI.Games.GameControl
{
    internal class GameData : GamesData
    {
        private GameX GameX;
        /// <summary>
        /// Maps placeholder tokens to their values, and Update overwrites both entries. A null
        /// value maps the token to itself, so a null GamePath leaves "{GamePath}" mapped to
        /// "{GamePath}".
        /// </summary>
        public Dictionary<string, string> ReplacedTags = new Dictionary<string, string>() {
            { "{GamePath}", "" },
            { "{GameVersion}", "" }
        };

        public GameData(GameX game)
        {
            GameX = game;
            // Runs Update at once, so the fields and tags are set when the constructor returns.
            Update();
        }

        public override void Update()
        {
            GameTechnicalName = GameX.TechnicalName;
            GameName = GameX.GameName;
            GameTitle = GameX.GameTitle;
            GameShortTitle = GameX.GameShortTitle;
            GameFile = GameX.GameFile;
            GameLauncher = GameX.GameLauncher;
            ScriptExtender = GameX.ScriptExtender;
            GameMandatoryVersion = GameX.GameVersion;
            // The tags are set after CreateGameData, and they read GamePath and GameVersion, which
            // Update itself does not assign.
            CreateGameData();
            ReplacedTags["{GamePath}"] = GamePath ?? "{GamePath}";
            ReplacedTags["{GameVersion}"] = GameVersion ?? "{GameVersion}";
        }

        public override string CurrentLoadOrder()
        {
            try
            {
                // The trimmed text is compared case-sensitively with "male": "male\r\n" picks the
                // male directory, while "Male" or an empty file picks the female one.
                return File.ReadAllText(
                    GenderGamePath.TrimEnd('\\') +
                    "\\" +
                    "gender", App.Encoding).Trim() != "male" ?
                    FemaleLoadOrderDir :
                    MaleLoadOrderDir;
            }
            catch
            {
                // On a read failure the female load order is taken, as for any word but "male".
                return FemaleLoadOrderDir;
            }
        }

        public override string CurrentLoadOrderFile()
        {
            try
            {
                // Same file and rule as CurrentLoadOrder.
                return File.ReadAllText(
                    GenderGamePath.TrimEnd('\\') +
                    "\\" +
                    "gender", App.Encoding).Trim() != "male" ?
                    FemaleLoadOrderDir :
                    MaleLoadOrderDir;
            }
            catch
            {
                return FemaleLoadOrderDir;
            }
        }

        public override string CurrentGender()
        {
            try
            {
                // Returns the trimmed text unchanged, so any word can come back, not just "male"
                // or "female".
                return File.ReadAllText(
                    GenderGamePath.TrimEnd('\\') +
                    "\\" +
                    "gender", App.Encoding).Trim();
            }
            catch
            {
                return "female";
            }
        }
    }
}
