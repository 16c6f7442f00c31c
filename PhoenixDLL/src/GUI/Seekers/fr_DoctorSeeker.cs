using System;
using System.Threading;
using System.Windows.Forms;
using PhoenixDLL.Class.Managers;

namespace PhoenixDLL.GUI.Seekers
{
    /// <summary>
    /// Fenêtre de recherche d'un médecin
    /// </summary>
    public partial class fr_DoctorSeeker : Form
    {
        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        public fr_DoctorSeeker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lancement de la recherche : ThreadDoctor remplit la grille et arrête la barre
        /// </summary>
        private void Click_Rechercher(object sender, EventArgs e)
        {
            tsPB_ProgressBar.Style = ProgressBarStyle.Marquee;
            ThreadDoctor threadDoctor = new ThreadDoctor(tb_Nom.Text, tb_Prenom.Text, cb_MedecinTraitant.Checked, cb_Homeopathe.Checked, this);
            new Thread(new ThreadStart(threadDoctor.ProcessOnName)).Start();
        }

        /// <summary>
        /// Le médecin de la ligne sélectionnée, null sans sélection
        /// </summary>
        public DoctorManager SelectedItem
        {
            get
            {
                if (dgv_Results.SelectedRows.Count == 0)
                {
                    return null;
                }
                return DoctorManager.Create((int)dgv_Results.SelectedRows[0].Cells["id_medecin"].Value);
            }
        }
    }
}
