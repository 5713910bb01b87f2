namespace VALBERIO.GUI.Games.GameControl.OptionalMods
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
            components = new System.ComponentModel.Container();
            chModList = new System.Windows.Forms.CheckedListBox();
            txtModDescription = new System.Windows.Forms.RichTextBox();
            btnInstallFemale = new System.Windows.Forms.Button();
            btnInstallMale = new System.Windows.Forms.Button();
            lbFMButtonsCaption = new System.Windows.Forms.Label();
            lbModListCaption = new System.Windows.Forms.Label();
            lbModDescriptionCaption = new System.Windows.Forms.Label();
            btnBack = new System.Windows.Forms.Button();
            timer = new System.Windows.Forms.Timer(components);
            btnOtherOptions = new System.Windows.Forms.Button();
            toolTip = new System.Windows.Forms.ToolTip(components);
            SuspendLayout();
            // 
            // chModList
            // 
            chModList.FormattingEnabled = true;
            chModList.Location = new System.Drawing.Point(3, 66);
            chModList.Name = "chModList";
            chModList.Size = new System.Drawing.Size(239, 151);
            chModList.TabIndex = 0;
            // 
            // txtModDescription
            // 
            txtModDescription.Location = new System.Drawing.Point(248, 66);
            txtModDescription.Name = "txtModDescription";
            txtModDescription.ReadOnly = true;
            txtModDescription.Size = new System.Drawing.Size(224, 151);
            txtModDescription.TabIndex = 1;
            txtModDescription.Text = "";
            // 
            // btnInstallFemale
            // 
            btnInstallFemale.AutoSize = true;
            btnInstallFemale.Location = new System.Drawing.Point(3, 293);
            btnInstallFemale.Name = "btnInstallFemale";
            btnInstallFemale.Size = new System.Drawing.Size(213, 29);
            btnInstallFemale.TabIndex = 2;
            btnInstallFemale.Text = "button1";
            btnInstallFemale.UseVisualStyleBackColor = true;
            // 
            // btnInstallMale
            // 
            btnInstallMale.AutoSize = true;
            btnInstallMale.Location = new System.Drawing.Point(222, 293);
            btnInstallMale.Name = "btnInstallMale";
            btnInstallMale.Size = new System.Drawing.Size(190, 29);
            btnInstallMale.TabIndex = 3;
            btnInstallMale.Text = "button2";
            btnInstallMale.UseVisualStyleBackColor = true;
            // 
            // lbFMButtonsCaption
            // 
            lbFMButtonsCaption.AutoSize = true;
            lbFMButtonsCaption.Location = new System.Drawing.Point(3, 271);
            lbFMButtonsCaption.Name = "lbFMButtonsCaption";
            lbFMButtonsCaption.Size = new System.Drawing.Size(45, 19);
            lbFMButtonsCaption.TabIndex = 4;
            lbFMButtonsCaption.Text = "label1";
            // 
            // lbModListCaption
            // 
            lbModListCaption.AutoSize = true;
            lbModListCaption.Location = new System.Drawing.Point(3, 44);
            lbModListCaption.Name = "lbModListCaption";
            lbModListCaption.Size = new System.Drawing.Size(45, 19);
            lbModListCaption.TabIndex = 5;
            lbModListCaption.Text = "label2";
            // 
            // lbModDescriptionCaption
            // 
            lbModDescriptionCaption.AutoSize = true;
            lbModDescriptionCaption.Location = new System.Drawing.Point(248, 44);
            lbModDescriptionCaption.Name = "lbModDescriptionCaption";
            lbModDescriptionCaption.Size = new System.Drawing.Size(45, 19);
            lbModDescriptionCaption.TabIndex = 6;
            lbModDescriptionCaption.Text = "label3";
            // 
            // btnBack
            // 
            btnBack.AutoSize = true;
            btnBack.Image = global::VALBERIO.Properties.Resources.Back;
            btnBack.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnBack.Location = new System.Drawing.Point(3, 3);
            btnBack.Name = "btnBack";
            btnBack.Size = new System.Drawing.Size(96, 29);
            btnBack.TabIndex = 7;
            btnBack.Text = "button1";
            btnBack.UseVisualStyleBackColor = true;
            btnBack.Click += new System.EventHandler(btnBack_Click);
            // 
            // timer
            // 
            timer.Enabled = true;
            timer.Tick += new System.EventHandler(timer_Tick);
            // 
            // btnOtherOptions
            // 
            btnOtherOptions.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnOtherOptions.AutoSize = true;
            btnOtherOptions.Location = new System.Drawing.Point(3, 239);
            btnOtherOptions.Name = "btnOtherOptions";
            btnOtherOptions.Size = new System.Drawing.Size(213, 29);
            btnOtherOptions.TabIndex = 8;
            btnOtherOptions.Text = "button1";
            btnOtherOptions.UseVisualStyleBackColor = true;
            btnOtherOptions.Visible = false;
            btnOtherOptions.Click += new System.EventHandler(btnOtherOptions_Click);
            // 
            // CoreControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            BackColor = System.Drawing.SystemColors.ButtonFace;
            Controls.Add(btnOtherOptions);
            Controls.Add(btnBack);
            Controls.Add(lbModDescriptionCaption);
            Controls.Add(lbModListCaption);
            Controls.Add(lbFMButtonsCaption);
            Controls.Add(btnInstallMale);
            Controls.Add(btnInstallFemale);
            Controls.Add(txtModDescription);
            Controls.Add(chModList);
            Name = "CoreControl";
            Size = new System.Drawing.Size(573, 336);
            Load += new System.EventHandler(OptionalMods_Load);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        public System.Windows.Forms.RichTextBox txtModDescription;
        private System.Windows.Forms.Label lbModDescriptionCaption;
        private System.Windows.Forms.Timer timer;
        public System.Windows.Forms.CheckedListBox chModList;
        public System.Windows.Forms.Label lbFMButtonsCaption;
        public System.Windows.Forms.Label lbModListCaption;
        public System.Windows.Forms.Button btnBack;
        public System.Windows.Forms.Button btnInstallFemale;
        public System.Windows.Forms.Button btnInstallMale;
        private System.Windows.Forms.Button btnOtherOptions;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
