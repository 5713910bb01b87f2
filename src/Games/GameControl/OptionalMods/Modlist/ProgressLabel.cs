/*
 * Animates a label with the given text followed by up to three ● symbols on a worker thread until
 * Stop, then shows the fallback text; every label write goes through BeginInvoke, so Start and
 * Stop may be called from a worker thread.
 */
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;

namespace VALBERIO.GUI.Games.GameControl.OptionalMods.Modlist
{
    internal class ProgressLabel
    {
        private delegate void InvokeDelegate();

        private Label Label;
        private bool Wait;

        private int Interval = 400;
        private string LabelText = "";
        private string LabelBackText = "";
        private string ProgressSymbol = "●";


        public ProgressLabel(Label label, string labelText, string labelBackText) 
        {
            Label = label; 
            LabelText = labelText; 
            LabelBackText = labelBackText;
        }

        /// <summary>
        /// Wait keeps a second loop from starting while one runs.
        /// </summary>
        public void Start() { if (!Wait) { Wait = true; ProgressAsync(); } }
        public void Stop() { Wait = false; InvokeLabel(LabelBackText); }

        private async void ProgressAsync()
        {
            await Task.Run(() => Progress());
            InvokeLabel(LabelBackText);
        }

        /// <summary>
        /// With Interval 400 the frames are text, text●, text●●, text●●●; then the counter passes 3
        /// and the cycle restarts, 1.6 s per cycle.
        /// </summary>
        private void Progress()
        {
            string TextProgress = LabelText;
            int TextCounter = 0;
            while (Wait)
            {
                TextCounter++;
                if (Wait && TextCounter != 1) { TextProgress += ProgressSymbol; }
                if (Wait)
                {
                    InvokeLabel(TextProgress);
                }
                Thread.Sleep(Interval);
                if (TextCounter > 3) { TextProgress = LabelText; TextCounter = 0; }
            }
        }

        private void InvokeLabel(string text)
        {
            this.Label.BeginInvoke(new InvokeDelegate(() => {this.Label.Text = text; }));
        }
    }
}
