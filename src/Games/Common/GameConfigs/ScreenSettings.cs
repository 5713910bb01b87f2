/*
 * Recentres the game window on the primary screen by reading its display size from the game's
 * settings ini, forcing it to 16:9 and fitting it to the screen width. The location is always
 * written to the game ini. The corrected size goes either to the game ini or, when the button asks
 * for it, to the BorderlessWindow section of OneTweak.ini under the SKSE plugins folder. Any read
 * or write failure stops the sequence and is reported in a warning box, and values written before
 * it stay in place.
 */
using static VALBERIO.CommonApp.AppLang.Strings;
using VALBERIO.CommonApp.Misc.Functional.INI;
using VALBERIO.GUI.Games.GameControl.BaseControl;
using VALBERIO.GUI.Games.GamesXMLData;
using System;
using System.Windows.Forms;

namespace VALBERIO.GUI.Games.Common.GameConfigs
{
    internal class ScreenSettings : VALBERIO.GUI.Games.GameControl.BaseAll
    {
        string ScreenSettingsFile = "";
        string OneTweakFile = "";
        int GameW = 0, GameH = 0, GameLX = 0, GameLY = 0, GameFullScreen;
        /// <summary>
        /// The screen size is taken once, when the object is built, not at each SetSettings call.
        /// </summary>
        int ScreenH = Screen.PrimaryScreen.Bounds.Height;
        int ScreenW = Screen.PrimaryScreen.Bounds.Width;
        ButtonX ButtonX;
        
        public ScreenSettings(BaseControl baseControl, ButtonX buttonX) : base(baseControl)
        {
            ButtonX = buttonX;
            ScreenSettingsFile = GameData.GameMyGamesPath.TrimEnd('\\') + "\\" + ButtonX.ScreenSettingsFile;
            OneTweakFile = GameData.GameDataPath.TrimEnd('\\') + "\\SKSE\\Plugins\\OneTweak.ini";
            
        }

        public void SetSettings()
        {
            string errorMsg;
            try
            {
                //Change Game window
                if (!IniActions.IniGetValue("Display", "iSize H", ScreenSettingsFile, out string result, out errorMsg)) throw new Exception(errorMsg);
                // A non-numeric value makes int.Parse throw, and the catch below reports it like a
                // read failure.
                GameH = int.Parse(result);
                if (!IniActions.IniGetValue("Display", "iSize W", ScreenSettingsFile, out result, out errorMsg)) throw new Exception(errorMsg);
                GameW = int.Parse(result);
                // A missing full-screen key is read as 0 instead of aborting.
                if (!IniActions.IniGetValue("Display", "bFull Screen", ScreenSettingsFile, out result, out errorMsg))  result = "0";
                GameFullScreen = int.Parse(result);

                // Width is derived from height when the ratio is not exactly 16:9; for 1440x1080,
                // 1440*9 = 12960 differs from 1080*16 = 17280, so the width becomes 1080*16/9 =
                // 1920.
                if (GameW * 9 != GameH * 16) GameW = GameH * 16 / 9;
                // A window at least as wide as the screen is shrunk to it, e.g. 1920x1080 on a
                // 1600-pixel screen becomes 1600x900 and the left offset stays 0.
                if (GameW >= ScreenW) { GameW = ScreenW; GameH = GameW * 9 / 16; }
                // Centring offsets change only when the window is smaller than the screen; for
                // 1280x720 on 1920x1080 they are 320 and 180.
                if (GameW < ScreenW) GameLX = (ScreenW - GameW) / 2;
                if (GameH < ScreenH) GameLY = (ScreenH - GameH) / 2;

                if (!IniActions.IniSetValue("Display", "iLocation X", GameLX.ToString(), ScreenSettingsFile, out errorMsg)) throw new Exception(errorMsg);
                if (!IniActions.IniSetValue("Display", "iLocation Y", GameLY.ToString(), ScreenSettingsFile, out errorMsg)) throw new Exception(errorMsg);

                // The OneTweak values are written only when the button asks for it; window and
                // render size both use the corrected 16:9 size. Without OneTweak the game ini
                // takes that size, so that the window is the one the position centres.
                if (!ButtonX.ScreenSettingsInOneTweak)
                {
                    if (!IniActions.IniSetValue("Display", "iSize W", GameW.ToString(), ScreenSettingsFile, out errorMsg)) throw new Exception(errorMsg);
                    if (!IniActions.IniSetValue("Display", "iSize H", GameH.ToString(), ScreenSettingsFile, out errorMsg)) throw new Exception(errorMsg);
                    return;
                }
                if (!IniActions.IniSetValue("BorderlessWindow", "WindowPosX", GameLX.ToString(), OneTweakFile, out errorMsg)) throw new Exception(errorMsg);
                if (!IniActions.IniSetValue("BorderlessWindow", "WindowPosY", GameLY.ToString(), OneTweakFile, out errorMsg)) throw new Exception(errorMsg);
                if (!IniActions.IniSetValue("BorderlessWindow", "WindowWidth", GameW.ToString(), OneTweakFile, out errorMsg)) throw new Exception(errorMsg);
                if (!IniActions.IniSetValue("BorderlessWindow", "WindowHeight", GameH.ToString(), OneTweakFile, out errorMsg)) throw new Exception(errorMsg);
                if (!IniActions.IniSetValue("BorderlessWindow", "RenderWidth", GameW.ToString(), OneTweakFile, out errorMsg)) throw new Exception(errorMsg);
                if (!IniActions.IniSetValue("BorderlessWindow", "RenderHeight", GameH.ToString(), OneTweakFile, out errorMsg)) throw new Exception(errorMsg);

            }
            catch (Exception error)
            {
                // An empty message is shown as Unknown.
                errorMsg = error.Message == null || error.Message == "" ? "Unknown" : error.Message;
                MessageBox.Show(TextString.ScreenSettingsErrorMsg.StringReplace(errorMsg), TextString.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
