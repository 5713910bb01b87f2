/*
 * Shows and edits the two memory sizes kept in the MEMORY section of enblocal.ini in the game
 * folder. The constructor binds an INI accessor to that file, builds the controls, and then loads
 * the stored values into them. The public fields follow the controls as they change. Any close, by
 * button or window frame, copies the control values back and writes both keys. The auto button
 * hands the form to Enboost, with UpdateData as the callback that reloads the file.
 */
using VALBERIO.CommonApp.AppLang;
using VALBERIO.CommonApp.Misc.Functional.INI;
using VALBERIO.GUI.Games.GameControl.BaseControl;

namespace VALBERIO.GUI.Games.GameControl.OptionalMods.OtherOptions.Enboost.GUI
{
    internal class EnboostSettings : Form
    {
        /// <summary>
        /// These defaults stay in effect when enblocal.ini is missing or a value fails to parse.
        /// </summary>
        public int ReservedMemorySizeMb = 64;
        public int VideoMemorySizeMb = 4096;

        /// <summary>
        /// These are the snap points for the reserved-memory slider. The scroll handler moves to
        /// the nearest one, so 300 becomes 256. On a tie the larger point wins, because the
        /// comparison is strict: 192 becomes 256.
        /// </summary>
        private List<int> trbxRMSValues = new List<int>()
        { 64, 128, 256, 384, 512, 640, 768, 896, 1024 };
        /// <summary>
        /// Gates the scroll handler's snapping.
        /// </summary>
        private bool trbxRMSScroll = true;

        private BaseControl.BaseControl BaseControl;
        private IniFileWinApi IniFileWinApi;
        private string EnblocalFile;
        private Enboost Enboost;

        private System.ComponentModel.IContainer components;
        public TrackBar trbxRMSMb;
        private NumericUpDown numVMSMb;
        private Label lbRMSMB;
        private Label lbVMSCaption;
        private Label lbRMSCaption;
        private Button btnAuto;
        private Button btnCloseSave;

        public EnboostSettings(BaseControl.BaseControl baseControl)
        {
            BaseControl = baseControl;
            // Reads and writes both go through the accessor bound to this path.
            EnblocalFile = BaseControl.GameData.GamePath + @"\enblocal.ini";
            IniFileWinApi = new IniFileWinApi(EnblocalFile);

            // Controls must exist before UpdateData assigns their values.
            InitializeComponent();
            UpdateData();

            btnAuto.Text = Strings.TextString.AutoSettings;

            FormClosing += ThisClosing;
            this.Text = Strings.TextString.EnboostSettings;
        }

