using System.Xml.Linq;

namespace VALBERIO.CommonApp.Configs
{
    /// <summary>
    /// The program's settings, kept in AppResources\Settings.xml: read at start, written when the
    /// main window closes. A missing file or element leaves the default.
    /// </summary>
    internal static class Config
    {
        public static string SettingsFile = Path.Combine("AppResources", "Settings.xml");
        public static Settings Settings = new();

        public static void Load()
        {
            Settings = new();
            if (!File.Exists(SettingsFile)) { return; }
            XElement xSettings = XDocument.Load(SettingsFile).Root;
            Settings.ActiveGame = xSettings.Element("ActiveGame")?.Value ?? Settings.ActiveGame;
            Settings.ChecksumService = xSettings.Element("ChecksumService")?.Value.Trim() ?? Settings.ChecksumService;
        }

        public static void Save()
        {
            new XDocument(new XElement("Settings",
                new XElement("ActiveGame", Settings.ActiveGame),
                new XElement("ChecksumService", Settings.ChecksumService))).Save(SettingsFile);
        }
    }

    internal class Settings
    {
        public string ActiveGame = "";
        /// <summary>
        /// The address that CheckOnline posts the modpack file hashes to.
        /// </summary>
        public string ChecksumService = "https://modpacks.example/api/modpackschecksum/";
    }
}
