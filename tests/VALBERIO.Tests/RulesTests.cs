/*
 * Tests the INI reader and writer, the loading of SampleGame.xml into GameX and ButtonX, tag
 * replacement, the window placement done by ScreenSettings, and the file copy and compare helpers.
 * Each test builds its files in a fresh temporary folder from Scratch, so tests share no files.
 * The game tests read the same XML, and some call StandIn.Install first to get a game folder whose
 * paths the tags resolve to. ScreenSettingsTests and the tag tests need that install before they
 * build GameData or run the launcher.
 */
using System.Xml.Linq;
using VALBERIO.CommonApp.Misc.Functional;
using VALBERIO.CommonApp.Misc.Functional.INI;
using VALBERIO.CommonApp.XML.Functional;
using VALBERIO.GUI.Common;
using VALBERIO.GUI.Games.Common.GameConfigs;
using VALBERIO.GUI.Games.GameControl;
using VALBERIO.GUI.Games.GamesXMLData;

namespace VALBERIO.Tests
{
    internal static class Scratch
    {
        public static string Folder()
        {
            // A new GUID per call gives each test its own folder under the temp path, so parallel
            // or repeated runs cannot see each other's files.
            string folder = Path.Combine(Path.GetTempPath(), "valberio-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Write(string folder, string relativePath, string text)
        {
            string file = Path.Combine(folder, relativePath);
            // The parent folders are created first, so a relative path such as Data\a.esp can be
            // written into an empty scratch folder.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
            return file;
        }
    }

    public class IniTests
    {
        [Fact]
        public void WriteChangesOnlyItsKeyAndAddsWhatIsMissing()
        {
            string file = Scratch.Write(Scratch.Folder(), "a.ini", "; comment\n[Display]\niSize W=1280\n\n[Other]\nx=1\n");
            IniFileWinApi ini = new(file);
            // Section and key are matched without regard to case, and the existing key line takes
            // the spelling passed here, so "iSize W=1280" is expected to become "ISIZE W=1920".
            ini.Write("display", "ISIZE W", "1920");
            ini.Write("Display", "iLocation X", "5");
            ini.Write("New", "k", "v");
            // The missing key goes in after the last key of its section, before the blank line,
            // while the new section is added at the end of the file with no blank line before it.
            Assert.Equal(new[] { "; comment", "[Display]", "ISIZE W=1920", "iLocation X=5", "", "[Other]", "x=1", "[New]", "k=v" }, File.ReadAllLines(file));
            Assert.Equal("5", ini.ReadINI("DISPLAY", "ilocation x"));
            // A key present in another section but not in this one is expected to read back as an
            // empty string.
            Assert.Equal("", ini.ReadINI("Other", "iLocation X"));
        }

        [Fact]
        public void GetValueFailsForAMissingFileOrKey()
        {
            string file = Scratch.Write(Scratch.Folder(), "a.ini", "[Display]\nempty=\n");
            // A key with an empty value still counts as found and yields "".
            Assert.True(IniActions.IniGetValue("Display", "empty", file, out string value, out _));
            Assert.Equal("", value);
            // A missing key returns false with an error text naming the key, and a missing file
            // gives an error containing "not found".
            Assert.False(IniActions.IniGetValue("Display", "iSize H", file, out _, out string error));
            Assert.Contains("iSize H", error);
            Assert.False(IniActions.IniGetValue("Display", "empty", file + ".missing", out _, out error));
            Assert.Contains("not found", error);
        }
    }

    public class SampleGameTests
    {
        /// <summary>
        /// Each call parses a new GameX from the program's SampleGame.xml, so a test that changes
        /// the result (as the one renaming TechnicalName does) leaves the others untouched.
        /// </summary>
        private static GameX SampleGame() => new(XElement.Parse(File.ReadAllText(Path.Combine(Launcher.ProgramFolder, "AppResources", "Games", "xGames", "SampleGame.xml"))));

        [Fact]
        public void TheSampleGameIsReadWhole()
        {
            GameX game = SampleGame();
            // Seven attributes are checked in one tuple, so a single mismatch shows every value
            // side by side.
            Assert.Equal(("Sample Game", "SampleGame", "1.2.3.4", "Game", true, true, true), (game.GameName, game.TechnicalName, game.GameVersion, game.Type, game.Gender, game.LoadOrderTxt, game.Enboost));
            // The buttons are expected in the order they appear in the XML, which the index
            // lookups below rely on.
            Assert.Equal(new[] { "AppStart", "Install", "InstallComponents", "OptionalMods", "LoadOrder" }, game.Buttons.Select(button => button.Action));
            ButtonX play = game.Buttons[0];
            Assert.Equal(new[] { "bBorderless=1", "iPresentInterval=0" }, play.GameSettingsList);
            Assert.Equal(new[] { "{GamePath}\\SampleGame.ini" }, play.GameSettingsFiles);
            Assert.Equal(new[] { ".esm", ".esp" }, play.Extensions);
            Assert.Equal(new[] { "{GamePath}\\SampleGameCustom.ini" }, play.FilesReadOnly);
            Assert.True(play.ScreenSettings && play.ScreenSettingsInOneTweak && play.ValidateDocumentsPath && play.WindowMinimized && !play.Runas);
            // Only the Install button carries an installation block; the Play button has none.
            Assert.Null(play.InstallationX);
            InstallationX installation = game.Buttons[1].InstallationX;
            Assert.Equal(new[] { "SampleModpack.7z" }, installation.ModPackFilesNames);
            Assert.True(installation.AfterInstallation && installation.Copy && installation.Exists && installation.IniMerge && installation.Standard);
            // The second AfterCopy entry holds a source folder followed by its destination, both
            // still holding the unreplaced {GamePath} tag.
            Assert.Equal(new[] { "{GamePath}\\ModpackFiles\\Tools", "{GamePath}\\Tools" }, installation.AfterCopy[1]);
            Assert.Equal(new[] { "enblocal", "The video memory settings of ENBoost,\r\nkept in enblocal.ini." }, new[] { game.OptionalButton.Action, game.OptionalButton.ToolTipText });
            Assert.Equal(2, game.ModpackWebPages.Count);
        }

        [Fact]
        public void TagsAreReplacedAndLinesTrimmed()
        {
            StandIn.Install();
            GameData gameData = new(SampleGame());
            // Each line is trimmed, the blank first and last lines are dropped, the rest are
            // joined with CRLF, and the tags are filled in, so "   Path {GamePath}  " becomes
            // "Path " followed by the installed game folder.
            Assert.Equal($"Path {StandIn.GameFolder}\r\nversion 1.2.3.4", "\n   Path {GamePath}  \n   version {GameVersion}\n  ".TrimMultiString(gameData));
            // Tags are replaced element by element, and an element with no tag passes through as
            // it is.
            Assert.Equal(new[] { StandIn.GameFolder + "\\a", "b" }, new[] { "{GamePath}\\a", "b" }.ReplacerArray(gameData));
            // The two calls differ only in the ä of the first argument, which makes the check
            // fail.
            Assert.True(StringActions.HasOnlyValidChars("C:\\Games", "C:\\Gaems"));
            Assert.False(StringActions.HasOnlyValidChars("C:\\Gämes", "C:\\Gaems"));
        }

        [Fact]
        public void GameSettingsWithoutSettingsGiveNoLines()
        {
            ButtonX button = new(XElement.Parse("<Button action=\"AppStart\"><GameSettings><SettingsFiles>a.ini</SettingsFiles></GameSettings></Button>"));
            // A GameSettings element holding only SettingsFiles still counts as present but yields
            // no settings text.
            Assert.Equal((true, ""), (button.GameSettingsExists, button.GameSettings));
        }

        [Fact]
        public void TagsStayWhenTheGameIsNotInstalled()
        {
            GameX game = SampleGame();
            game.TechnicalName = "NotInstalledGame";
            // With a technical name that matches no installed game, {GamePath} is left in place
            // while {GameVersion} becomes "0".
            Assert.Equal("{GamePath} 0", "{GamePath} {GameVersion}".ReplacerString(new GameData(game)));
        }
    }

    public class ScreenSettingsTests
    {
        /// <summary>
        /// The rows cover a window narrower than 16:9 with and without OneTweak, and one as large
        /// as or larger than common screens, which gets clamped.
        /// </summary>
        [Theory]
        [InlineData(1000, 720, true)]
        [InlineData(2560, 1440, true)]
        [InlineData(1000, 720, false)]
        public void TheWindowIsMade16By9AndCentred(int width, int height, bool oneTweak)
        {
            StandIn.Install();
            Launcher.Run(() =>
            {
                Launcher.Start();
                string prefs = Path.Combine(StandIn.MyGamesFolder, "SampleGamePrefs.ini");
                // Only the size is written, so the location lines that SetSettings adds come after
                // the header and the two size lines, which is why three lines are skipped below.
                File.WriteAllText(prefs, $"[Display]\niSize W={width}\niSize H={height}\n");
                StandIn.Button("Play").ButtonX.ScreenSettingsInOneTweak = oneTweak;
                new ScreenSettings(Controls.ActiveGameControl, StandIn.Button("Play").ButtonX).SetSettings();
                Rectangle screen = Screen.PrimaryScreen.Bounds;
                // The width is set from the height at 16:9 and capped at the screen width. On a
                // 1920×1080 screen, 720 gives 1280 wide and a location of (320, 180), while 1440
                // gives 2560, capped to 1920×1080 at (0, 0).
                int gameWidth = Math.Min(height * 16 / 9, screen.Width);
                int gameHeight = gameWidth == screen.Width ? gameWidth * 9 / 16 : height;
                Assert.Equal(new[] { $"iLocation X={Math.Max((screen.Width - gameWidth) / 2, 0)}", $"iLocation Y={Math.Max((screen.Height - gameHeight) / 2, 0)}" }, File.ReadAllLines(prefs).Skip(3));
                // The corrected size goes to OneTweak when it is used, else to the game ini.
                IniFileWinApi sizes = new(oneTweak ? StandIn.Game("Data", "SKSE", "Plugins", "OneTweak.ini") : prefs);
                string[] size = oneTweak ? new[] { sizes.ReadINI("BorderlessWindow", "RenderWidth"), sizes.ReadINI("BorderlessWindow", "WindowHeight") } : new[] { sizes.ReadINI("Display", "iSize W"), sizes.ReadINI("Display", "iSize H") };
                Assert.Equal(new[] { gameWidth.ToString(), gameHeight.ToString() }, size);
            });
        }
    }

    public class FilesTests
    {
        [Fact]
        public void DirectoryCopyOverwritesAndDeleteSameFilesRemovesTheCopies()
        {
            string source = Scratch.Folder(), destination = Scratch.Folder();
            Scratch.Write(source, Path.Combine("Data", "a.esp"), "new");
            Scratch.Write(destination, Path.Combine("Data", "a.esp"), "old");
            Scratch.Write(destination, "keep.txt", "keep");
            // With overwrite on, the "old" copy in the destination is replaced by the "new" one
            // from the source.
            FilesActions.DirectoryCopy(source, destination, true);
            // A missing source folder is expected to pass without an exception and to change
            // nothing in the destination.
            FilesActions.DirectoryCopy(source + "-missing", destination, true);
            Assert.Equal("new", File.ReadAllText(Path.Combine(destination, "Data", "a.esp")));
            // Only destination files with a counterpart at the same relative path in the source
            // are removed, so keep.txt is the only file left.
            FilesActions.DeleteSameFiles(source, destination);
            Assert.Equal(new[] { Path.Combine(destination, "keep.txt") }, Directory.GetFiles(destination, "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void FilesCompareNeedsEveryFileWithTheSameContent()
        {
            string folder = Scratch.Folder();
            string a = Scratch.Write(folder, "a", "same"), b = Scratch.Write(folder, "b", "same"), c = Scratch.Write(folder, "c", "other");
            Assert.True(FilesActions.FilesCompare(new[] { a, b }));
            Assert.False(FilesActions.FilesCompare(new[] { a, c }));
            // A missing file makes the compare return false instead of throwing.
            Assert.False(FilesActions.FilesCompare(new[] { a, Path.Combine(folder, "missing") }));
            Assert.False(FilesActions.FilesExists(new[] { a, Path.Combine(folder, "missing") }));
        }

        [Fact]
        public void FilesComparerMatchesByNameAndSizeOrBySha1()
        {
            string template = Scratch.Folder(), game = Scratch.Folder();
            Scratch.Write(template, Path.Combine("Data", "a.esp"), "abc");
            Scratch.Write(game, Path.Combine("Data", "a.esp"), "xyz");
            // "abc" and "xyz" have the same name and the same three-byte size, so the name and
            // size check passes while the SHA1 check fails.
            Assert.True(FilesComparer.CompareFilesNameSize(template, game));
            Assert.False(FilesComparer.CompareFilesSHA1(template, game));
            Scratch.Write(game, Path.Combine("Data", "a.esp"), "abc");
            Assert.True(FilesComparer.CompareFilesSHA1(template, game));
            Scratch.Write(template, "b.esp", "b");
            // A template file with no counterpart in the game folder makes the compare fail.
            Assert.False(FilesComparer.CompareFilesNameSize(template, game));
            // An empty template folder does not count as a match.
            Assert.False(FilesComparer.CompareFilesNameSize(Scratch.Folder(), game));
            Assert.False(FilesComparer.CompareFilesSHA1(template + "-missing", game));
        }
    }
}
