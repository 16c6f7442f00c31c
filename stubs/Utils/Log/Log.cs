// Stand-in for the maker's Utils library (see README).
using System;
using System.IO;
using Utils.Misc;

namespace Utils.Log
{
    /// <summary>
    /// Journal du programme : une ligne par message, dans Log.txt du dossier du programme
    /// </summary>
    public class Log
    {
        private static readonly Log vInstance = new Log();
        private readonly object vLock = new object();

        public static Log GetInstance()
        {
            return vInstance;
        }

        public void Write(string _Message, string _Source, LogType _Type)
        {
            lock (vLock)
            {
                File.AppendAllText(Path.Combine(ApplicationPath.CommandPath, "Log.txt"),
                    DateTime.Now + "\t" + _Type + "\t" + _Source + "\t" + _Message + Environment.NewLine);
            }
        }
    }
}
