/*
 * Abstract base holding the paths and state a game needs, most paths paired with an Ex flag
 * recording whether they existed when they were resolved. CreateGameData derives the paths from
 * GameTechnicalName, the install path stored in the registry and the user's local application data
 * and Documents folders, then sets the version fields through GameVersionProcessing. Subclasses
 * supply the per-game queries and must set GameTechnicalName, GameMandatoryVersion and the bare
 * file names in GameFile, GameLauncher and ScriptExtender before CreateGameData runs.
 */
using VALBERIO.CommonApp.Misc.Functional;
using System;
using System.Diagnostics;
using System.IO;

namespace VALBERIO.GUI.Games.Common
{
    public abstract class GamesData
    {
        #region Parameters
        //GENERAL
        public string GameTechnicalName;
        public string GameName;
        public string GameTitle;
        public string GameShortTitle;
        public string GamePath;
        public bool GamePathEx;
        public string GameDataPath;
        public bool GameDataPathEx;
        public string GameAppDataPath;
        public bool GameAppDataPathEx;
        public string GameLoadOrder;
        public bool GameLoadOrderEx;
        public string GameMyGamesPath;
        public bool GameMyGamesPathEx;
        public string GameSavesPath;
        public bool GameSavesPathEx;
        public string GameLauncher;
        public bool GameLauncherEx;
        public string GameFile;
        public bool GameFileEx;
        public string GameVersion;
        public FileVersionInfo GameVersionInfo;
        public string GameMandatoryVersion;
        public bool GameVersionMatch;
        public string ScriptExtender;
        public bool ScriptExtenderEx;
        public string MyGamesPath;
        public bool MyGamesPathEx;
        public string ModpackLoadOrder;
        public bool ModpackLoadOrderEx;
        public string ModpackSaves;
        public bool ModpackSavesEx;
        public string Fnis;
        public bool FnisEx;
        public string Wryebash;
        public bool WryebashEx;
        public long GameDiskFreeSize;
        public long ModpackFilesSize;
        public string GameSavesBakDir;
        public string MaleSaves;
        public bool MaleSavesEx;
        public string MaleLoadOrderDir;
        public bool MaleLoadOrderDirEx;
        public string FemaleSaves;
        public bool FemaleSavesEx;
        public string FemaleLoadOrderDir;
        public bool FemaleLoadOrderDirEx;
        public string Saves;
        public bool SavesEx;
        public string LoadOrder;
        public bool LoadOrderEx;
        public string GenderGamePath;
        public bool GenderGamePathEx;
        public string GenderGameMalePath;
        public bool GenderGameMalePathEx;
        public string GenderGameFemalePath;
        public bool GenderGameFemalePathEx;
        public string OptionalPath;
        public bool OptionalPathEx;
        #endregion

        #region Methods
        /// <summary>
        /// The abstract members below are implemented by each game subclass; this base only fills
        /// the fields through CreateGameData.
        /// </summary>
        public abstract void Update();
        public abstract string CurrentGender();
        public abstract string CurrentLoadOrder();
        public abstract string CurrentLoadOrderFile();
        /// <summary>
        /// GameFile, GameLauncher and ScriptExtender are rewritten in place from bare names to full
        /// paths, so a second call would prefix GamePath to them twice.
        /// </summary>
        public virtual void CreateGameData()
        {
            #region Game Data
            // Trailing backslashes are trimmed before joining so the separators added below are
            // not doubled.
            string AppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).TrimEnd('\\');
            GameAppDataPath = AppData + "\\" + GameTechnicalName;
            GameAppDataPathEx = Directory.Exists(GameAppDataPath);

            GameDataPathEx = Directory.Exists(GameAppDataPath);
            GameLoadOrder = GameAppDataPath + "\\plugins.txt";
            GameLoadOrderEx = File.Exists(GameLoadOrder);

            // When the registry value is missing, GamePath is null, its Ex flag is false, and the
            // paths built from it start with a bare backslash, so GameFile becomes a backslash
            // followed by the file name.
            GamePath = RegistryActions.GetInReg(@"SOFTWARE\WOW6432Node\Bethesda Softworks\" + GameTechnicalName, "installed path", "LocalMachine")?.TrimEnd('\\');
            GamePathEx = Directory.Exists(GamePath);
            GameFile = GamePath + "\\" + GameFile;                                         
            GameFileEx = File.Exists(GameFile);

            GameLauncher = GamePath + "\\" + GameLauncher;
            GameLauncherEx = File.Exists(GameLauncher);

            ScriptExtender = GamePath + "\\" + ScriptExtender;
            ScriptExtenderEx = File.Exists(ScriptExtender);

            GameDataPath = GamePath + "\\Data";
            GameDataPathEx = Directory.Exists(GameDataPath);

            // Settings and saves are looked up under Documents\My Games followed by the technical
            // name.
            GameMyGamesPath =  Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments).TrimEnd('\\') + "\\My Games\\" + GameTechnicalName;
            GameMyGamesPathEx = Directory.Exists(GameMyGamesPath);
            GameSavesPath = GameMyGamesPath + "\\Saves";
            GameSavesPathEx = Directory.Exists(GameSavesPath);
            #endregion

            #region Modpack
            // The save backup directory sits in the shared My Games folder and gets no existence
            // check, while the gendered saves, load orders and optional content are looked up
            // inside the install folder.
            MyGamesPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments).TrimEnd('\\') + "\\My Games";
            MyGamesPathEx = Directory.Exists(MyGamesPath);
            GameSavesBakDir = MyGamesPath + "\\Saves\\" + GameTechnicalName;
            MaleSaves = GamePath + "\\Saves\\Male";
            MaleSavesEx = Directory.Exists(MaleSaves);
            MaleLoadOrderDir = GamePath + "\\LoadOrder\\Male";
            MaleLoadOrderDirEx = Directory.Exists(MaleLoadOrderDir);
            FemaleSaves = GamePath + "\\Saves\\Female";
            FemaleSavesEx = Directory.Exists(FemaleSaves);
            FemaleLoadOrderDir = GamePath + "\\LoadOrder\\Female";
            FemaleLoadOrderDirEx = Directory.Exists(FemaleLoadOrderDir);
            GenderGamePath = GamePath + "\\GenderGame";
            GenderGamePathEx = Directory.Exists(GenderGamePath);
            GenderGameMalePath = GamePath + "\\GenderGame\\Male";
            GenderGameMalePathEx = Directory.Exists(GenderGameMalePath);
            GenderGameFemalePath = GamePath + "\\GenderGame\\Female";
            GenderGameFemalePathEx = Directory.Exists(GenderGameFemalePath);
            OptionalPath = GamePath + "\\Optional";
            OptionalPathEx = Directory.Exists(OptionalPath);
            #endregion
            GameVersionProcessing();
        }
        /// <summary>
        /// Reads the file version only when the executable existed at CreateGameData time;
        /// otherwise the version is "0".
        /// </summary>
        public void GameVersionProcessing()
        {
            if (GameFileEx)
            {
                GameVersionInfo = FileVersionInfo.GetVersionInfo(GameFile ?? "");
                GameVersion = GameVersionInfo.FileVersion;
            }
            else GameVersion = "0";
            // The match is an exact string comparison, so a missing executable only matches when
            // the mandatory version is "0", and differently formatted version strings never match.
            GameVersionMatch = GameVersion == GameMandatoryVersion;
        }
        #endregion
     }
}
