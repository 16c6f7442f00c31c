// Stand-in for the maker's Utils library (see README).
using System;
using System.IO;

namespace Utils.Misc
{
    /// <summary>
    /// Chemins du programme en cours d'exécution
    /// </summary>
    public static class ApplicationPath
    {
        /// <summary>
        /// Dossier du programme, sans séparateur final
        /// </summary>
        public static string CommandPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
        }
    }
}
