namespace VALBERIO.GUI.ModpacksChecksums
{
    partial class CoreControl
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
            txtInformation = new System.Windows.Forms.RichTextBox();
            btnSelectFile = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            progressBar = new System.Windows.Forms.ProgressBar();
            openFileDialog = new System.Windows.Forms.OpenFileDialog();
            SuspendLayout();
            // 
            // txtInformation
            // 
            txtInformation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtInformation.Location = new System.Drawing.Point(3, 3);
            txtInformation.Name = "txtInformation";
            txtInformation.ReadOnly = true;
            txtInformation.Size = new System.Drawing.Size(567, 260);
            txtInformation.TabIndex = 0;
            txtInformation.Text = "";
            // 
            // progressBar
            // 
            progressBar.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            progressBar.Location = new System.Drawing.Point(3, 269);
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(567, 23);
            progressBar.TabIndex = 1;
            // 
            // btnSelectFile
            // 
            btnSelectFile.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnSelectFile.AutoSize = true;
            btnSelectFile.Location = new System.Drawing.Point(3, 298);
            btnSelectFile.Name = "btnSelectFile";
            btnSelectFile.Size = new System.Drawing.Size(150, 32);
            btnSelectFile.TabIndex = 2;
            btnSelectFile.UseVisualStyleBackColor = true;
            btnSelectFile.Click += new System.EventHandler(btnSelectFile_Click);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.AutoSize = true;
            btnCancel.Enabled = false;
            btnCancel.Location = new System.Drawing.Point(420, 298);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(150, 32);
            btnCancel.TabIndex = 3;
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // openFileDialog
            // 
            openFileDialog.Multiselect = true;
            // 
            // CoreControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(btnCancel);
            Controls.Add(btnSelectFile);
            Controls.Add(progressBar);
            Controls.Add(txtInformation);
            Name = "CoreControl";
            Size = new System.Drawing.Size(573, 336);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        public System.Windows.Forms.RichTextBox txtInformation;
        public System.Windows.Forms.Button btnSelectFile;
        public System.Windows.Forms.Button btnCancel;
        public System.Windows.Forms.ProgressBar progressBar;
        public System.Windows.Forms.OpenFileDialog openFileDialog;
    }
}
