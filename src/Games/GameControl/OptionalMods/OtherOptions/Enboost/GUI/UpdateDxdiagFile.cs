/*
 * Shows a waiting dialog with localized title, caption and cancel text. On Load, a background loop
 * animates dots in lbProgress every 300 ms while TimerEnabled stays true, sending each change to
 * the UI thread with BeginInvoke. The caller assigns btnControlClickFunction for the button and
 * clears TimerEnabled to stop the animation.
 */
using static VALBERIO.CommonApp.AppLang.Strings;
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VALBERIO.GUI.Games.GameControl.OptionalMods.OtherOptions.Enboost.GUI
{
    public partial class UpdateDxdiagFile : Form
    {
        public UpdateDxdiagFile()
        {
            InitializeComponent();
            btnControl.Text = TextString.Cancel;
            Text = TextString.AutomaticParameterSetting;
            // Places lbProgress just after the caption, overlapping it by 3 px; caption x 12 and
            // width 45 give x 54. It is hooked before the caption text is set below, so that
            // resize already moves it.
            lbProgressCaption.SizeChanged += new EventHandler((object o, EventArgs e) =>
            {
                lbProgress.Location = new Point(lbProgressCaption.Location.X + lbProgressCaption.Width - 3, lbProgress.Location.Y);
            });
            lbProgress.Text = "";
            lbProgressCaption.Text = TextString.Wait + ": ";
            // Keeps the auto-sized button 20 px from the form's right client edge when new text
            // changes its width.
            btnControl.SizeChanged += BtnControl_SizeChanged;
        }
        void BtnControl_SizeChanged(object? sender, EventArgs e)
        {
            // For example, client width 500 and button 75 give x = 405.
            int x = (this.ClientSize.Width - btnControl.Width) - 20;
            int y = btnControl.Location.Y;
            btnControl.Location = new Point(x, y);
        }
        private void btnControl_Click(object sender, EventArgs e)
        {
            // Throws if no delegate was assigned before the click.
            btnControlClickFunction!();
        }

        public delegate void BtnControlClickFunction();
        public BtnControlClickFunction? btnControlClickFunction;


        /// <summary>
        /// Read by the worker loop; setting it false ends the loop within about 300 ms and blanks
        /// the dots.
        /// </summary>
        public bool TimerEnabled = true;
        delegate void InvokeDelegate();
        private async void timer_Tick()
        {
            await Task.Run(() =>
            {
                // Any exception from the loop or BeginInvoke is discarded, ending the animation
                // silently.
                try
                {
                    while (TimerEnabled)
                    {
                        Thread.Sleep(300);
                        // Cycles through four states: "", ●, ●●, ●●●, then back to empty.
                        if (lbProgress.Text.Count() < 3
                        && TimerEnabled)
                        {
                            BeginInvoke(new InvokeDelegate(() =>
                            {
                                lbProgress.Text += "●";
                            }));
                        }
                        else
                        {
                            BeginInvoke(new InvokeDelegate(() =>
                            {
                                lbProgress.Text = "";
                            }));
                        }
                    }

                    BeginInvoke(new InvokeDelegate(() =>
                    {
                        lbProgress.Text = "";
                    }));  
                }
                catch
                {

                }
            });
        }
        private void UpdateDxdiagFile_Load(object sender, EventArgs e)
        {
            // Not awaited, so Load returns at once while the loop runs.
            timer_Tick();
        }
    }
}
