/*
 * Tests the ENBoost part of the optional-mods screen: the settings dialog, the automatic memory
 * setup and the helpers behind it. The dialog tests open it through the screen's button, let the
 * Dialogs hook handle each form shown, imitate a user scroll by reflection and read enblocal.ini
 * back. The automatic tests set DXDIAG_MEMORY to the display memory values and restore it to
 * Launcher.DxdiagMemory afterwards. The rest check how video memory maps to reserved memory and
 * how the report's largest display memory is read.
 */
using System.Reflection;
using VALBERIO.CommonApp.Misc.Functional.INI;
using VALBERIO.GUI.Common;
using VALBERIO.GUI.Games.GameControl.OptionalMods;
using VALBERIO.GUI.Games.GameControl.OptionalMods.OtherOptions.Enboost;
using VALBERIO.GUI.Games.GameControl.OptionalMods.OtherOptions.Enboost.GUI;

namespace VALBERIO.Tests
{
    public class EnboostTests
    {
        /// <summary>
        /// Found by its text; Single fails unless exactly one such button exists.
        /// </summary>
        private static Button EnboostButton(CoreControl screen) => screen.Controls.OfType<Button>().Single(button => button.Text == "ENBoost settings");

        /// <summary>
        /// The dialog's single NumericUpDown holds the video memory and the track bar the reserved
        /// memory.
        /// </summary>
        private static (decimal video, int reserved) Shown(EnboostSettings settings) => (settings.Controls.OfType<NumericUpDown>().Single().Value, settings.trbxRMSMb.Value);

