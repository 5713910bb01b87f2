namespace VALBERIO.GUI.Games.GameControl.BaseControl
{
    partial class BaseControl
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
            lbTitle = new System.Windows.Forms.Label();
            lbCaption = new System.Windows.Forms.Label();
            panelButtons = new System.Windows.Forms.Panel();
            txtMessage = new System.Windows.Forms.RichTextBox();
            SuspendLayout();
            // 
            // lbTitle
            // 
            lbTitle.AutoSize = true;
            lbTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold);
            lbTitle.Location = new System.Drawing.Point(3, 3);
            lbTitle.Name = "lbTitle";
            lbTitle.TabIndex = 0;
            // 
            // lbCaption
            // 
            lbCaption.AutoSize = true;
            lbCaption.Location = new System.Drawing.Point(3, 40);
            lbCaption.Name = "lbCaption";
            lbCaption.TabIndex = 1;
            // 
            // panelButtons
            // 
            panelButtons.Location = new System.Drawing.Point(3, 70);
            panelButtons.Name = "panelButtons";
            panelButtons.Size = new System.Drawing.Size(500, 200);
            panelButtons.TabIndex = 2;
            // 
            // txtMessage
            // 
            txtMessage.Location = new System.Drawing.Point(3, 280);
            txtMessage.Name = "txtMessage";
            txtMessage.ReadOnly = true;
            txtMessage.Size = new System.Drawing.Size(500, 100);
            txtMessage.TabIndex = 3;
            txtMessage.Text = "";
            // 
            // BaseControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(txtMessage);
            Controls.Add(panelButtons);
            Controls.Add(lbCaption);
            Controls.Add(lbTitle);
            Name = "BaseControl";
            Size = new System.Drawing.Size(573, 400);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lbTitle;
        private System.Windows.Forms.Label lbCaption;
        public System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.RichTextBox txtMessage;
    }
}
