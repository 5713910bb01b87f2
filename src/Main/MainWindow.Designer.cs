namespace VALBERIO.GUI.Main
{
    partial class MainWindow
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            panelLeft = new System.Windows.Forms.Panel();
            treeGamesList = new System.Windows.Forms.TreeView();
            imgListTreeView = new System.Windows.Forms.ImageList(components);
            btnWebPageModpack = new System.Windows.Forms.Button();
            panelGames = new System.Windows.Forms.Panel();
            panelLeft.SuspendLayout();
            SuspendLayout();
            // 
            // panelLeft
            // 
            panelLeft.Controls.Add(treeGamesList);
            panelLeft.Controls.Add(btnWebPageModpack);
            panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            panelLeft.Name = "panelLeft";
            panelLeft.Padding = new System.Windows.Forms.Padding(5);
            panelLeft.Size = new System.Drawing.Size(260, 600);
            panelLeft.TabIndex = 0;
            // 
            // treeGamesList
            // 
            treeGamesList.Dock = System.Windows.Forms.DockStyle.Fill;
            treeGamesList.HideSelection = false;
            treeGamesList.ImageList = imgListTreeView;
            treeGamesList.ItemHeight = 36;
            treeGamesList.Name = "treeGamesList";
            treeGamesList.TabIndex = 0;
            // 
            // imgListTreeView
            // 
            imgListTreeView.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            imgListTreeView.ImageSize = new System.Drawing.Size(32, 32);
            // 
            // btnWebPageModpack
            // 
            btnWebPageModpack.Dock = System.Windows.Forms.DockStyle.Bottom;
            btnWebPageModpack.Enabled = false;
            btnWebPageModpack.Name = "btnWebPageModpack";
            btnWebPageModpack.Size = new System.Drawing.Size(250, 56);
            btnWebPageModpack.TabIndex = 1;
            btnWebPageModpack.UseVisualStyleBackColor = true;
            btnWebPageModpack.Click += new System.EventHandler(btnWebPageModpack_Click);
            // 
            // panelGames
            // 
            panelGames.Dock = System.Windows.Forms.DockStyle.Fill;
            panelGames.Name = "panelGames";
            panelGames.TabIndex = 1;
            // 
            // MainWindow
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1000, 600);
            Controls.Add(panelGames);
            Controls.Add(panelLeft);
            MinimumSize = new System.Drawing.Size(800, 500);
            Name = "MainWindow";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "VALBERIO";
            panelLeft.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelLeft;
        public System.Windows.Forms.TreeView treeGamesList;
        public System.Windows.Forms.ImageList imgListTreeView;
        public System.Windows.Forms.Button btnWebPageModpack;
        public System.Windows.Forms.Panel panelGames;
    }
}