        private static void Scroll(EnboostSettings settings, int value)
        {
            settings.trbxRMSMb.Value = value;
            // Setting Value does not raise Scroll, so OnScroll is called by reflection to run the
            // dialog's scroll handler as a drag would.
            typeof(TrackBar).GetMethod("OnScroll", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(settings.trbxRMSMb, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void TheSettingsShowSnapAndSaveOnClose()
        {
            StandIn.Install();
            Launcher.Run(() =>
            {
                Launcher.Start();
                CoreControl screen = OptionalModsTests.Open();
                List<(decimal, int)> shown = new();
                using Dialogs dialogs = new(onDialog: form =>
                {
                    EnboostSettings settings = (EnboostSettings)form;
                    shown.Add(Shown(settings));
                    // 330 snaps to 384, the second value shown on the first open.
                    Scroll(settings, 330);
                    shown.Add(Shown(settings));
                    settings.Close();
                });
                EnboostButton(screen).PerformClick();
                // The second open shows 384 before and after its scroll, so closing the first
                // dialog saved the snapped value.
                EnboostButton(screen).PerformClick();
                Assert.Equal(new[] { (2048m, 256), (2048m, 384), (2048m, 384), (2048m, 384) }, shown);
                // The saved file keeps video memory at 2048 and holds the snapped reserved memory.
                Assert.Equal(new[] { "[PROXY]", "EnableProxyLibrary=false", "", "[MEMORY]", "ForceVideoMemorySize=true", "VideoMemorySizeMb=2048", "ReservedMemorySizeMb=384" }, File.ReadAllLines(StandIn.Game("enblocal.ini")));

                File.Delete(StandIn.Game("enblocal.ini"));
                EnboostButton(screen).PerformClick();
                // With the file gone the button shows exactly one message naming the missing file
                // in the game folder.
                Assert.Contains(StandIn.GameFolder + "\\enblocal.ini was not found", Assert.Single(dialogs.Messages));
            });
        }

        [Theory]
        [InlineData("2048 MB;4096 MB", "ENBoost is set: VideoMemorySizeMb = 4096, ReservedMemorySizeMb = 1024.")]
        [InlineData("n/a", null)]
        public void AutoTakesTheLargestDisplayMemory(string memory, string success)
        {
            StandIn.Install();
            // Two devices, of which 4096 is the larger and maps to 1024 reserved; "n/a" gives no
            // size, so the file keeps 2048 and 256.
            Environment.SetEnvironmentVariable("DXDIAG_MEMORY", memory);
            Launcher.Run(() =>
            {
                Launcher.Start();
                // The program may be started from another folder.
                Environment.CurrentDirectory = Scratch.Folder();
                string failure = null;
                bool calledBack = false;
                using Dialogs dialogs = new(onDialog: form =>
                {
                    UpdateDxdiagFile progress = (UpdateDxdiagFile)form;
                    // The progress dialog's button appears when the work has ended; its label then
                    // holds any failure text, and the click closes the dialog.
                    Launcher.WaitUntil(() => progress.btnControl.Visible);
                    failure = progress.lbLabel.Text;
                    progress.btnControl.PerformClick();
                });
                // calledBack records that the update has finished and called back.
                Enboost enboost = new(Controls.ActiveGameControl) { CallingForm = Controls.ActiveGameControl, callbackFunction = () => calledBack = true };
                enboost.UpdateDxdiagDataAsync(true);
                // Success shows a message, failure leaves text in the progress dialog; either way
                // the callback must have run.
                Launcher.WaitUntil(() => calledBack && (dialogs.Messages.Count > 0 || failure != null));
                IniFileWinApi enblocal = new(StandIn.Game("enblocal.ini"));
                if (success != null)
                {
                    Assert.Contains(success, Assert.Single(dialogs.Messages));
                    Assert.Equal(("4096", "1024"), (enblocal.ReadINI("MEMORY", "VideoMemorySizeMb"), enblocal.ReadINI("MEMORY", "ReservedMemorySizeMb")));
                }
                else
                {
                    Assert.Equal("The video memory size could not be determined. The ENBoost settings were not changed.", failure);
                    Assert.Equal(("2048", "256"), (enblocal.ReadINI("MEMORY", "VideoMemorySizeMb"), enblocal.ReadINI("MEMORY", "ReservedMemorySizeMb")));
                }
            });
            Environment.SetEnvironmentVariable("DXDIAG_MEMORY", Launcher.DxdiagMemory);
        }

        [Theory]
        [InlineData("enblocal.ini", "enblocal.ini was not found")]
        [InlineData("AppResources/dxdiag.xml", "File not found: dxdiag.xml")]
        public void AutoCallsBackWhenAFileIsMissing(string missing, string message)
        {
            StandIn.Install();
            // enblocal.ini sits in the game folder, the report under the program folder.
            string file = missing == "enblocal.ini" ? StandIn.Game(missing) : Path.Combine(Launcher.ProgramFolder, missing);
            File.Delete(file);
            // A folder in the report's place: dxdiag cannot write it.
            if (missing != "enblocal.ini") { Directory.CreateDirectory(file); }
            try
            {
                Launcher.Run(() =>
                {
                    Launcher.Start();
                    bool calledBack = false;
                    using Dialogs dialogs = new();
                    new Enboost(Controls.ActiveGameControl) { CallingForm = Controls.ActiveGameControl, callbackFunction = () => calledBack = true }.UpdateDxdiagDataAsync(true);
                    Launcher.WaitUntil(() => calledBack);
                    // Each missing file gives exactly one message naming it.
                    Assert.Contains(message, Assert.Single(dialogs.Messages));
                });
            }
            finally { if (Directory.Exists(file)) { Directory.Delete(file); } }
        }

        [Fact]
        public void VideoMemoryMapsToTheNearestReservedMemory()
        {
            StandIn.Install();
            Launcher.Run(() =>
            {
                Launcher.Start();
                Enboost enboost = new(Controls.ActiveGameControl);
                // Sets the video memory and returns the reserved memory VMStoRMS maps it to.
                int Reserved(int video) { enboost.VideoMemorySizeMb = video; return enboost.VMStoRMS(); }
                // -1 stays -1, 1800 gives 512, 768 gives 256, 8192 gives 1024 and 10 gives 64.
                Assert.Equal(new[] { -1, 512, 256, 1024, 64 }, new[] { Reserved(-1), Reserved(1800), Reserved(768), Reserved(8192), Reserved(10) });
            });
        }

        [Fact]
        public void TheReportGivesItsLargestDisplayMemory()
        {
            StandIn.Install();
            Launcher.Run(() =>
            {
                Launcher.Start();
                Enboost enboost = new(Controls.ActiveGameControl);
                int Parse(string devices)
                {
                    // Each call overwrites the report that ParseDxdiagXml reads.
                    File.WriteAllText(Path.Combine("AppResources", "dxdiag.xml"), $"<DxDiag><DisplayDevices>{devices}</DisplayDevices></DxDiag>");
                    return (int)typeof(Enboost).GetMethod("ParseDxdiagXml", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(enboost, null);
                }
                string Device(string memory) => $"<DisplayDevice><DisplayMemory>{memory}</DisplayMemory></DisplayDevice>";
                Assert.Equal(3072, Parse(Device("3072 MB")));
                // The largest parseable size wins; "unknown" is skipped.
                Assert.Equal(8192, Parse(Device("1024 MB") + Device("8192 MB") + Device("unknown")));
                Assert.Equal(-1, Parse(Device("unknown")));
                // With no device, or none with a readable size, the result is -1.
                Assert.Equal(-1, Parse(""));
            });
        }

        [Fact]
        public void AReservedMemoryOutOfRangeIsShownAs64()
        {
            StandIn.Install();
            Launcher.Run(() =>
            {
                Launcher.Start();
                File.WriteAllText(StandIn.Game("enblocal.ini"), "[MEMORY]\nVideoMemorySizeMb=3000\nReservedMemorySizeMb=5000\n");
                using EnboostSettings settings = new(Controls.ActiveGameControl);
                // The video memory of 3000 is shown as read, while the out-of-range 5000 appears
                // as 64.
                Assert.Equal((3000m, 64), Shown(settings));
            });
        }
    }
}
