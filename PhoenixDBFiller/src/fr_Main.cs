using System;
using System.Threading;
using System.Data.OleDb;
using System.Windows.Forms;

namespace PhoenixDBFiller
{
    /// <summary>
    /// Fenêtre principale du programme
    /// </summary>
    public partial class fr_Main : Form
    {
        #region Variables locales
        /// <summary>
        /// Chemin de la BD1
        /// </summary>
        private string vPathDB1 = "";
        /// <summary>
        /// Chemin de la BD2
        /// </summary>
        private string vPathDB2 = "";
        /// <summary>
        /// Chemin de base pour les photos
        /// </summary>
        private string vPathPhotos = "";
        /// <summary>
        /// Version selectionnée du programme
        /// </summary>
        private Version vVersion;

        // Thread
        private Thread vThread;
        #endregion

        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        public fr_Main()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selection du chemin de la base de données Source
        /// </summary>
        private void Click_DB1(object sender, EventArgs e)
        {
            DialogResult vResultFileOpenDialog = ofd_DB1.ShowDialog();
            if (vResultFileOpenDialog == DialogResult.OK)
            {
                this.vPathDB1 = ofd_DB1.FileName;
                tb_Log.Text = tb_Log.Text + "Chemin de la Source : " + vPathDB1 + "\r\n";
            }
        }

        /// <summary>
        /// Selection du chemin de la base de données Cible
        /// </summary>
        private void Click_DB2(object sender, EventArgs e)
        {
            DialogResult vResultFileOpenDialog = ofd_DB2.ShowDialog();
            if (vResultFileOpenDialog == DialogResult.OK)
            {
                this.vPathDB2 = ofd_DB2.FileName;
                tb_Log.Text += "Chemin de la Cible : " + vPathDB2 + "\r\n";
            }
        }

        /// <summary>
        /// Selection du chemin de base pour les photos
        /// </summary>
        private void Click_ChoixPhotos(object sender, System.EventArgs e)
        {
            DialogResult vResultFileOpenDialog = fbd_Photos.ShowDialog();
            if (vResultFileOpenDialog == DialogResult.OK)
            {
                this.vPathPhotos = fbd_Photos.SelectedPath;
                tb_Log.Text += "Chemin de base pour les photos: \"" + vPathPhotos + "\"";
            }
        }

        /// <summary>
        /// Lancement du processus de transfert de données
        /// </summary>
        private void Click_Process(object sender, EventArgs e)
        {
            // A transfer still running is not started again: both would write the same target.
            if (vThread != null && vThread.IsAlive)
            {
                return;
            }

            // Only an empty path blocks the run; a cancelled dialog keeps the previously chosen
            // path.
            if (vPathDB1 == "" || vPathDB2 == "") 
            {
                MessageBox.Show("Choisissez les bases de données dans les menus!", "Information",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                tb_Log.Text += "Toutes les BD tous les chemins ne sont pas selectionnées!\r\n";
                return;
            }

            tb_Log.Text += "\r\n===================================================================\r\n";
            // Writes the enum member name of the selected version.
            tb_Log.Text += "Version: " + vVersion + "\r\n";
            tb_Log.Text += "Exécution du transfert...\r\n\r\n";
  
            IThreadProcessor threadProcess;
            // vVersion is only assigned by a menu click, so a transfer started without one uses
            // the field's default value; the default branch also falls back to the Sharpenda
            // processor, matching the menu item checked at startup.
            switch (vVersion) 
            {
                case Version.Sharpenda:
                    threadProcess = new ThreadProcessorSharpenda();
                    break;
                case Version.V0913v1:
                    threadProcess = new ThreadProcessorV0913v1();
                    break;
                default:
                    threadProcess = new ThreadProcessorSharpenda();
                    break;
            }
            // The processor receives the form itself; pb_ProgressBar and tb_Log are declared
            // internal so it can reach the progress bar and the log.
            threadProcess.GUI = this;
            threadProcess.PathDB1 = vPathDB1;
            threadProcess.PathDB2 = vPathDB2;

            // Only one transfer runs at a time, so vThread is the one that closing the window
            // aborts.
            vThread = new Thread(new ThreadStart(threadProcess.Process));
            vThread.Start();
        }

        /// <summary>
        /// Fermer la fenetre
        /// </summary>
        private void Event_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (vThread != null)
            {
                // Abort raises a ThreadAbortException inside the worker, so a transfer still
                // running when the window closes stops wherever it is.
                vThread.Abort();
            }
        }

        /// <summary>
        /// Evenement lorsque le Text de TextBoxLog change de valeure
        /// </summary>
        private void Event_TextChanged(object sender, System.EventArgs e)
        {
            // Runs on every append to the log: moves the caret to the end and scrolls there so the
            // newest line stays visible.
            tb_Log.Focus();
            tb_Log.SelectionStart = tb_Log.Text.Length;
            tb_Log.SelectionLength = 0;
            tb_Log.ScrollToCaret();
        }

        /// <summary>
        /// Menu pour la version selectionnée
        /// </summary>
        private void MenuClick_VersionSelector(object sender, EventArgs e)
        {
            // Both items are unchecked first so exactly one version stays checked, like a radio
            // group.
            this.tsMenu_0913V1.Checked = false;
            this.tsMenu_Sharpenda.Checked = false;

            if (sender == this.tsMenu_Sharpenda)
            {
                this.tsMenu_Sharpenda.Checked = true;
                this.vVersion = Version.Sharpenda;
            }
            else if (sender == this.tsMenu_0913V1)
            {
                this.tsMenu_0913V1.Checked = true;
                this.vVersion = Version.V0913v1;
            }
        }
    }
}
