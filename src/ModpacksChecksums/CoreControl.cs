using VALBERIO.GUI.Games.GamesXMLData;
using static VALBERIO.CommonApp.AppLang.Strings;

namespace VALBERIO.GUI.ModpacksChecksums
{
    /// <summary>
    /// The page of a ModpacksChecksums entry: pick files, see their hashes checked online.
    /// </summary>
    internal partial class CoreControl : UserControl
    {
        private readonly Check Check;

        public CoreControl(GameX gameX)
        {
            InitializeComponent();
            txtInformation.Lines = gameX.Caption ?? new string[0];
            btnSelectFile.Text = TextString.SelectFiles;
            btnCancel.Text = TextString.Cancel;
            Check = new Check(this);
        }

        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            Check.Start();
        }

        /// <summary>
        /// Cancels the step that runs now: the hashing or the online check.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            CheckBase activeStep = CheckBase.ActiveObject == "CheckOnline" ? Check.CheckOnline : Check;
            activeStep.CancellationTask.Cancel();
        }
    }
}
