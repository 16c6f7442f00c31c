namespace PhoenixDBFiller
{
    partial class fr_Main
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fr_Main));
            this.tlp_General = new System.Windows.Forms.TableLayoutPanel();
            this.pb_ProgressBar = new System.Windows.Forms.ProgressBar();
            this.tb_Log = new System.Windows.Forms.TextBox();
            this.btn_Process = new System.Windows.Forms.Button();
            this.ofd_DB1 = new System.Windows.Forms.OpenFileDialog();
            this.ofd_DB2 = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsMenu_Fichier = new System.Windows.Forms.ToolStripMenuItem();
            this.versionDeLaBDSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMenu_Sharpenda = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMenu_0913V1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsMenu_Source = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMenu_Cible = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMenu_Photos = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsMenu_Execute = new System.Windows.Forms.ToolStripMenuItem();
            this.fbd_Photos = new System.Windows.Forms.FolderBrowserDialog();
            this.tlp_General.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlp_General
            // 
            this.tlp_General.ColumnCount = 1;
            this.tlp_General.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_General.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_General.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp_General.Controls.Add(this.pb_ProgressBar, 0, 1);
            this.tlp_General.Controls.Add(this.tb_Log, 0, 0);
            this.tlp_General.Controls.Add(this.btn_Process, 0, 2);
            this.tlp_General.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_General.Location = new System.Drawing.Point(0, 24);
            this.tlp_General.Name = "tlp_General";
            this.tlp_General.RowCount = 3;
            this.tlp_General.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_General.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlp_General.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tlp_General.Size = new System.Drawing.Size(577, 326);
            this.tlp_General.TabIndex = 0;
            // 
            // pb_ProgressBar
            // 
            this.pb_ProgressBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pb_ProgressBar.Location = new System.Drawing.Point(3, 275);
            this.pb_ProgressBar.Name = "pb_ProgressBar";
            this.pb_ProgressBar.Size = new System.Drawing.Size(571, 21);
            this.pb_ProgressBar.TabIndex = 3;
            // 
            // tb_Log
            // 
            this.tb_Log.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tb_Log.Location = new System.Drawing.Point(3, 3);
            this.tb_Log.Multiline = true;
            this.tb_Log.Name = "tb_Log";
            this.tb_Log.ReadOnly = true;
            this.tb_Log.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tb_Log.Size = new System.Drawing.Size(571, 266);
            this.tb_Log.TabIndex = 4;
            this.tb_Log.TextChanged += new System.EventHandler(this.Event_TextChanged);
            // 
            // btn_Process
            // 
            this.btn_Process.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_Process.Location = new System.Drawing.Point(3, 302);
            this.btn_Process.Name = "btn_Process";
            this.btn_Process.Size = new System.Drawing.Size(571, 21);
            this.btn_Process.TabIndex = 2;
            this.btn_Process.Text = "Exécuter";
            this.btn_Process.UseVisualStyleBackColor = true;
            this.btn_Process.Click += new System.EventHandler(this.Click_Process);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsMenu_Fichier});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(577, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // tsMenu_Fichier
            // 
            this.tsMenu_Fichier.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.versionDeLaBDSourceToolStripMenuItem,
            this.toolStripSeparator2,
            this.tsMenu_Source,
            this.tsMenu_Cible,
            this.tsMenu_Photos,
            this.toolStripSeparator1,
            this.tsMenu_Execute});
            this.tsMenu_Fichier.Name = "tsMenu_Fichier";
            this.tsMenu_Fichier.Size = new System.Drawing.Size(50, 20);
            this.tsMenu_Fichier.Text = "Fichier";
            // 
            // versionDeLaBDSourceToolStripMenuItem
            // 
            this.versionDeLaBDSourceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsMenu_Sharpenda,
            this.tsMenu_0913V1});
            this.versionDeLaBDSourceToolStripMenuItem.Name = "versionDeLaBDSourceToolStripMenuItem";
            this.versionDeLaBDSourceToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.versionDeLaBDSourceToolStripMenuItem.Text = "Version de la BD Source";
            // 
            // tsMenu_Sharpenda
            // 
            this.tsMenu_Sharpenda.Checked = true;
            this.tsMenu_Sharpenda.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsMenu_Sharpenda.Name = "tsMenu_Sharpenda";
            this.tsMenu_Sharpenda.Size = new System.Drawing.Size(152, 22);
            this.tsMenu_Sharpenda.Text = "Sharpenda";
            this.tsMenu_Sharpenda.Click += new System.EventHandler(this.MenuClick_VersionSelector);
            // 
            // tsMenu_0913V1
            // 
            this.tsMenu_0913V1.Name = "tsMenu_0913V1";
            this.tsMenu_0913V1.Size = new System.Drawing.Size(152, 22);
            this.tsMenu_0913V1.Text = "0.9.13 V1";
            this.tsMenu_0913V1.Click += new System.EventHandler(this.MenuClick_VersionSelector);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(206, 6);
            // 
            // tsMenu_Source
            // 
            this.tsMenu_Source.Name = "tsMenu_Source";
            this.tsMenu_Source.Size = new System.Drawing.Size(209, 22);
            this.tsMenu_Source.Text = "Choix de la BD source...";
            this.tsMenu_Source.Click += new System.EventHandler(this.Click_DB1);
            // 
            // tsMenu_Cible
            // 
            this.tsMenu_Cible.Name = "tsMenu_Cible";
            this.tsMenu_Cible.Size = new System.Drawing.Size(209, 22);
            this.tsMenu_Cible.Text = "Choix de la BD cible...";
            this.tsMenu_Cible.Click += new System.EventHandler(this.Click_DB2);
            // 
            // tsMenu_Photos
            // 
            this.tsMenu_Photos.Enabled = false;
            this.tsMenu_Photos.Name = "tsMenu_Photos";
            this.tsMenu_Photos.Size = new System.Drawing.Size(209, 22);
            this.tsMenu_Photos.Text = "Choix du path des photos...";
            this.tsMenu_Photos.Click += new System.EventHandler(this.Click_ChoixPhotos);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(206, 6);
            // 
            // tsMenu_Execute
            // 
            this.tsMenu_Execute.Name = "tsMenu_Execute";
            this.tsMenu_Execute.Size = new System.Drawing.Size(209, 22);
            this.tsMenu_Execute.Text = "Exécuter";
            this.tsMenu_Execute.Click += new System.EventHandler(this.Click_Process);
            // 
            // fbd_Photos
            // 
            this.fbd_Photos.RootFolder = System.Environment.SpecialFolder.ProgramFiles;
            // 
            // fr_Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(577, 350);
            this.Controls.Add(this.tlp_General);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "fr_Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Database Filler";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Event_FormClosing);
            this.tlp_General.ResumeLayout(false);
            this.tlp_General.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tlp_General;
        private System.Windows.Forms.Button btn_Process;
        private System.Windows.Forms.OpenFileDialog ofd_DB1;
        private System.Windows.Forms.OpenFileDialog ofd_DB2;
        internal System.Windows.Forms.ProgressBar pb_ProgressBar;
        internal System.Windows.Forms.TextBox tb_Log;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsMenu_Fichier;
        private System.Windows.Forms.ToolStripMenuItem tsMenu_Source;
        private System.Windows.Forms.ToolStripMenuItem tsMenu_Cible;
        private System.Windows.Forms.ToolStripMenuItem tsMenu_Photos;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsMenu_Execute;
        private System.Windows.Forms.FolderBrowserDialog fbd_Photos;
        private System.Windows.Forms.ToolStripMenuItem versionDeLaBDSourceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsMenu_Sharpenda;
        private System.Windows.Forms.ToolStripMenuItem tsMenu_0913V1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    }
}
