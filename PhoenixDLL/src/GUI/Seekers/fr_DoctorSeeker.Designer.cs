namespace PhoenixDLL.GUI.Seekers
{
    partial class fr_DoctorSeeker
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
            this.lbl_Nom = new System.Windows.Forms.Label();
            this.tb_Nom = new System.Windows.Forms.TextBox();
            this.lbl_Prenom = new System.Windows.Forms.Label();
            this.tb_Prenom = new System.Windows.Forms.TextBox();
            this.cb_MedecinTraitant = new System.Windows.Forms.CheckBox();
            this.cb_Homeopathe = new System.Windows.Forms.CheckBox();
            this.btn_Rechercher = new System.Windows.Forms.Button();
            this.dgv_Results = new System.Windows.Forms.DataGridView();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Annuler = new System.Windows.Forms.Button();
            this.ss_Status = new System.Windows.Forms.StatusStrip();
            this.tsPB_ProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Results)).BeginInit();
            this.ss_Status.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_Nom
            // 
            this.lbl_Nom.AutoSize = true;
            this.lbl_Nom.Location = new System.Drawing.Point(12, 15);
            this.lbl_Nom.Name = "lbl_Nom";
            this.lbl_Nom.Text = "Nom :";
            // 
            // tb_Nom
            // 
            this.tb_Nom.Location = new System.Drawing.Point(80, 12);
            this.tb_Nom.Name = "tb_Nom";
            this.tb_Nom.Size = new System.Drawing.Size(160, 20);
            this.tb_Nom.TabIndex = 0;
            // 
            // lbl_Prenom
            // 
            this.lbl_Prenom.AutoSize = true;
            this.lbl_Prenom.Location = new System.Drawing.Point(12, 41);
            this.lbl_Prenom.Name = "lbl_Prenom";
            this.lbl_Prenom.Text = "Prénom :";
            // 
            // tb_Prenom
            // 
            this.tb_Prenom.Location = new System.Drawing.Point(80, 38);
            this.tb_Prenom.Name = "tb_Prenom";
            this.tb_Prenom.Size = new System.Drawing.Size(160, 20);
            this.tb_Prenom.TabIndex = 1;
            // 
            // cb_MedecinTraitant
            // 
            this.cb_MedecinTraitant.AutoSize = true;
            this.cb_MedecinTraitant.Location = new System.Drawing.Point(260, 14);
            this.cb_MedecinTraitant.Name = "cb_MedecinTraitant";
            this.cb_MedecinTraitant.TabIndex = 2;
            this.cb_MedecinTraitant.Text = "Médecin traitant";
            // 
            // cb_Homeopathe
            // 
            this.cb_Homeopathe.AutoSize = true;
            this.cb_Homeopathe.Location = new System.Drawing.Point(260, 40);
            this.cb_Homeopathe.Name = "cb_Homeopathe";
            this.cb_Homeopathe.TabIndex = 3;
            this.cb_Homeopathe.Text = "Homéopathe";
            // 
            // btn_Rechercher
            // 
            this.btn_Rechercher.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Rechercher.Location = new System.Drawing.Point(392, 12);
            this.btn_Rechercher.Name = "btn_Rechercher";
            this.btn_Rechercher.Size = new System.Drawing.Size(80, 46);
            this.btn_Rechercher.TabIndex = 4;
            this.btn_Rechercher.Text = "Rechercher";
            this.btn_Rechercher.UseVisualStyleBackColor = true;
            this.btn_Rechercher.Click += new System.EventHandler(this.Click_Rechercher);
            // 
            // dgv_Results
            // 
            this.dgv_Results.AllowUserToAddRows = false;
            this.dgv_Results.AllowUserToDeleteRows = false;
            this.dgv_Results.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgv_Results.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_Results.Location = new System.Drawing.Point(12, 70);
            this.dgv_Results.MultiSelect = false;
            this.dgv_Results.Name = "dgv_Results";
            this.dgv_Results.ReadOnly = true;
            this.dgv_Results.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Results.Size = new System.Drawing.Size(460, 220);
            this.dgv_Results.TabIndex = 5;
            // 
            // btn_OK
            // 
            this.btn_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_OK.Location = new System.Drawing.Point(316, 298);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 23);
            this.btn_OK.TabIndex = 6;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            // 
            // btn_Annuler
            // 
            this.btn_Annuler.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Annuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Annuler.Location = new System.Drawing.Point(397, 298);
            this.btn_Annuler.Name = "btn_Annuler";
            this.btn_Annuler.Size = new System.Drawing.Size(75, 23);
            this.btn_Annuler.TabIndex = 7;
            this.btn_Annuler.Text = "Annuler";
            this.btn_Annuler.UseVisualStyleBackColor = true;
            // 
            // ss_Status
            // 
            this.ss_Status.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsPB_ProgressBar});
            this.ss_Status.Location = new System.Drawing.Point(0, 330);
            this.ss_Status.Name = "ss_Status";
            this.ss_Status.Size = new System.Drawing.Size(484, 22);
            // 
            // tsPB_ProgressBar
            // 
            this.tsPB_ProgressBar.Name = "tsPB_ProgressBar";
            this.tsPB_ProgressBar.Size = new System.Drawing.Size(150, 16);
            // 
            // fr_DoctorSeeker
            // 
            this.AcceptButton = this.btn_Rechercher;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Annuler;
            this.ClientSize = new System.Drawing.Size(484, 352);
            this.Controls.Add(this.lbl_Nom);
            this.Controls.Add(this.tb_Nom);
            this.Controls.Add(this.lbl_Prenom);
            this.Controls.Add(this.tb_Prenom);
            this.Controls.Add(this.cb_MedecinTraitant);
            this.Controls.Add(this.cb_Homeopathe);
            this.Controls.Add(this.btn_Rechercher);
            this.Controls.Add(this.dgv_Results);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.btn_Annuler);
            this.Controls.Add(this.ss_Status);
            this.Name = "fr_DoctorSeeker";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Recherche d'un médecin";
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Results)).EndInit();
            this.ss_Status.ResumeLayout(false);
            this.ss_Status.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label lbl_Nom;
        private System.Windows.Forms.TextBox tb_Nom;
        private System.Windows.Forms.Label lbl_Prenom;
        private System.Windows.Forms.TextBox tb_Prenom;
        private System.Windows.Forms.CheckBox cb_MedecinTraitant;
        private System.Windows.Forms.CheckBox cb_Homeopathe;
        private System.Windows.Forms.Button btn_Rechercher;
        internal System.Windows.Forms.DataGridView dgv_Results;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Button btn_Annuler;
        private System.Windows.Forms.StatusStrip ss_Status;
        internal System.Windows.Forms.ToolStripProgressBar tsPB_ProgressBar;
    }
}
