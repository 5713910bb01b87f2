/*
 * Checks the installs started from the page buttons and the parts they rely on: extracting the
 * modpack and its after-install steps, the order between the components install and the dxdiag
 * window, a missing archive, the Archiver's cancel and error codes, and how InstallationX reads
 * its After section. The first three tests run on the shared UI thread through Launcher.Run, with
 * a Dialogs instance answering message boxes. The last two build their inputs themselves and call
 * the classes directly.
 */
using System.Xml.Linq;
using VALBERIO.CommonApp.Archiver;
using VALBERIO.GUI.Common;
using VALBERIO.GUI.Games.GameControl.OptionalMods.OtherOptions.Enboost.GUI;
using VALBERIO.GUI.Games.GamesXMLData;

namespace VALBERIO.Tests
{
    public class InstallTests
    {
        [Fact]
        public void InstallExtractsTheModpackAndRunsTheAfterSteps()
        {
            StandIn.Install();
            Launcher.Run(() =>
            {
                Launcher.Start();
                using Dialogs dialogs = new();
                StandIn.Button("Install the modpack").btnButton.PerformClick();
                Assert.Equal("stand-in modpack plugin\n", File.ReadAllText(StandIn.Game("Data", "SampleModpack.esp")));
                Assert.Equal("[Display]\nfShadowDistance=8000\n", File.ReadAllText(StandIn.Game("SampleGameCustom.ini")));
                Assert.True(File.Exists(StandIn.Game("Tools", "tool.txt")));
                Assert.True(File.Exists(StandIn.Game("enbseries.ini")));
                // SampleGame.ini keeps its display settings and gains a [Modpack] section at the
                // end, with no blank line before it.
                Assert.Equal(new[] { "[Display]", "bBorderless=0", "iPresentInterval=1", "fGamma=1.2", "", "[General]", "sLanguage=ENGLISH", "[Modpack]", "sVersion=1.0" }, File.ReadAllLines(StandIn.Game("SampleGame.ini")));
                Assert.Contains("*SampleModpack.esp", File.ReadAllLines(Path.Combine(StandIn.AppDataFolder, "plugins.txt")));
                Assert.Contains("The modpack is installed.", Assert.Single(dialogs.Messages));
                // enblocal.ini gets its memory size later, so it is polled; 4096 comes from the
                // DXDIAG_MEMORY value that Launcher's static constructor sets for the dxdiag found
                // first on PATH.
                Launcher.WaitUntil(() => File.ReadAllText(StandIn.Game("enblocal.ini")).Contains("VideoMemorySizeMb=4096"));
                Assert.Equal(("The modpack is installed", "ok"), (StandIn.Button("Install the modpack").StatusText(), StandIn.Button("Install the modpack").StatusIcon()));
            });
        }

        [Fact]
        public void TheEnboostSettingStartsOnceTheInstallIsOver()
        {
            StandIn.Install();
            // With this value the UpdateDxdiagFile window is expected to open, and onDialog below
            // presses its button once that button is visible.
            Environment.SetEnvironmentVariable("DXDIAG_MEMORY", "n/a");
            Launcher.Run(() =>
            {
                Launcher.Start();
                // installOver becomes true only after PerformClick returns, so the window reads
                // true only if it opened after the install call had finished.
                bool installOver = false;
                bool? shownAfterTheInstall = null;
                using Dialogs dialogs = new(onDialog: form =>
                {
                    if (form is not UpdateDxdiagFile progress) { return; } // the extraction's progress window
                    shownAfterTheInstall = installOver;
                    Launcher.WaitUntil(() => progress.btnControl.Visible);
                    progress.btnControl.PerformClick();
                });
                StandIn.Button("Install the components").btnButton.PerformClick();
                installOver = true;
                // Waits until the window was seen and has closed, so no UpdateDxdiagFile form
                // stays open for the tests that follow.
                Launcher.WaitUntil(() => shownAfterTheInstall != null && !Application.OpenForms.OfType<UpdateDxdiagFile>().Any());
                Assert.True(shownAfterTheInstall);
                Assert.Contains("The modpack is installed.", Assert.Single(dialogs.Messages));
            });
            // Puts back the value from Launcher's static constructor, since the other tests share
            // the process environment.
            Environment.SetEnvironmentVariable("DXDIAG_MEMORY", Launcher.DxdiagMemory);
        }

        [Fact]
        public void AMissingArchiveInstallsNothing()
        {
            StandIn.Install();
            Launcher.Run(() =>
            {
                Launcher.Start();
                // The archive is removed after the page was built, so the install itself must find
                // it missing.
                File.Delete(Path.Combine(Launcher.ProgramFolder, "SampleComponents.zip"));
                using Dialogs dialogs = new();
                StandIn.Button("Install the components").btnButton.PerformClick();
                Assert.Contains("SampleComponents.zip was not found", Assert.Single(dialogs.Messages));
                Assert.False(File.Exists(StandIn.Game("Data", "SampleComponents.esp")));
            });
        }

        [Fact]
        public void TheArchiverStopsBetweenEntriesOnceCancelled()
        {
            string folder = Scratch.Folder();
            string archive = Path.Combine(folder, "many.zip");
            using (var zip = System.IO.Compression.ZipFile.Open(archive, System.IO.Compression.ZipArchiveMode.Create))
            {
                // Three entries under Data/, each holding its own index, so a full extraction
                // gives three files.
                for (int i = 0; i < 3; i++) { using StreamWriter writer = new(zip.CreateEntry($"Data/{i}.txt").Open()); writer.Write(i); }
            }
            Archiver archiver = new();
            archiver.Extract(archive, Path.Combine(folder, "all"));
            // On success the exit code is 0, progress stands at 100 and is turned off, and the
            // error message is empty.
            Assert.Equal((0, 100, false, ""), (archiver.EventExitCode, archiver.EventprogressValue, archiver.EventprogressEnabled, archiver.EventErrorMessage));
            Assert.Equal(3, Directory.GetFiles(Path.Combine(folder, "all", "Data")).Length);

            // With EventBreak set before Extract, nothing is extracted, the exit code is -1 and
            // the target folder stays empty.
            archiver = new() { EventBreak = true };
            archiver.Extract(archive, Path.Combine(folder, "none"));
            Assert.Equal(-1, archiver.EventExitCode);
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(folder, "none")));

            archiver.EventBreak = false;
            // A file that is not an archive gives exit code 1, distinct from the -1 of a cancel.
            archiver.Extract(Scratch.Write(folder, "broken.7z", "not an archive"), folder);
            Assert.Equal(1, archiver.EventExitCode);
        }

        [Fact]
        public void ExistsCopyAndIniMergeAreReadAtAnyDepth()
        {
            // CopyIf and IniMerge sit under Group and Deeper, and a line break inside their text
            // splits it into separate entries, b and c, d and e.
            InstallationX installation = new(XElement.Parse(@"<Installation><After>
                <Exists action=""CopyIf"">a</Exists>
                <Group><CopyIf>b
                  c</CopyIf><Deeper><IniMerge>d
                  e</IniMerge></Deeper></Group>
              </After></Installation>"));
            // The Exists element's text goes to ExistsList; its action attribute does not put it
            // into ExistsCopyList, which holds only the CopyIf list.
            Assert.Equal(new[] { "a" }, installation.ExistsList);
            Assert.Equal(new[] { "b", "c" }, Assert.Single(installation.ExistsCopyList));
            Assert.Equal(new[] { "d", "e" }, Assert.Single(installation.AfterIniMerge));
            // This XML sets neither flag.
            Assert.False(installation.Copy || installation.Standard);
        }
    }
}
