// Stand-in for the maker's Utils library (see README).
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using Mono.Data.Sqlite;

namespace Utils.DataBase
{
    /// <summary>
    /// Paramètres d'une requête : liés par position, dans l'ordre d'ajout, comme en OleDb
    /// </summary>
    public class OleDbSqlParameters
    {
        private readonly List<SqliteParameter> vList = new List<SqliteParameter>();

        /// <summary>
        /// Le nom et le type ne servent qu'au lecteur : SQLite lie par position et prend le type de la valeur
        /// </summary>
        public DbParameter Add(string _Name, OleDbType _Type)
        {
            SqliteParameter parameter = new SqliteParameter();
            vList.Add(parameter);
            return parameter;
        }

        public void Clear()
        {
            vList.Clear();
        }

        internal void CopyTo(SqliteCommand _Command)
        {
            foreach (SqliteParameter parameter in vList)
            {
                _Command.Parameters.Add(parameter);
            }
        }
    }
}
