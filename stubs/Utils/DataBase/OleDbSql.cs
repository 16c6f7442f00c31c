// Stand-in for the maker's Utils library, and for the Access (Jet) engine behind OleDb:
// a database file is a SQLite file, and the SQL goes to SQLite through Mono.Data.Sqlite (see README).
using System;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Utils.DataBase
{
    /// <summary>
    /// Accès à une base de données : requêtes, et requêtes enregistrées dans sa table Procedures(Name, Sql)
    /// </summary>
    public class OleDbSql
    {
        private static readonly Regex FormatDate = new Regex("FORMAT\\(#([^#]*)#\\s*,\\s*\"([^\"]*)\"\\)", RegexOptions.IgnoreCase);
        private static readonly Regex DeleteAll = new Regex("DELETE\\s+\\*\\s+FROM", RegexOptions.IgnoreCase);

        private string vDbPath;
        private string vProcedure;
        private readonly OleDbSqlParameters vParameters = new OleDbSqlParameters();

        public OleDbSql(string _DbPath)
        {
            vDbPath = _DbPath;
        }

        public int ExecuteSql(string _Sql, ref DataSet _Result)
        {
            try
            {
                using (SqliteConnection connection = Open())
                using (SqliteCommand command = new SqliteCommand(ToSqlite(_Sql), connection))
                {
                    return Fill(command, ref _Result);
                }
            }
            catch (SqliteException e)
            {
                throw AsOleDbException(e.Message);
            }
        }

        public int ExecuteNonQuery(string _Sql)
        {
            try
            {
                using (SqliteConnection connection = Open())
                using (SqliteCommand command = new SqliteCommand(ToSqlite(_Sql), connection))
                {
                    return command.ExecuteNonQuery();
                }
            }
            catch (SqliteException e)
            {
                throw AsOleDbException(e.Message);
            }
        }

        public void PrepareProcedure(string _Name)
        {
            vProcedure = _Name;
            vParameters.Clear();
        }

        /// <summary>
        /// Le booléen n'a pas d'effet ici
        /// </summary>
        public void PrepareProcedure(string _Name, bool _Option)
        {
            PrepareProcedure(_Name);
        }

        public int ExecuteSqlProcedure(ref DataSet _Result)
        {
            try
            {
                using (SqliteConnection connection = Open())
                using (SqliteCommand command = Procedure(connection))
                {
                    return Fill(command, ref _Result);
                }
            }
            catch (SqliteException e)
            {
                throw AsOleDbException(e.Message);
            }
        }

        public int ExecuteNonQueryProcedure()
        {
            object id = null;
            return ExecuteNonQueryProcedure(ref id);
        }

        /// <summary>
        /// _NewId reçoit le numéro automatique de la dernière ligne ajoutée
        /// </summary>
        public int ExecuteNonQueryProcedure(ref object _NewId)
        {
            try
            {
                using (SqliteConnection connection = Open())
                using (SqliteCommand command = Procedure(connection))
                {
                    int rows = command.ExecuteNonQuery();
                    _NewId = (int)(long)new SqliteCommand("SELECT last_insert_rowid()", connection).ExecuteScalar();
                    return rows;
                }
            }
            catch (SqliteException e)
            {
                throw AsOleDbException(e.Message);
            }
        }

        /// <summary>
        /// Derrière Access, une erreur de la base arrive à l'appelant en OleDbException, qui n'a pas de
        /// constructeur public : on passe par son constructeur non public et par le champ privé _message
        /// de System.Exception
        /// </summary>
        private static OleDbException AsOleDbException(string _Message)
        {
            OleDbException error = (OleDbException)Activator.CreateInstance(typeof(OleDbException), true);
            typeof(Exception).GetField("_message", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(error, _Message);
            return error;
        }

        private SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection("Data Source=" + vDbPath + ";FailIfMissing=True");
            connection.Open();
            return connection;
        }

        private SqliteCommand Procedure(SqliteConnection _Connection)
        {
            SqliteCommand lookup = new SqliteCommand("SELECT Sql FROM Procedures WHERE Name = ?", _Connection);
            lookup.Parameters.Add(new SqliteParameter { Value = vProcedure });
            string sql = lookup.ExecuteScalar() as string;
            if (sql == null)
            {
                throw AsOleDbException("Requête enregistrée introuvable : " + vProcedure);
            }
            SqliteCommand command = new SqliteCommand(sql, _Connection);
            vParameters.CopyTo(command);
            return command;
        }

        /// <summary>
        /// Un numéro automatique (INTEGER PRIMARY KEY) est un Int64 pour SQLite et un Int32 pour Access
        /// </summary>
        private static int Fill(SqliteCommand _Command, ref DataSet _Result)
        {
            _Result = new DataSet();
            SqliteDataAdapter adapter = new SqliteDataAdapter(_Command);
            DataTable table = adapter.FillSchema(_Result, SchemaType.Source)[0];
            foreach (DataColumn column in table.Columns)
            {
                if (column.DataType == typeof(long))
                {
                    column.DataType = typeof(int);
                }
            }
            return adapter.Fill(_Result);
        }

        /// <summary>
        /// FORMAT(#date#, "modèle") devient la date qu'Access garde après cet aller-retour en texte ;
        /// DELETE * FROM devient DELETE FROM
        /// </summary>
        private static string ToSqlite(string _Sql)
        {
            _Sql = DeleteAll.Replace(_Sql, "DELETE FROM");
            return FormatDate.Replace(_Sql, delegate (Match m)
            {
                // Access lit #...# mois d'abord, comme aux États-Unis, et jour d'abord seulement si ce n'est pas une date
                DateTime date;
                if (!DateTime.TryParse(m.Groups[1].Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    date = DateTime.Parse(m.Groups[1].Value, CultureInfo.CurrentCulture);
                }
                // Dans un modèle Access, mm est le mois et nn les minutes
                string pattern = m.Groups[2].Value.Replace("mm", "MM").Replace("nn", "mm").Replace("hh", "HH");
                date = DateTime.ParseExact(date.ToString(pattern, CultureInfo.InvariantCulture), pattern, CultureInfo.InvariantCulture);
                return "'" + date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
            });
        }

        public string DbPath
        {
            get { return vDbPath; }
            set { vDbPath = value; }
        }

        public OleDbSqlParameters Parameters
        {
            get { return vParameters; }
        }
    }
}
