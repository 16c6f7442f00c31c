using System;
using System.ComponentModel;
using System.Windows.Forms;
using PhoenixDLL.Class;
using PhoenixDLL.Class.Managers;

namespace PhoenixDLLExample
{
    /// <summary>
    /// Exemple : une fiche dont le médecin se choisit dans la grille de propriétés
    /// </summary>
    static class Program
    {
        class Fiche
        {
            [DisplayName("Médecin")]
            public DoctorManager Medecin { get; set; }
        }

        /// <summary>
        /// Argument : le chemin d'une base de données de la suite
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Options.GetInstance().Path = args[0];
            Form form = new Form { Text = "Exemple PhoenixDLL", Width = 400, Height = 300 };
            form.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = new Fiche() });
            Application.Run(form);
        }
    }
}