        private void UpdateData()
        {
            if (File.Exists(EnblocalFile))
            {
                try
                {
                    // int.Parse throws on a missing or non-numeric key. If only the second key
                    // fails, the first value has already been taken.
                    ReservedMemorySizeMb = int.Parse(IniFileWinApi.ReadINI("MEMORY", "ReservedMemorySizeMb"));
                    VideoMemorySizeMb = int.Parse(IniFileWinApi.ReadINI("MEMORY", "VideoMemorySizeMb"));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Incorrect values in the file " + EnblocalFile + "\r\n\r\n" +
                                 ex.Message, Strings.TextString.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Out-of-range values fall back to 64. In-range values that are off the snap list,
                // such as 300, are kept until the user scrolls.
                if (ReservedMemorySizeMb < trbxRMSMb.Minimum || ReservedMemorySizeMb > trbxRMSMb.Maximum)
                    ReservedMemorySizeMb = trbxRMSMb.Minimum;

                // The designer leaves Maximum at 0, so it must be raised before Value is set.
                // Otherwise any positive value throws ArgumentOutOfRangeException. It stops at
                // int.MaxValue, so that the typed value always fits the int it is cast to.
                numVMSMb.Maximum = int.MaxValue;
                numVMSMb.Value = VideoMemorySizeMb;
                trbxRMSMb.Value = ReservedMemorySizeMb;
                lbRMSMB.Text = ReservedMemorySizeMb.ToString();
            }
            else
                MessageBox.Show(this, Strings.StringReplace(Strings.TextString.EnblocalFileNotFound,
                                EnblocalFile), Strings.TextString.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Runs after the constructor, when the form is about to be shown.
        /// </summary>
        private void EnboostSettings_Load(object sender, EventArgs e)
        {
            btnCloseSave.Text = Strings.TextString.CloseAndSave;
            // Right-aligns the button with a 20-pixel margin from the client edge after the
            // localized text may have resized it.
            btnCloseSave.Location = new Point(this.ClientSize.Width - btnCloseSave.Width - 20, btnCloseSave.Location.Y);
        }

        /// <summary>
        /// Raised for every kind of close, so closing always saves whatever the controls hold.
        /// </summary>
        private void ThisClosing(object? sender, FormClosingEventArgs e)
        {
            VideoMemorySizeMb = (int)numVMSMb.Value;
            ReservedMemorySizeMb = trbxRMSMb.Value;

            EnblocalFileSave();
            this.Dispose();
        }

        /// <summary>
        /// Writes the same two keys that UpdateData reads.
        /// </summary>
        private void EnblocalFileSave()
        {
            IniFileWinApi.Write("MEMORY", "ReservedMemorySizeMb", ReservedMemorySizeMb.ToString());
            IniFileWinApi.Write("MEMORY", "VideoMemorySizeMb", VideoMemorySizeMb.ToString());
        }

        /// <summary>
        /// First resizes the slider steps for the current position, then snaps the value to the
        /// nearest point in trbxRMSValues.
        /// </summary>
        private void trbxReservedMemorySizeMb_Scroll(object sender, EventArgs e)
        {
            if (trbxRMSScroll == true)
            {
                trbxReservedMemorySizeMbChange();

                int value = trbxRMSMb.Value;
                int nearestValue = trbxRMSValues.Aggregate((x, y) => Math.Abs(x - value) < Math.Abs(y - value) ? x : y);

                lbRMSMB.Text = nearestValue.ToString();
                trbxRMSMb.Value = nearestValue;
                ReservedMemorySizeMb = nearestValue;
            }
        }

        /// <summary>
        /// Within the 64–1024 range the first test always passes. The second test then overrides it
        /// below 128, so 64–127 gets steps of 64 and 128 and above gets steps of 128.
        /// </summary>
        private void trbxReservedMemorySizeMbChange()
        {
            if (trbxRMSMb.Value >= 64)
            {
                trbxRMSMb.TickFrequency = 128;
                trbxRMSMb.SmallChange = 128;
                trbxRMSMb.LargeChange = 128;
            }
            if (trbxRMSMb.Value < 128)
            {
                trbxRMSMb.TickFrequency = 64;
                trbxRMSMb.SmallChange = 64;
                trbxRMSMb.LargeChange = 64;
            }
        }

        /// <summary>
        /// Keeps the field in step while the user edits the number.
        /// </summary>
        private void numVMSMb_ValueChanged(object sender, EventArgs e)
        {
            VideoMemorySizeMb = (int)numVMSMb.Value;
        }

        /// <summary>
        /// A new Enboost is created on each click. UpdateData is passed as its callback so the form
        /// can re-read enblocal.ini when it is invoked.
        /// </summary>
        private void btnAuto_Click(object sender, EventArgs e)
        {
            Enboost = new Enboost(BaseControl);
            Enboost.CallingForm = this;
            Enboost.ActiveForm = this;
            Enboost.callbackFunction = UpdateData;
            Enboost.UpdateDxdiagDataAsync(true);
        }

        /// <summary>
        /// Close raises FormClosing, which saves the settings.
        /// </summary>
        private void btnCloseSave_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The slider spans 64–1024. numVMSMb keeps a maximum of 0 until UpdateData raises it.
        /// </summary>
        private void InitializeComponent()
        {
            trbxRMSMb = new TrackBar();
            numVMSMb = new NumericUpDown();
            lbRMSMB = new Label();
            lbVMSCaption = new Label();
            lbRMSCaption = new Label();
            btnAuto = new Button();
            btnCloseSave = new Button();
            ((System.ComponentModel.ISupportInitialize)trbxRMSMb).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numVMSMb).BeginInit();
            SuspendLayout();
            // 
            // trbxRMSMb
            // 
            trbxRMSMb.AutoSize = false;
            trbxRMSMb.LargeChange = 128;
            trbxRMSMb.Location = new Point(181, 39);
            trbxRMSMb.Maximum = 1024;
            trbxRMSMb.Minimum = 64;
            trbxRMSMb.Name = "trbxRMSMb";
            trbxRMSMb.Size = new Size(150, 45);
            trbxRMSMb.SmallChange = 128;
            trbxRMSMb.TabIndex = 0;
            trbxRMSMb.TickFrequency = 64;
            trbxRMSMb.TickStyle = TickStyle.None;
            trbxRMSMb.Value = 64;
            trbxRMSMb.Scroll += trbxReservedMemorySizeMb_Scroll;
            // 
            // numVMSMb
            // 
            numVMSMb.Location = new Point(181, 7);
            numVMSMb.Maximum = new decimal(new int[] { 0, 0, 0, 0 });
            numVMSMb.Name = "numVMSMb";
            numVMSMb.Size = new Size(150, 26);
            numVMSMb.TabIndex = 1;
            numVMSMb.ValueChanged += numVMSMb_ValueChanged;
            // 
            // lbRMSMB
            // 
            lbRMSMB.AutoSize = true;
            lbRMSMB.Location = new Point(239, 58);
            lbRMSMB.Name = "lbRMSMB";
            lbRMSMB.Size = new Size(45, 19);
            lbRMSMB.TabIndex = 2;
            lbRMSMB.Text = "label1";
            // 
            // lbVMSCaption
            // 
            lbVMSCaption.AutoSize = true;
            lbVMSCaption.Location = new Point(12, 9);
            lbVMSCaption.Name = "lbVMSCaption";
            lbVMSCaption.Size = new Size(143, 19);
            lbVMSCaption.TabIndex = 3;
            lbVMSCaption.Text = "VideoMemorySizeMb:";
            // 
            // lbRMSCaption
            // 
            lbRMSCaption.AutoSize = true;
            lbRMSCaption.Location = new Point(12, 44);
            lbRMSCaption.Name = "lbRMSCaption";
            lbRMSCaption.Size = new Size(163, 19);
            lbRMSCaption.TabIndex = 4;
            lbRMSCaption.Text = "ReservedMemorySizeMb:";
            // 
            // btnAuto
            // 
            btnAuto.AutoSize = true;
            btnAuto.Location = new Point(12, 85);
            btnAuto.Name = "btnAuto";
            btnAuto.Size = new Size(75, 29);
            btnAuto.TabIndex = 5;
            btnAuto.Text = "button1";
            btnAuto.UseVisualStyleBackColor = true;
            btnAuto.Click += btnAuto_Click;
            // 
            // btnCloseSave
            // 
            btnCloseSave.AutoSize = true;
            btnCloseSave.Location = new Point(276, 85);
            btnCloseSave.Name = "btnCloseSave";
            btnCloseSave.Size = new Size(75, 29);
            btnCloseSave.TabIndex = 6;
            btnCloseSave.Text = "button1";
            btnCloseSave.UseVisualStyleBackColor = true;
            btnCloseSave.Click += btnCloseSave_Click;
            // 
            // EnboostSettings
            // 
            AutoScaleDimensions = new SizeF(8F, 19F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ClientSize = new Size(363, 126);
            Controls.Add(btnCloseSave);
            Controls.Add(btnAuto);
            Controls.Add(lbRMSCaption);
            Controls.Add(lbVMSCaption);
            Controls.Add(lbRMSMB);
            Controls.Add(numVMSMb);
            Controls.Add(trbxRMSMb);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EnboostSettings";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "EnboostSettings";
            Load += EnboostSettings_Load;
            ((System.ComponentModel.ISupportInitialize)trbxRMSMb).EndInit();
            ((System.ComponentModel.ISupportInitialize)numVMSMb).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
