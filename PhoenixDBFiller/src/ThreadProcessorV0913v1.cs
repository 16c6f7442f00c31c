/*
 * Copies a fixed list of tables from one OleDb database to another, row by row, and reports
 * progress on a form. Process runs nine sections in a set order. Each section reads a whole table
 * from the source path into a shared DataSet, builds one INSERT string per row, points the shared
 * SqlManager at the target path and executes it; photos instead go through a stored procedure with
 * typed parameters. SqlManager's DbPath is switched between source and target around every
 * statement, so each call depends on the assignment just before it. Log text and progress bar
 * changes go through Control.Invoke with delegates held in fields, and PathDB1, PathDB2 and GUI
 * must all be set before Process is called.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using System.IO;

namespace PhoenixDBFiller
{
    /// <summary>
    /// Implements IThreadProcessor with the single entry point Process; it keeps no results, only
    /// the two database paths and the form it reports to.
    /// </summary>
    class ThreadProcessorV0913v1 : IThreadProcessor
    {
        #region MEMBERS
        /// <summary>
        /// Path of the database that is read; every SELECT in Process sets DbPath to this first.
        /// Set through PathDB1.
        /// </summary>
        private string vPathBdSource = "";
        /// <summary>
        /// Path of the database that is written; every INSERT and the photo procedure run after
        /// DbPath is set to this. Set through PathDB2.
        /// </summary>
        private string vPathBdTarget = "";
        /// <summary>
        /// Form whose tb_Log and pb_ProgressBar receive all output; set through GUI. Process,
        /// including both catch blocks, dereferences it, so it must be set before Process runs.
        /// </summary>
        private fr_Main frame;
        #endregion MEMBERS

        /// <summary>
        /// Built with the path from the shared options, but Process assigns DbPath before every
        /// statement it runs, so the copy reads and writes only the two paths held in this class.
        /// </summary>
        Utils.DataBase.OleDbSql SqlManager = new Utils.DataBase.OleDbSql(PhoenixDLL.Class.Options.GetInstance().Path);

        #region METHODS
        /// <summary>
        /// Runs the nine copy sections top to bottom inside one try block. Lookup tables (types,
        /// reputations, fees, doctors) go in before the Medicament and Patient rows that carry
        /// their ids, and patients go in before the appointments, prescriptions and photos that
        /// carry id_Patient, which keeps references valid when the target checks them. Source ids
        /// are inserted explicitly, so links between tables keep their values. Any exception
        /// outside the photo loop jumps to the outer catch, logs its message and skips every later
        /// section; rows already inserted are not removed here.
        /// </summary>
        public void Process()
        {
            try
            {
                #region Type Medicament
                // Each delegate field is filled before its first Invoke. Control.Invoke runs the
                // delegate synchronously on the thread that owns the control, so Process can run
                // on a worker thread while only that thread touches the controls.
                Log = GuiLog;
                frame.tb_Log.Invoke(Log, new object[] { "Selection des types de médicaments... " });
                SetupProgressBar = GuiSetupProgressBar;
                // Bar for the read phase: maximum 2, minimum 0, step 1, value 0. One step is taken
                // now and one after the SELECT returns, so a full bar means the read has finished.
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = GuiPerformStep;
                frame.pb_ProgressBar.Invoke(PerformStep);


                // One DataSet serves every section; each later section clears it before reading
                // the next table.
                DataSet ds = new DataSet();
                // DbPath must point at the source before ExecuteSql; the row loop below switches
                // it to the target, so every section resets it here.
                SqlManager.DbPath = vPathBdSource;

                // The returned row count is used only for the log line and as the progress bar
                // maximum for the copy loop.
                int nb_Rows = SqlManager.ExecuteSql("SELECT * FROM Type_Medicament;", ref ds);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nb_Rows + " entées.\r\n" });
                // The first call resets the value to 0 with step 0 and the second sets step 1. The
                // net result is a bar from 0 to nb_Rows that advances one unit per inserted row;
                // with zero rows the maximum is 0 and the loop does not run.
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 1, 0 });
                frame.tb_Log.Invoke(Log, new object[] { "Ajout des médicaments dans la nouvelle base de données..." });

                // Each row becomes a literal INSERT. Text values are wrapped in double quotes in
                // the SQL, so double quotes are stripped from them first: a Type of 5"ml is
                // written as "5ml". A null in a text column becomes an empty string.
                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    // ID_Type is cast without a null check, so a null or non-int value throws and
                    // ends Process through the outer catch.
                    int _id_Type = (int)r["ID_Type"];
                    string _Rmq = "";
                    if (!r["Rmq"].Equals(DBNull.Value))
                    {
                        _Rmq = (string)r["Rmq"];
                    }
                    _Rmq = _Rmq.Replace("\"", "");
                    string _Type = "";
                    if (!r["Type"].Equals(DBNull.Value))
                    {
                        _Type = (string)r["Type"];
                    }
                    _Type = _Type.Replace("\"", "");



                    // Example: ID_Type 4, Type Tablet and a null Rmq give VALUES(4,"Tablet","");
                    // with the id unquoted and both texts quoted.
                    string _Insert =
                        "INSERT INTO Type_Medicament (ID_Type, Type, Rmq) " +
                        "VALUES(" +
                        _id_Type + ",\"" +
                        _Type + "\",\"" +
                        _Rmq + "\");";

                    // Set on every row, so the insert never runs against the source even though
                    // the path only needs to change once per section.
                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(_Insert);
                    frame.pb_ProgressBar.Invoke(PerformStep);
                }
                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });
                #endregion

                #region Medicament

                // These are the same handlers as in the first section; each section reassigns them
                // so that it does not depend on an earlier section having run.
                Log = GuiLog;
                frame.tb_Log.Invoke(Log, new object[] { "Selection des médicaments... " });
                SetupProgressBar = GuiSetupProgressBar;
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = GuiPerformStep;
                frame.pb_ProgressBar.Invoke(PerformStep);

                // Removes the rows read in the previous section so they are not inserted again
                // into this table.
                ds.Clear();

                SqlManager.DbPath = vPathBdSource;

                nb_Rows = SqlManager.ExecuteSql("SELECT * FROM Medicament;", ref ds);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nb_Rows + " entées.\r\n" });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 1, 0 });
                frame.tb_Log.Invoke(Log, new object[] { "Ajout des médicaments dans la nouvelle base de données..." });

                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    int _id_Medicament = (int)r["id_Medicament"];
                    // A null type becomes -1, which is written as NULL, as in the patient step.
                    int _id_Type = -1;
                    if (!r["id_Type"].Equals(DBNull.Value))
                    {
                        _id_Type = (int)r["id_Type"];
                    }


                    string _Rmq = "";
                    if (!r["Rmq"].Equals(DBNull.Value))
                    {
                        _Rmq = (string)r["Rmq"];
                    }
                    _Rmq = _Rmq.Replace("\"", "");


                    string _Nom = "";
                    if (!r["Nom"].Equals(DBNull.Value))
                    {
                        _Nom = (string)r["Nom"];
                    }
                    _Nom = _Nom.Replace("\"", "");



                    // With a null id_Type the values read, for example, VALUES(12,NULL,"","X");
                    // otherwise the type id is written as an unquoted integer.
                    string _Insert =
                        "INSERT INTO Medicament (id_Medicament, id_Type, Rmq, Nom) " +
                        "VALUES(" +
                        _id_Medicament + "," +
                        (_id_Type == -1 ? "NULL" : _id_Type.ToString()) + ",\"" +
                        _Rmq + "\",\"" +
                        _Nom + "\");";

                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(_Insert);
                    frame.pb_ProgressBar.Invoke(PerformStep);
                }
                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });
                #endregion

                #region Réputation

                Log = GuiLog;
                frame.tb_Log.Invoke(Log, new object[] { "Selection des réputations... " });
                SetupProgressBar = GuiSetupProgressBar;
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = GuiPerformStep;
                frame.pb_ProgressBar.Invoke(PerformStep);

                ds.Clear();

                SqlManager.DbPath = vPathBdSource;

                nb_Rows = SqlManager.ExecuteSql("SELECT * FROM Reputation;", ref ds);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nb_Rows + " entées.\r\n" });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 1, 0 });
                frame.tb_Log.Invoke(Log, new object[] { "Ajout des réputations dans la nouvelle base de données..." });

                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    // Reputation rows carry only an id and a label; a null label is written as an
                    // empty string.
                    int _id_Reputation = (int)r["id_Reputation"];
                    string _Label = "";
                    if (!r["Label"].Equals(DBNull.Value))
                    {
                        _Label = (string)r["Label"];
                    }
                    _Label = _Label.Replace("\"", "");
                    string _Insert =
                        "INSERT INTO Reputation (id_Reputation, Label) " +
                        "VALUES(" +
                        _id_Reputation + ",\"" +
                        _Label + "\");";

                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(_Insert);
                    frame.pb_ProgressBar.Invoke(PerformStep);
                }
                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });
                #endregion

                #region Honoraire
                Log = GuiLog;
                frame.tb_Log.Invoke(Log, new object[] { "Selection des honoraires... " });
                SetupProgressBar = GuiSetupProgressBar;
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = GuiPerformStep;
                frame.pb_ProgressBar.Invoke(PerformStep);

                ds.Clear();

                SqlManager.DbPath = vPathBdSource;

                nb_Rows = SqlManager.ExecuteSql("SELECT * FROM Honoraire;", ref ds);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nb_Rows + " entées.\r\n" });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 1, 0 });
                frame.tb_Log.Invoke(Log, new object[] { "Ajout des honoraires dans la nouvelle base de données..." });

                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    int _id_Honoraire = (int)r["id_Honoraire"];
                    string _Type = "";
                    if (!r["Type"].Equals(DBNull.Value))
                    {
                        _Type = (string)r["Type"];
                    }
                    _Type = _Type.Replace("\"", "");
                    // Prix is read as a 16-bit integer, so the cast throws if the source column
                    // holds another type; a null price is written as 0. Example: id 3, Type
                    // Visite, Prix 45 give VALUES(3,"Visite",45);
                    short _Prix = 0;
                    if (!r["Prix"].Equals(DBNull.Value))
                    {
                        _Prix = (short)r["Prix"];
                    }


                    string _Insert =
                        "INSERT INTO Honoraire (id_Honoraire, Type, Prix) " +
                        "VALUES(" +
                        _id_Honoraire + ",\"" +
                        _Type + "\"," +
                        _Prix + ");";



                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(_Insert);
                    frame.pb_ProgressBar.Invoke(PerformStep);
                }
                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });
                #endregion

                #region Médecin


                Log = GuiLog;
                frame.tb_Log.Invoke(Log, new object[] { "Selection des médecins... " });
                SetupProgressBar = GuiSetupProgressBar;
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = GuiPerformStep;
                frame.pb_ProgressBar.Invoke(PerformStep);

                ds.Clear();

                SqlManager.DbPath = vPathBdSource;

                nb_Rows = SqlManager.ExecuteSql("SELECT * FROM Medecin;", ref ds);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nb_Rows + " entées.\r\n" });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 1, 0 });
                frame.tb_Log.Invoke(Log, new object[] { "Ajout des médecins dans la nouvelle base de données..." });

                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    int _id_Medecin = (int)r["id_medecin"];
                    // In this section a null text column defaults to a single space, not the empty
                    // string used by the other sections.
                    string _Nom = " ";
                    if (!r["Nom"].Equals(DBNull.Value))
                    {
                        _Nom = (string)r["Nom"];
                    }
                    _Nom = _Nom.Replace("\"", "");
                    string _Prenom = " ";
                    if (!r["Prenom"].Equals(DBNull.Value))
                    {
                        _Prenom = (string)r["Prenom"];
                    }
                    _Prenom = _Prenom.Replace("\"", "");
                    string _Adresse = " ";
                    if (!r["Adresse"].Equals(DBNull.Value))
                    {
                        _Adresse = (string)r["Adresse"];
                    }
                    _Adresse = _Adresse.Replace("\"", "");
                    string _Ville = " ";
                    if (!r["Ville"].Equals(DBNull.Value))
                    {
                        _Ville = (string)r["Ville"];
                    }
                    _Ville = _Ville.Replace("\"", "");
                    string _CodePostal = " ";
                    if (!r["CodePostal"].Equals(DBNull.Value))
                    {
                        _CodePostal = (string)r["CodePostal"];
                    }
                    _CodePostal = _CodePostal.Replace("\"", "");
                    string _Telephone = " ";
                    if (!r["Telephone"].Equals(DBNull.Value))
                    {
                        _Telephone = (string)r["Telephone"];
                    }
                    _Telephone = _Telephone.Replace("\"", "");
                    string _Fax = " ";
                    if (!r["Fax"].Equals(DBNull.Value))
                    {
                        _Fax = (string)r["Fax"];
                    }
                    _Fax = _Fax.Replace("\"", "");

                    // A null flag defaults to true, here and for MedecinTraitant below.
                    bool _Homeopathe = true;
                    if (!r["Homeopathe"].Equals(DBNull.Value))
                    {
                        _Homeopathe = (bool)r["Homeopathe"];
                    }

                    bool _MedecinTraitant = true;
                    if (!r["MedecinTraitant"].Equals(DBNull.Value))
                    {
                        _MedecinTraitant = (bool)r["MedecinTraitant"];
                    }



                    // C# renders the two bools as True or False and they are written unquoted, so
                    // a row ends with something like ..."0102",True,False).
                    string _Insert =
                        "INSERT INTO Medecin (id_medecin, Nom, Prenom, Adresse, Ville, CodePostal, Telephone, Fax, Homeopathe, MedecinTraitant) " +
                        "VALUES(" +
                        _id_Medecin + ",\"" +
                        _Nom + "\",\"" +
                        _Prenom + "\",\"" +
                        _Adresse + "\",\"" +
                        _Ville + "\",\"" +
                        _CodePostal + "\",\"" +
                        _Telephone + "\",\"" +
                        _Fax + "\"," +
                        _Homeopathe + "," +
                        _MedecinTraitant + ")";



                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(_Insert);
                    frame.pb_ProgressBar.Invoke(PerformStep);
                }
                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });
                #endregion

                #region Patient



                Log = GuiLog;
                frame.tb_Log.Invoke(Log, new object[] { "Selection des patients... " });
                SetupProgressBar = GuiSetupProgressBar;
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = GuiPerformStep;
                frame.pb_ProgressBar.Invoke(PerformStep);

                ds.Clear();

                SqlManager.DbPath = vPathBdSource;

                // Patient rows carry the most columns. Null reference ids become -1 and then NULL,
                // and null dates become NULL, except Prem_Consult, which gets a default instead.
                nb_Rows = SqlManager.ExecuteSql("SELECT * FROM PATIENT;", ref ds);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nb_Rows + " entées.\r\n" });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 1, 0 });
                frame.tb_Log.Invoke(Log, new object[] { "Ajout des patients dans la nouvelle base de données..." });





                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    int id_Patient = (int)r["id_Patient"];
                    string _Nom = "";
                    if (!r["Nom"].Equals(DBNull.Value))
                    {
                        _Nom = (string)r["Nom"];
                    }
                    _Nom = _Nom.Replace("\"", "");
                    string _Prenom = "";
                    if (!r["Prenom"].Equals(DBNull.Value))
                    {
                        _Prenom = (string)r["Prenom"];
                    }
                    _Prenom = _Prenom.Replace("\"", "");
                    string _Lieu_Naissance = "";
                    if (!r["Lieu_Naissance"].Equals(DBNull.Value))
                    {
                        _Lieu_Naissance = (string)r["Lieu_Naissance"];
                    }
                    _Lieu_Naissance = _Lieu_Naissance.Replace("\"", "");
                    // A null birth date stays the default DateTime, January 1 of year 1, and is
                    // written to the target as NULL.
                    DateTime _DateNaissance = new DateTime();
                    if (!r["DateNaissance"].Equals(DBNull.Value))
                    {
                        _DateNaissance = (DateTime)r["DateNaissance"];
                    }
                    string _Adresse = "";
                    if (!r["Adresse"].Equals(DBNull.Value))
                    {
                        _Adresse = (string)r["Adresse"];
                    }
                    _Adresse = _Adresse.Replace("\"", "");
                    string _Code_Postal = "";
                    if (!r["Code_Postal"].Equals(DBNull.Value))
                    {
                        _Code_Postal = (string)r["Code_Postal"];
                    }
                    _Code_Postal = _Code_Postal.Replace("\"", "");
                    string _Profession = "";
                    if (!r["Profession"].Equals(DBNull.Value))
                    {
                        _Profession = (string)r["Profession"];
                    }
                    _Profession = _Profession.Replace("\"", "");
                    string _Ville = "";
                    if (!r["Ville"].Equals(DBNull.Value))
                    {
                        _Ville = (string)r["Ville"];
                    }
                    _Ville = _Ville.Replace("\"", "");
                    string _Telephone_Prive = "";
                    if (!r["Telephone_Prive"].Equals(DBNull.Value))
                    {
                        _Telephone_Prive = (string)r["Telephone_Prive"];
                    }
                    _Telephone_Prive = _Telephone_Prive.Replace("\"", "");
                    string _Telephone_Professionel = "";
                    if (!r["Telephone_Professionel"].Equals(DBNull.Value))
                    {
                        _Telephone_Professionel = (string)r["Telephone_Professionel"];
                    }
                    _Telephone_Professionel = _Telephone_Professionel.Replace("\"", "");
                    string _Sexe = "";
                    if (!r["Sexe"].Equals(DBNull.Value))
                    {
                        _Sexe = (string)r["Sexe"];
                    }
                    _Sexe = _Sexe.Replace("\"", "");
                    string _Mail = "";
                    if (!r["Mail"].Equals(DBNull.Value))
                    {
                        _Mail = (string)r["Mail"];
                    }
                    _Mail = _Mail.Replace("\"", "");






                    // -1 marks a missing reference, and the value list below writes NULL for it; a
                    // source id that really is -1 would also end up as NULL.
                    int _id_Reputation = -1;
                    if (!r["id_Reputation"].Equals(DBNull.Value))
                    {
                        _id_Reputation = (int)r["id_Reputation"];
                    }



                    int _id_Homeopathe = -1;
                    if (!r["id_Homeopathe"].Equals(DBNull.Value))
                    {
                        _id_Homeopathe = (int)r["id_Homeopathe"];
                    }



                    int _id_Medecin = -1;
                    if (!r["id_Medecin"].Equals(DBNull.Value))
                    {
                        _id_Medecin = (int)r["id_Medecin"];
                    }


                    // Reading id_honoraire is wrapped in its own try. Any failure, such as the
                    // column being absent from the source table (the DataRow indexer throws) or a
                    // value that is not an int, falls back to -1 and so to NULL instead of
                    // aborting the whole copy.
                    int _id_honoraire = -1;
                    try
                    {
                        if (!r["id_honoraire"].Equals(DBNull.Value))
                        {
                            _id_honoraire = (int)r["id_honoraire"];
                        }
                    }
                    catch (Exception)
                    {
                        _id_honoraire = -1;
                    }



                    string _Motif_1 = "";
                    if (!r["Motif_1"].Equals(DBNull.Value))
                    {
                        _Motif_1 = (string)r["Motif_1"];
                    }
                    _Motif_1 = _Motif_1.Replace("\"", "");
                    string _Motif_2 = "";
                    if (!r["Motif_2"].Equals(DBNull.Value))
                    {
                        _Motif_2 = (string)r["Motif_2"];
                    }
                    _Motif_2 = _Motif_2.Replace("\"", "");
                    // Like the birth date, a null Derniere_MAJ stays at the default DateTime and
                    // is written as NULL.
                    DateTime _Derniere_MAJ = new DateTime();
                    if (!r["Derniere_MAJ"].Equals(DBNull.Value))
                    {
                        _Derniere_MAJ = (DateTime)r["Derniere_MAJ"];
                    }
                    string _FicheMedicale = "";
                    if (!r["FicheMedicale"].Equals(DBNull.Value))
                    {
                        _FicheMedicale = (string)r["FicheMedicale"];
                    }
                    _FicheMedicale = _FicheMedicale.Replace("\"", "");
                    string _Biodynamics = "";
                    if (!r["Biodynamics"].Equals(DBNull.Value))
                    {
                        _Biodynamics = (string)r["Biodynamics"];
                    }
                    _Biodynamics = _Biodynamics.Replace("\"", "");
                    string _HE = "";
                    if (!r["HE"].Equals(DBNull.Value))
                    {
                        _HE = (string)r["HE"];
                    }
                    _HE = _HE.Replace("\"", "");
                    string _Kinergetique = "";
                    if (!r["Kinergetique"].Equals(DBNull.Value))
                    {
                        _Kinergetique = (string)r["Kinergetique"];
                    }
                    _Kinergetique = _Kinergetique.Replace("\"", "");
                    string _FICHE_SUPPL_1 = "";
                    if (!r["FICHE_SUPPL_1"].Equals(DBNull.Value))
                    {
                        _FICHE_SUPPL_1 = (string)r["FICHE_SUPPL_1"];
                    }
                    _FICHE_SUPPL_1 = _FICHE_SUPPL_1.Replace("\"", "");
                    string _FICHE_SUPPL_2 = "";
                    if (!r["FICHE_SUPPL_2"].Equals(DBNull.Value))
                    {
                        _FICHE_SUPPL_2 = (string)r["FICHE_SUPPL_2"];
                    }
                    _FICHE_SUPPL_2 = _FICHE_SUPPL_2.Replace("\"", "");
                    string _FICHE_SUPPL_3 = "";
                    if (!r["FICHE_SUPPL_3"].Equals(DBNull.Value))
                    {
                        _FICHE_SUPPL_3 = (string)r["FICHE_SUPPL_3"];
                    }
                    _FICHE_SUPPL_3 = _FICHE_SUPPL_3.Replace("\"", "");
                    string _FICHE_SUPPL_4 = "";
                    if (!r["FICHE_SUPPL_4"].Equals(DBNull.Value))
                    {
                        _FICHE_SUPPL_4 = (string)r["FICHE_SUPPL_4"];
                    }
                    _FICHE_SUPPL_4 = _FICHE_SUPPL_4.Replace("\"", "");
                    string _rdvRemarques = "";
                    if (!r["rdvRemarques"].Equals(DBNull.Value))
                    {
                        _rdvRemarques = (string)r["rdvRemarques"];
                    }
                    _rdvRemarques = _rdvRemarques.Replace("\"", "");
                    // A null flag is written as False.
                    bool _Mauvais_Payeur = false;
                    if (!r["Mauvais_Payeur"].Equals(DBNull.Value))
                    {
                        _Mauvais_Payeur = (bool)r["Mauvais_Payeur"];
                    }
                    // A null first-consultation date becomes today's date, so Prem_Consult is
                    // never written as NULL.
                    DateTime _Prem_Consult = DateTime.Today;
                    if (!r["Prem_Consult"].Equals(DBNull.Value))
                    {
                        _Prem_Consult = (DateTime)r["Prem_Consult"];
                    }

                    // Same fallback as id_honoraire: a missing column or a value that is not a
                    // 32-bit int writes 0.
                    int _Dette = 0;
                    try
                    {
                        if (!r["Dette_Patient"].Equals(DBNull.Value))
                        {
                            _Dette = (int)r["Dette_Patient"];
                        }
                    }
                    catch (Exception)
                    {
                        _Dette = 0;
                    }


                    // The column list has 33 names, and the value list must follow the same order;
                    // the last column, Honoraire, always gets the constant 0 appended at the end.
                    // Dates use ToString("d") with the invariant culture, which gives MM/dd/yyyy
                    // (month 3, day 5 becomes 03/05/yyyy) inside #...#, the Access SQL date
                    // literal delimiter. FORMAT then renders that date as dd/mm/yyyy text for the
                    // insert.
                    string _Insert =
                    "INSERT INTO Patient " +
                    "( id_Patient," +
                        "Nom, " +
                        "Prenom, " +
                        "Lieu_Naissance, " +
                        "DateNaissance, " +
                        "Adresse, " +
                        "Code_Postal, " +
                        "Profession, " +
                        "Ville, " +
                        "Telephone_Prive, " +
                        "Telephone_Professionel, " +
                        "Sexe, " +
                        "Mail, " +
                        "id_Reputation, " +
                        "id_Homeopathe," +
                        "id_Medecin," +
                        "id_honoraire, " +
                        
                        "Motif_1, " +
                        "Motif_2, " +
                        "Derniere_MAJ, " +
                        "FicheMedicale, " +
                        "Biodynamics, " +
                        "HE, " +
                        "Kinergetique, " +
                        "FICHE_SUPPL_1, " +
                        "FICHE_SUPPL_2, " +
                        "FICHE_SUPPL_3, " +
                        "FICHE_SUPPL_4, " +
                        "rdvRemarques, " +
                        "Mauvais_Payeur, " +
                        "Dette_Patient," +
                        "Prem_Consult, " +
                        "Honoraire) " +
                    "VALUES (" +
                        id_Patient + ",\"" +
                        _Nom + "\", \"" +
                        _Prenom + "\", \"" +
                        _Lieu_Naissance + "\", " +
                        (_DateNaissance == new DateTime() ? "NULL" : "FORMAT(#" + _DateNaissance.ToString("d", CultureInfo.InvariantCulture) + "#,\"dd/mm/yyyy\")") + ", " +
                        "\"" + _Adresse + "\", " +
                        "\"" + _Code_Postal + "\", " +
                        "\"" + _Profession + "\", " +
                        "\"" + _Ville + "\", " +
                        "\"" + _Telephone_Prive + "\", " +
                        "\"" + _Telephone_Professionel + "\", " +
                        "\"" + _Sexe + "\", " +
                        "\"" + _Mail + "\", ";

                    // The four reference ids are appended one at a time so that each can be NULL
                    // on its own. Every branch ends with a comma because Motif_1 follows.
                    if (_id_Reputation == -1)
                    {
                        _Insert += "NULL,";
                    }
                    else
                    {
                        _Insert += _id_Reputation + ",";
                    }
                    if (_id_Homeopathe == -1)
                    {
                        _Insert += "NULL,";
                    }
                    else
                    {
                        _Insert += _id_Homeopathe + ",";
                    }
                    if (_id_Medecin == -1)
                    {
                        _Insert += "NULL,";
                    }
                    else
                    {
                        _Insert += _id_Medecin + ",";
                    }
                    if (_id_honoraire == -1)
                    {
                        _Insert += "NULL,";
                    }
                    else
                    {
                        _Insert += _id_honoraire + ",";
                    }


                    // The memo fields from Biodynamics onward lose single quotes as well as double
                    // quotes. Prem_Consult uses the full invariant ToString, which gives
                    // MM/dd/yyyy HH:mm:ss inside the #...# literal, and FORMAT reduces it to the
                    // date. The trailing 0 fills Honoraire.
                    _Insert +=
                        "\"" + _Motif_1 + "\", " +
                        "\"" + _Motif_2 + "\", " +
                        (_Derniere_MAJ == new DateTime() ? "NULL" : "FORMAT(#" + _Derniere_MAJ.ToString("d", CultureInfo.InvariantCulture) + "#,\"dd/mm/yyyy\")") + ", " +
                        "\"" + _FicheMedicale.Replace("\"", "") + "\"," +
                        "\"" + _Biodynamics.Replace("\"", "").Replace("'", "") + "\"," +
                        "\"" + _HE.Replace("\"", "").Replace("'", "") + "\"," +
                        "\"" + _Kinergetique.Replace("\"", "").Replace("'", "") + "\"," +
                        "\"" + _FICHE_SUPPL_1.Replace("\"", "").Replace("'", "") + "\"," +
                        "\"" + _FICHE_SUPPL_2.Replace("\"", "").Replace("'", "") + "\"," +
                        "\"" + _FICHE_SUPPL_3.Replace("\"", "").Replace("'", "") + "\"," +
                        "\"" + _FICHE_SUPPL_4.Replace("\"", "").Replace("'", "") + "\"," +
                        "\"" + _rdvRemarques.Replace("\"", "").Replace("'", "") + "\"," +
                        _Mauvais_Payeur + "," + _Dette + ",FORMAT(#" + _Prem_Consult.ToString(CultureInfo.InvariantCulture) + "#,\"dd/mm/yyyy\"),0);";


                    // Points at the target only now, after every field of the row has been read
                    // from the DataRow in memory.
                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(_Insert);
                    frame.pb_ProgressBar.Invoke(PerformStep);
                }
                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });
                #endregion

                #region Rendez-vous

                Log = GuiLog;
                frame.tb_Log.Invoke(Log, new object[] { "Selection des rendez-vous... " });
                SetupProgressBar = GuiSetupProgressBar;
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = GuiPerformStep;
                frame.pb_ProgressBar.Invoke(PerformStep);

                ds.Clear();

                SqlManager.DbPath = vPathBdSource;

                nb_Rows = SqlManager.ExecuteSql("SELECT * FROM RendezVous;", ref ds);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nb_Rows + " entées.\r\n" });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 1, 0 });
                frame.tb_Log.Invoke(Log, new object[] { "Ajout des rendez-vous dans la nouvelle base de données..." });

                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    // No column in this section is checked for null. A null in any of them makes
                    // its cast throw, which ends Process through the outer catch and leaves
                    // prescriptions and photos uncopied.
                    int _id_Rdv = (int)r["id_Rdv"];
                    int _id_Patient = (int)r["id_Patient"];
                    bool _Came_To_Rdv = (bool)r["came_to_rdv"];
                    bool _A_Paye = (bool)r["a_paye"];
                    DateTime _Debut = (DateTime)r["Debut"];
                    DateTime _Fin = (DateTime)r["Fin"];

                    string _Titre = (string)r["Titre"];
                    _Titre = _Titre.Replace("\"", "");
                    string _Message = (string)r["Message"];
                    _Message = _Message.Replace("\"", "");


                    // Debut and Fin are written as invariant MM/dd/yyyy HH:mm:ss literals, so half
                    // past two in the afternoon appears as 14:30:00. FORMAT with dd/mm/yyyy hh:nn
                    // keeps day, month, year, hours and minutes (nn is the Access code for
                    // minutes) and drops the seconds.
                    string insert =
                        "INSERT INTO RendezVous (id_Rdv, id_Patient, came_to_rdv,a_paye, Debut, Fin, Titre, Message) " +
                        "VALUES(" +
                        _id_Rdv + "," +
                        _id_Patient + "," +
                        _Came_To_Rdv + "," +
                        _A_Paye + "," +
                        "FORMAT(#" + _Debut.ToString(CultureInfo.InvariantCulture) + "#,\"dd/mm/yyyy hh:nn\")," +
                        "FORMAT(#" + _Fin.ToString(CultureInfo.InvariantCulture) + "#, \"dd/mm/yyyy hh:nn\"), \"" + _Titre + "\",\"" +
                        _Message + "\");";

                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(insert);
                    frame.pb_ProgressBar.Invoke(PerformStep);
                }// End foreach RDV
                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });
                #endregion

                #region Prescription

                Log = GuiLog;
                frame.tb_Log.Invoke(Log, new object[] { "Selection des prescriptions... " });
                SetupProgressBar = GuiSetupProgressBar;
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = GuiPerformStep;
                frame.pb_ProgressBar.Invoke(PerformStep);

                ds.Clear();

                SqlManager.DbPath = vPathBdSource;

                nb_Rows = SqlManager.ExecuteSql("SELECT * FROM Prescription;", ref ds);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nb_Rows + " entées.\r\n" });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 1, 0 });
                frame.tb_Log.Invoke(Log, new object[] { "Ajout des prescriptions dans la nouvelle base de données..." });

                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    // As with appointments, every column is cast without a null check, Rmq
                    // included, so one null ends Process through the outer catch.
                    int _id_Prescription = (int)r["id_prescription"];
                    int _id_Patient = (int)r["id_Patient"];
                    int _id_Medicament = (int)r["id_Medicament"];
                    DateTime _Date_P = (DateTime)r["Date_P"];
                    string _Rmq = (string)r["Rmq"];
                    _Rmq = _Rmq.Replace("\"", "");


                    // Date_P keeps its time to the minute through the same FORMAT pattern used for
                    // appointments.
                    string insert =
                        "INSERT INTO Prescription (ID_Prescription, id_Patient, id_Medicament, Date_P, Rmq) " +
                        "VALUES(" +
                        _id_Prescription + "," +
                        _id_Patient + "," +
                        _id_Medicament +",FORMAT(#"+
                        _Date_P .ToString(CultureInfo.InvariantCulture)+"#, \"dd/mm/yyyy hh:nn\"),\""+
                        _Rmq +
                       "\");";

                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(insert);
                    
                    frame.pb_ProgressBar.Invoke(PerformStep);
                }
                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });
                #endregion

                #region Photo

                Log = GuiLog;
                frame.tb_Log.Invoke(Log, new object[] { "Selection des photos... " });
                SetupProgressBar = GuiSetupProgressBar;
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = GuiPerformStep;
                frame.pb_ProgressBar.Invoke(PerformStep);

                ds.Clear();

                SqlManager.DbPath = vPathBdSource;

                nb_Rows = SqlManager.ExecuteSql("SELECT * FROM Photo;", ref ds);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nb_Rows + " entées.\r\n" });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows, 0, 0, 0 });
                // The maximum is five times the row count because each photo takes five
                // PerformStep calls: one after each of the four parameters and one after the
                // procedure runs.
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nb_Rows * 5, 0, 1, 0 });
                frame.tb_Log.Invoke(Log, new object[] { "Ajout des photos dans la nouvelle base de données..." });
                // Photo rows have their own try. A failure stops the remaining photos and logs
                // ERREUR, but the completion message below is still written and the outer catch is
                // not reached.
                try
                {
                    foreach (DataRow r in ds.Tables[0].Rows)
                    {
                        int _id_Photo = (int)r["id_Photo"];
                        int _id_Patient = (int)r["id_Patient"];
                        string _Remarques = "";
                        if (!r["Remarques"].Equals(DBNull.Value))
                        {
                            _Remarques = (string)r["Remarques"];
                        }
                        _Remarques = _Remarques.Replace("\"", "");


                        // BinPic and Thumb are cast to byte[] directly, so a null image throws and
                        // ends the photo loop. MemoryStream.ToArray hands the parameter a new copy
                        // of the bytes.
                        MemoryStream ms = new MemoryStream((byte[])r["BinPic"]);

                        // Create the command and set its properties.
                        SqlManager.DbPath = vPathBdTarget;
                        // Photos go through the INSERT_Photo procedure, and the binary columns are
                        // passed as parameter values rather than spliced into SQL text. The value
                        // passed as [_ID] is the patient id, not the photo id.
                        SqlManager.PrepareProcedure("INSERT_Photo");



                        // OleDb passes parameters by position, so the Add order must match the
                        // procedure's parameter order.
                        SqlManager.Parameters.Add("[_ID]",
                            System.Data.OleDb.OleDbType.Integer).Value = _id_Patient;
                        frame.pb_ProgressBar.Invoke(PerformStep);
                        SqlManager.Parameters.Add("[_Pic]",
                            System.Data.OleDb.OleDbType.Binary).Value = ms.ToArray();
                        frame.pb_ProgressBar.Invoke(PerformStep);
                        ms = new MemoryStream((byte[])r["Thumb"]);

                        SqlManager.Parameters.Add("[_Thumb]",
                            System.Data.OleDb.OleDbType.Binary).Value = ms.ToArray();
                        frame.pb_ProgressBar.Invoke(PerformStep);
                        SqlManager.Parameters.Add("[_Rmq]",
                            System.Data.OleDb.OleDbType.Variant).Value = _Remarques;
                        frame.pb_ProgressBar.Invoke(PerformStep);
                        object New_Id = 0;

                        SqlManager.ExecuteNonQueryProcedure(ref New_Id);

                        // Cleared after every row; without this, the next row's Add calls would be
                        // appended after this row's four parameters.
                        SqlManager.Parameters.Clear();
                        frame.pb_ProgressBar.Invoke(PerformStep);
                    }
                    frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });
                }
                catch (Exception ex)
                {
                    frame.tb_Log.Invoke(Log, new object[] { " ERREUR: " + ex.Message + "\r\n" });
                }
                // Written whether or not the photo step failed, since the photo catch does not
                // rethrow.
                frame.tb_Log.Invoke(Log, new object[] { "\r\nCREATION DE LA NOUVELLE BD TERMINEE..." });

                #endregion
            }
            catch (Exception e)
            {
                // Reached from any section except the photo loop. The message is appended without
                // a trailing newline, and no later section runs.
                frame.tb_Log.Invoke(Log, new object[] { " ERREUR (" + e.Message + ")" });
            }
        }

        #region Delegates caller's tools

        /// <summary>
        /// Signature for the log callback that Process invokes on tb_Log.
        /// </summary>
        private delegate void GuiLogHandler(string _ToLog);
        GuiLogHandler Log;
        /// <summary>
        /// Appends text to the log and sets the progress bar style in one call; like the other
        /// handlers, it touches the controls and so must run on the form's thread.
        /// </summary>
        private void GuiLogAndProgressBar(string _ToLog, ProgressBarStyle _Style)
        {
            frame.tb_Log.Text += _ToLog;
            frame.pb_ProgressBar.Style = _Style;
        }

        private delegate void GuiPerformStepHandler();
        GuiPerformStepHandler PerformStep;
        /// <summary>
        /// Advances the bar by its current Step. Every copy loop sets Step to 1, so each call there
        /// moves the bar one unit.
        /// </summary>
        private void GuiPerformStep()
        {
            frame.pb_ProgressBar.PerformStep();
        }

        /// <summary>
        /// Appends by rebuilding Text from its old value plus the new piece, so messages accumulate
        /// in the order Process invokes them.
        /// </summary>
        private void GuiLog(string _ToLog)
        {
            frame.tb_Log.Text += _ToLog;
        }

        private delegate void GuiSetupProgressBarHandler(int _Maximum, int _Minimum, int _Step, int _Value);
        GuiSetupProgressBarHandler SetupProgressBar;
        /// <summary>
        /// Sets Value first, while the old range still holds. Every caller passes Minimum 0, so
        /// resetting Value to 0 stays inside the range, and lowering Maximum afterward cannot leave
        /// it below Value. ProgressBar throws if Value is set outside Minimum to Maximum.
        /// </summary>
        private void GuiSetupProgressBar(int _Maximum, int _Minimum, int _Step, int _Value)
        {
            frame.pb_ProgressBar.Value = _Value;
            frame.pb_ProgressBar.Maximum = _Maximum;
            frame.pb_ProgressBar.Minimum = _Minimum;
            frame.pb_ProgressBar.Step = _Step;
        }
        #endregion
        #region Accessor
        /// <summary>
        /// Source database path; every SELECT in Process reads from it.
        /// </summary>
        public string PathDB1
        {
            set { vPathBdSource = value; }
            get { return vPathBdSource; }
        }
        /// <summary>
        /// Target database path; every insert and the photo procedure write to it.
        /// </summary>
        public string PathDB2
        {
            set { vPathBdTarget = value; }
            get { return vPathBdTarget; }
        }
        /// <summary>
        /// Form used for logging and progress; it must be set before Process is called, because
        /// even the error path writes to it.
        /// </summary>
        public fr_Main GUI
        {
            set { frame = value; }
            get { return frame; }
        }
        #endregion Accessor
        #endregion METHODS


    }
}
