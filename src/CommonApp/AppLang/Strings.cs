/*
 * Holds the launcher's user-facing texts as public static fields of TextString, plus an extension
 * that fills numbered placeholders in them. Texts that need values at run time carry {0}, {1}...
 * and the caller passes them through StringReplace, as Install does with its error and free-space
 * messages. Texts without placeholders are shown as they stand.
 */
namespace VALBERIO.CommonApp.AppLang
{
    /// <summary>
    /// The program's texts, and the filler for their numbered placeholders.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// Puts the values in place of {0}, {1}... in order; a placeholder with no value stays.
        /// </summary>
        public static string StringReplace(this string text, params string[] values)
        {
            // Placeholders are filled in index order, and each pass works on the result of the one
            // before, so a value that itself holds "{1}" is filled by the next pass:
            // "{0}".StringReplace("{1}", "x") gives "x".
            for (int i = 0; i < values.Length; i++)
            {
                // Replace changes every occurrence, so "{0}/{0}" with "a" becomes "a/a". Extra
                // values with no placeholder change nothing, and with no values the text comes
                // back as it was.
                text = text.Replace("{" + i + "}", values[i]);
            }
            return text;
        }

        /// <summary>
        /// The fields are static and not readonly, so any code can assign a different text at run
        /// time, and every later read sees it.
        /// </summary>
        public static class TextString
        {
            public static string AfterUpdateDxdiagFail = "The video memory size could not be determined. The ENBoost settings were not changed.";
            /// <summary>
            /// A plain list of characters that a membership test goes through one by one. Letters
            /// outside A-Z and a-z, such as accented ones, are not in it.
            /// </summary>
            public static string AllowedCharsInFilesPath = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789 _-.,()[]{}'!@#$%^&+=~`:\\/";
            public static string AutoSettings = "Auto";
            public static string AutomaticParameterSetting = "Automatic setting of";
            public static string Back = "Back";
            public static string Cancel = "Cancel";
            public static string CheckOnline = "Checking the files online...";
            public static string ChecksumFileCalculated = "The checksum of the file {0} is calculated.";
            public static string CloseAndSave = "Close and save";
            public static string DxdiagProcessKilled = "The dxdiag process was stopped.";
            public static string DxdiagProcessWaitLong = "dxdiag has been running for a long time. Stop it?";
            public static string EnblocalFileNotFound = "The file {0} was not found.";
            public static string Enboost = "ENBoost";
            public static string EnboostSettings = "ENBoost settings";
            public static string Error = "Error";
            public static string ErrorFMStatusL = "The installed player is unknown";
            public static string FailedInstallLoadOrder = "The load order was not installed.";
            public static string File = "File";
            public static string GenderNotUsed = "Male and female players are not used in this game";
            public static string InstallFemalePlayer = "Install the female player";
            public static string InstallMalePlayer = "Install the male player";
            public static string InstalledFemalePlayer = "The female player is installed";
            public static string InstalledMalePlayer = "The male player is installed";
            /// <summary>
            /// Filled with the folder path; the \r\n puts the question on a line of its own.
            /// </summary>
            public static string InvalidDocumentsDir = "The Documents folder path {0} holds characters that the game may not handle.\r\nLaunch anyway?";
            public static string Message = "Message";
            public static string ModBeingInstalled = "The mod is being installed";
            public static string ModPackFileName = "Modpack file name";
            public static string ModPackInstall = "Modpack installation";
            public static string ModPackFileNotFound = "The modpack file {0} was not found. Nothing was installed.";
            public static string ModPackInstallCancelled = "The modpack installation was cancelled.";
            /// <summary>
            /// Install fills {0} with the exception message, or with "Unknown" when that message is
            /// empty.
            /// </summary>
            public static string ModPackInstallFailed = "The modpack was not installed.\r\nError: {0}";
            public static string ModPackInstalled = "The modpack is installed.";
            public static string ModlistWaitMsg = "Wait until the optional mods are installed.";
            public static string ModpackFileGenuine = "is a genuine modpack file.";
            public static string ModpackFileGenuineProblemName = "is a genuine modpack file under another name.";
            public static string ModpackFileNoGenuine = "is not a genuine modpack file.";
            public static string ModpackWebPage = "Modpack web page";
            public static string ModpacksCheck = "Modpack files check";
            /// <summary>
            /// Install fills the three placeholders in order with the game path, the archives'
            /// total size and the drive's free space. Both sizes are divided by 1048576, so
            /// 5,000,000,000 bytes shows as 4768.
            /// </summary>
            public static string NotEnoughSpace = "There is not enough free space for the modpack in {0}: {1} MB are needed, {2} MB are free.";
            public static string OK = "OK";
            public static string OptionalMods = "Optional mods";
            public static string OptionalModsBuild = "The optional mods list is being built";
            public static string PlayerOptionsBeingInstalled = "The player is being installed";
            public static string ScreenSettingsErrorMsg = "The screen settings were not written.\r\nError: {0}";
            public static string SelectFiles = "Select files";
            public static string SelectGetDescription = "Select a mod to see its description.";
            public static string SelectedModDescription = "Selected mod description";
            public static string SuccessInstallLoadOrder = "The load order is installed.";
            public static string UpdateDxdiagFile = "Reading the video card data";
            public static string UpdateDxdiagSuccessMsg = "ENBoost is set: VideoMemorySizeMb = {0}, ReservedMemorySizeMb = {1}.";
            public static string Wait = "Wait";
            public static string Warning = "Warning";
            public static string YourFileName = "Your file name";
            /// <summary>
            /// This text ends with a space, and the next one with a colon and a space, so a file
            /// name or error text can be appended straight after.
            /// </summary>
            public static string CalculatedCheckSumFile = "Calculating the checksum of the file ";
            public static string CalculatedCheckSumFailed = "The checksum could not be calculated: ";
        }
    }
}
