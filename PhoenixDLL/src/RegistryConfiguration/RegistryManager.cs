using Microsoft.Win32;
using Utils.Log;
using Utils.Misc;

namespace PhoenixDLL.RegistryConfiguration
{
    /// <summary>
    /// Classe qui gère la base de registre
    /// </summary>
    public class RegistryManager
    {
        /// <summary>
        /// Per-application settings live under this key in HKEY_CURRENT_USER, with the PhoenixSuite
        /// name appended.
        /// </summary>
        private static readonly string RegistryPath = @"Software\Phoenix\";

        private PhoenixSuite vPhoenixSuite;
        private RegistryKey RKey = null;
        private string FullPath = "";

        /// <summary>
        /// Constructeur de <see cref="RegistryManager"/>
        /// </summary>
        /// <param name="_Applic">Le programme voulant accéder à la base de registre</param>
        public RegistryManager(PhoenixSuite _Applic)
        {
            this.vPhoenixSuite = _Applic;
            FullPath = RegistryPath + _Applic;

            // Null when the key does not yet exist; ProcessRegistry then creates it.
            this.RKey = Registry.CurrentUser.OpenSubKey(FullPath, true);  //Ouvre RKey en écriture et lecture
        }

        /// <summary>
        /// Ce constructeur n'est pas à utiliser ! Il sert en interne de la DLL Phoenix
        /// </summary>
        public RegistryManager()
        {
            // With PhoenixSuite.None, ResetPath does nothing and FullPath stays empty until
            // PhoenixSuite is set.
            this.vPhoenixSuite = PhoenixSuite.None;
        }

        #region Methods

        /// <summary>
        /// Méthode vérifiant que le chemin de la base de donnée à bien changé
        /// </summary>
        /// <returns>
        /// <code>True</code>, -> Le chemin n'est pas expiré<br />
        /// <code>False</code>, -> Le chemin est obsolète
        /// </returns>
        public bool ProcessRegistry()
        {
            // On first run the key is created and filled with the current install folder; the
            // database path is set only on the first Options instance.
            if (RKey == null)
            {
                this.RKey = Registry.CurrentUser.CreateSubKey(FullPath, RegistryKeyPermissionCheck.Default);

                string path = ApplicationPath.CommandPath;
                this.RKey.SetValue("Path", path);

                this.RKey.SetValue("Options", path + "\\Options.srz");
                if (Class.Options.Instance.IsFirstInstance)
                {
                    Class.Options.Instance.Path = path + "\\GestionPatient.mdb";
                    Class.Options.Instance.IsFirstInstance = false;
                }
            }
            else
            {
                string OldPath = (string)this.RKey.GetValue("Path");
                // A missing Path value is treated as still valid; only a different stored folder
                // reports false.
                if (OldPath != null && OldPath != ApplicationPath.CommandPath)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Méthode mettant à jour le chemin dans la base de registre
        /// </summary>
        public void ResetPath()
        {
            if (vPhoenixSuite != PhoenixSuite.None)
            {
                this.RKey.SetValue("Path", ApplicationPath.CommandPath);
            }
        }

        /// <summary>
        /// Méthode retournant le chemin de la classe <see cref="Options"/>
        /// </summary>
        /// <returns></returns>
        public static string GetOptionsPath()
        {
            // Reads the shared Options entry at the root key, creating the key or value pointing
            // at the install folder when either is missing.
            RegistryKey OpenKey = Registry.CurrentUser.OpenSubKey(RegistryPath, true);

            if (OpenKey == null)
            {
                OpenKey = Registry.CurrentUser.CreateSubKey(RegistryPath, RegistryKeyPermissionCheck.Default);
                string result = ApplicationPath.CommandPath + "\\Options.srz";
                OpenKey.SetValue("Options", ApplicationPath.CommandPath + "\\Options.srz");
                OpenKey.Close();
                return result;
            }
            else
            {
                string Option = (string)OpenKey.GetValue("Options");
                if (Option == null)
                {
                    OpenKey.SetValue("Options", ApplicationPath.CommandPath + "\\Options.srz");
                    Option = ApplicationPath.CommandPath + "\\Options.srz";
                }
                OpenKey.Close();
                return Option;
            }
        }
        #endregion
        #region Getter et Setter
        /// <summary>
        /// Valeur correspondant au programme voulant accéder à la base de registre
        /// </summary>
        public PhoenixSuite PhoenixSuite
        {
            get { return vPhoenixSuite; }
            set
            {
                vPhoenixSuite = value;
                // Also recomputes FullPath, and opens the new program's key in place of the old one.
                FullPath = RegistryPath + value;
                if (RKey != null)
                {
                    RKey.Close();
                }
                RKey = Registry.CurrentUser.OpenSubKey(FullPath, true);
            }
        }
        #endregion
    }
}
