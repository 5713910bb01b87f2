namespace VALBERIO.GUI.Games.GameControl.OptionalMods.OtherOptions.Enboost.GUI
{
    partial class UpdateDxdiagFile
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer? components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnControl = new System.Windows.Forms.Button();
            this.lbLabel = new System.Windows.Forms.Label();
            this.lbProgress = new System.Windows.Forms.Label();
            this.lbProgressCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnControl
            // 
            this.btnControl.AutoSize = true;
            this.btnControl.Location = new System.Drawing.Point(397, 128);
            this.btnControl.Name = "btnControl";
            this.btnControl.Size = new System.Drawing.Size(75, 29);
            this.btnControl.TabIndex = 0;
            this.btnControl.Text = "button1";
            this.btnControl.UseVisualStyleBackColor = true;
            this.btnControl.Visible = false;
            this.btnControl.Click += new System.EventHandler(this.btnControl_Click);
            // 
            // lbLabel
            // 
            this.lbLabel.Location = new System.Drawing.Point(12, 9);
            this.lbLabel.Name = "lbLabel";
            this.lbLabel.Size = new System.Drawing.Size(460, 116);
            this.lbLabel.TabIndex = 1;
            this.lbLabel.Text = "label1";
            this.lbLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbProgress
            // 
            this.lbProgress.AutoSize = true;
            this.lbProgress.Location = new System.Drawing.Point(60, 133);
            this.lbProgress.Margin = new System.Windows.Forms.Padding(0);
            this.lbProgress.Name = "lbProgress";
            this.lbProgress.Size = new System.Drawing.Size(45, 19);
            this.lbProgress.TabIndex = 2;
            this.lbProgress.Text = "label1";
            // 
            // lbProgressCaption
            // 
            this.lbProgressCaption.AutoSize = true;
            this.lbProgressCaption.BackColor = System.Drawing.Color.Transparent;
            this.lbProgressCaption.Location = new System.Drawing.Point(12, 133);
            this.lbProgressCaption.Margin = new System.Windows.Forms.Padding(0);
            this.lbProgressCaption.Name = "lbProgressCaption";
            this.lbProgressCaption.Size = new System.Drawing.Size(45, 19);
            this.lbProgressCaption.TabIndex = 3;
            this.lbProgressCaption.Text = "label1";
            // 
            // UpdateDxdiagFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(484, 169);
            this.ControlBox = false;
            this.Controls.Add(this.lbProgressCaption);
            this.Controls.Add(this.lbProgress);
            this.Controls.Add(this.lbLabel);
            this.Controls.Add(this.btnControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateDxdiagFile";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "UpdateDxdiagFile";
            this.Load += new System.EventHandler(this.UpdateDxdiagFile_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public System.Windows.Forms.Button btnControl;
        public System.Windows.Forms.Label lbLabel;
        public System.Windows.Forms.Label lbProgress;
        public System.Windows.Forms.Label lbProgressCaption;
    }
}
