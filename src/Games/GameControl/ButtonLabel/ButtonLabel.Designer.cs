namespace VALBERIO.GUI.Games.GameControl.ButtonLabel
{
    partial class ButtonLabel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            btnButton = new System.Windows.Forms.Button();
            picStatus = new System.Windows.Forms.PictureBox();
            lbMessage = new System.Windows.Forms.Label();
            toolTip = new System.Windows.Forms.ToolTip(components);
            ((System.ComponentModel.ISupportInitialize)picStatus).BeginInit();
            SuspendLayout();
            // 
            // btnButton
            // 
            btnButton.AutoSize = true;
            btnButton.Location = new System.Drawing.Point(0, 3);
            btnButton.MinimumSize = new System.Drawing.Size(0, 32);
            btnButton.Name = "btnButton";
            btnButton.TabIndex = 0;
            btnButton.UseVisualStyleBackColor = true;
            btnButton.Click += new System.EventHandler(btnButton_Click);
            // 
            // picStatus
            // 
            picStatus.Name = "picStatus";
            picStatus.Size = new System.Drawing.Size(24, 24);
            picStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            picStatus.TabStop = false;
            picStatus.Visible = false;
            // 
            // lbMessage
            // 
            lbMessage.AutoSize = true;
            lbMessage.Name = "lbMessage";
            lbMessage.TabIndex = 1;
            // 
            // ButtonLabel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            Controls.Add(lbMessage);
            Controls.Add(picStatus);
            Controls.Add(btnButton);
            Name = "ButtonLabel";
            Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            ((System.ComponentModel.ISupportInitialize)picStatus).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        public System.Windows.Forms.Button btnButton;
        private System.Windows.Forms.PictureBox picStatus;
        private System.Windows.Forms.Label lbMessage;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
