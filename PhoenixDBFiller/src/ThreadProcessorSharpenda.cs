/*
 * Copies the rows of nine tables, Type_Medicament, Medicament, Reputation, Honoraire, Medecin,
 * Patient, RendezVous, Prescription and Photo, from a source database into a target database, one
 * row at a time and in that fixed order. Callers set PathDB1 (source), PathDB2 (target) and GUI,
 * then call Process. A single OleDbSql object serves both databases: its DbPath is pointed at the
 * source before each SELECT and at the target before each write. Each row becomes an INSERT text
 * with its values inlined and its strings quoted through EscapeSql, except photos, which are
 * resized and sent to a stored procedure as parameters. Every log line and progress step reaches
 * the form through Control.Invoke and the small Gui* methods.
 */
using System;

using System.Windows.Forms;
using System.Data;
using System.Globalization;
using System.IO;

namespace PhoenixDBFiller
{
    /// <summary>
    /// Process is the only public method; the three properties must be set before it runs, because
    /// it reads both paths and writes to the form from its first statements.
    /// </summary>
    class ThreadProcessorSharpenda : IThreadProcessor
    {
        /// <summary>
        /// Form whose tb_Log and pb_ProgressBar receive every message and progress step. It must be
        /// non-null before Process runs, since the error handlers also write through it.
        /// </summary>
        private fr_Main frame;
        /// <summary>
        /// These three fields wrap the private Gui* methods so they can be passed to
        /// Control.Invoke, which runs them on the thread that owns the control. Process reassigns
        /// them at the start of each table section, each time to the same target method.
        /// </summary>
        private GuiPerformStepHandler PerformStep;
        private GuiLogHandler Log;
        private GuiSetupProgressBarHandler SetupProgressBar;

        /// <summary>
        /// The signatures match GuiPerformStep, GuiLog and GuiSetupProgressBar. Invoke passes its
        /// extra arguments in order, so a call such as (SetupProgressBar, nb, 0, 1, 0) means
        /// Maximum nb, Minimum 0, Step 1, Value 0.
        /// </summary>
        private delegate void GuiPerformStepHandler();
        private delegate void GuiLogHandler(string _ToLog);
        private delegate void GuiSetupProgressBarHandler(int _Maximum, int _Minimum, int _Step, int _Value);

        /// <summary>
        /// Every table section follows the same pattern. It logs a heading, shows a two-step bar
        /// around the SELECT, logs the row count, and rescales the bar to one step per row (five
        /// per photo). It then inserts each row into the target and logs OK. An exception outside
        /// the photo section reaches the outer catch, which logs its message and skips every
        /// remaining section.
        /// </summary>
        public void Process()
        {
            try
            {
                // Log is assigned before anything that can fail, because the outer catch writes
                // its error message through this delegate.
                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, "Selection des types de médicaments... ");

                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                // A maximum of 2 with a step of 1 gives two half-bar steps: one right after this
                // set-up and one once the SELECT has returned.
                frame.pb_ProgressBar.Invoke(SetupProgressBar, 2, 0, 1, 0);

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);

                DataSet Results = new DataSet();
                string SqlStr;
                int nb;

                // The previous section's inserts leave DbPath on the target, so each SELECT has to
                // select the source path again first.
                SqlManager.DbPath = vPathBdSource;
                // nb is the count returned by ExecuteSql. It is logged and becomes the bar
                // maximum, while the rows themselves are read from Results.Tables[0].
                nb = SqlManager.ExecuteSql("SELECT * FROM Type_Medicament;",
                    ref Results);

                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, " " + nb.ToString() + " entées.\r\n");
                // This first call resets Value to 0 and sets the range to nb. The next call sets
                // Step to 1, so each row's PerformStep moves the bar by exactly one unit out of
                // nb.
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 0, 0);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 1, 0);
                frame.tb_Log.Invoke(Log, "Ajout des médicaments dans la nouvelle base de données...");

                // Columns are mapped by position in the INSERT: ID_Type is copied as is, the
                // source Prix goes into the target Rmq, and the source Nom into the target Type,
                // both as quoted string literals.
                foreach (DataRow Row in Results.Tables[0].Rows)
                {
                    int ID_Type = (int)Row["ID_Type"];
                    if (!Row["Type"].Equals(DBNull.Value))
                    {
                        int Type = (int)Row["id_Type"];
                    }

                    // NULL text becomes an empty string, so the INSERT always receives a quoted
                    // literal rather than the NULL keyword.
                    string Prix = "";
                    if (!Row["Prix"].Equals(DBNull.Value))
                        Prix = (string)Row["Prix"];

                    string Nom = "";
                    if (!Row["Nom"].Equals(DBNull.Value))
                        Nom = (string)Row["Nom"];

                    // Numbers are inlined with ToString. Strings sit inside double quotes after
                    // EscapeSql has doubled any quote they contain, so a name like Gel "X" is
                    // written as "Gel ""X""".
                    SqlStr = "INSERT INTO Type_Medicament (ID_Type, Rmq, Type) VALUES(" +
                        ID_Type.ToString() + ",\"" + EscapeSql(Prix) + "\",\"" + EscapeSql(Nom) + "\");";

                    // DbPath is switched back to the target for every row, and each row costs one
                    // ExecuteNonQuery call, so n source rows mean n separate inserts.
                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(SqlStr);

                    frame.pb_ProgressBar.Invoke(PerformStep);
                }

                frame.tb_Log.Invoke(Log, " OK\r\n\r\n");

                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, "Selection des médicaments... ");

                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, 2, 0, 1, 0);

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);

                // DataSet.Clear removes every row of every table but keeps the tables. The
                // previous section's rows must be gone before the next SELECT, because the loop
                // reads Results.Tables[0].
                Results.Clear();

                SqlManager.DbPath = vPathBdSource;
                nb = SqlManager.ExecuteSql("SELECT * FROM Medicament;",
                    ref Results);

                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, " " + nb.ToString() + " entées.\r\n");
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 0, 0);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 1, 0);
                frame.tb_Log.Invoke(Log, "Ajout des médicaments dans la nouvelle base de données...");

                foreach (DataRow Row in Results.Tables[0].Rows)
                {
                    // The source's id_Honoraire column is written into the target's id_Medicament
                    // key, so medicine ids carry over from the source.
                    int id_Honoraire = (int)Row["id_Honoraire"];

                    // -1 stands for a missing type and is written as the NULL keyword instead of a
                    // number.
                    int Type = -1;
                    if (!Row["Type"].Equals(DBNull.Value))
                        Type = (int)Row["id_Type"];

                    // Prix is read as a short and written as quoted text into the target's Rmq
                    // column; a NULL Prix therefore becomes the text "0".
                    short Prix = 0;
                    if (!Row["Prix"].Equals(DBNull.Value))
                        Prix = (short)Row["Prix"];

                    string Nom = "";
                    if (!Row["Nom"].Equals(DBNull.Value))
                        Nom = (string)Row["Nom"];

                    SqlStr = "INSERT INTO Medicament (id_Medicament, id_Type, Rmq, Nom) VALUES(" +
                        id_Honoraire.ToString() + "," + (Type == -1 ? "NULL" : Type.ToString()) +
                        ",\"" + Prix.ToString() + "\",\"" + EscapeSql(Nom) + "\");";

                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(SqlStr);

                    frame.pb_ProgressBar.Invoke(PerformStep);
                }

                frame.tb_Log.Invoke(Log, " OK\r\n\r\n");

                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, "Selection des réputations... ");

                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, 2, 0, 1, 0);

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);

                Results.Clear();

                SqlManager.DbPath = vPathBdSource;
                nb = SqlManager.ExecuteSql("SELECT * FROM Reputation;",
                    ref Results);

                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, " " + nb.ToString() + " entées.\r\n");
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 0, 0);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 1, 0);
                frame.tb_Log.Invoke(Log, "Ajout des réputations dans la nouvelle base de données...");

                foreach (DataRow Row in Results.Tables[0].Rows)
                {
                    // The id is required; only Label is allowed to be NULL, and it then becomes an
                    // empty string.
                    int id_Reputation = (int)Row["id_Reputation"];

                    string Label = "";
                    if (!Row["Label"].Equals(DBNull.Value))
                        Label = (string)Row["Label"];

                    SqlStr = "INSERT INTO Reputation (id_Reputation, Label) VALUES(" +
                        id_Reputation.ToString() + ",\"" + EscapeSql(Label) + "\");";

                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(SqlStr);

                    frame.pb_ProgressBar.Invoke(PerformStep);
                }

                frame.tb_Log.Invoke(Log, " OK\r\n\r\n");

                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, "Selection des honoraires... ");

                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, 2, 0, 1, 0);

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);

                Results.Clear();

                SqlManager.DbPath = vPathBdSource;
                nb = SqlManager.ExecuteSql("SELECT * FROM Honoraire;",
                    ref Results);

                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, " " + nb.ToString() + " entées.\r\n");
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 0, 0);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 1, 0);
                frame.tb_Log.Invoke(Log, "Ajout des honoraires dans la nouvelle base de données...");

                foreach (DataRow Row in Results.Tables[0].Rows)
                {
                    // Unlike the Medicament section, Prix is inserted here without quotes, as a
                    // number, while Type stays a quoted string. A NULL Prix becomes 0.
                    int id_Honoraire = (int)Row["id_Honoraire"];

                    string Type = "";
                    if (!Row["Type"].Equals(DBNull.Value))
                        Type = (string)Row["Type"];

                    short Prix = 0;
                    if (!Row["Prix"].Equals(DBNull.Value))
                        Prix = (short)Row["Prix"];

                    SqlStr = "INSERT INTO Honoraire (id_Honoraire, Type, Prix) VALUES(" +
                        id_Honoraire.ToString() + ",\"" + EscapeSql(Type) +
                        "\"," + Prix.ToString() + ");";

                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(SqlStr);

                    frame.pb_ProgressBar.Invoke(PerformStep);
                }

                frame.tb_Log.Invoke(Log, " OK\r\n\r\n");

                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, "Selection des médecins... ");

                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, 2, 0, 1, 0);

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);

                Results.Clear();

                SqlManager.DbPath = vPathBdSource;
                nb = SqlManager.ExecuteSql("SELECT * FROM Medecin;",
                    ref Results);

                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, " " + nb.ToString() + " entées.\r\n");
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 0, 0);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 1, 0);
                frame.tb_Log.Invoke(Log, "Ajout des médecins dans la nouvelle base de données...");

                foreach (DataRow Row in Results.Tables[0].Rows)
                {
                    int id_medecin = (int)Row["id_medecin"];

                    // When NULL, doctor text fields default to a single space rather than to the
                    // empty string used by the other sections.
                    string Nom = " ";
                    if (!Row["Nom"].Equals(DBNull.Value))
                        Nom = (string)Row["Nom"];

                    string Prenom = " ";
                    if (!Row["Prenom"].Equals(DBNull.Value))
                        Prenom = (string)Row["Prenom"];

                    string Adresse = " ";
                    if (!Row["Adresse"].Equals(DBNull.Value))
                        Adresse = (string)Row["Adresse"];

                    string Ville = " ";
                    if (!Row["Ville"].Equals(DBNull.Value))
                        Ville = (string)Row["Ville"];

                    string CodePostal = " ";
                    if (!Row["CodePostal"].Equals(DBNull.Value))
                        CodePostal = (string)Row["CodePostal"];

                    string Telephone = " ";
                    if (!Row["Telephone"].Equals(DBNull.Value))
                        Telephone = (string)Row["Telephone"];

                    string Fax = " ";
                    if (!Row["Fax"].Equals(DBNull.Value))
                        Fax = (string)Row["Fax"];

                    // Both flags default to true when the source value is NULL.
                    bool Homeopathe = true;
                    if (!Row["Homeopathe"].Equals(DBNull.Value))
                        Homeopathe = (bool)Row["Homeopathe"];

                    bool MedecinTraitant = true;
                    if (!Row["MedecinTraitant"].Equals(DBNull.Value))
                        MedecinTraitant = (bool)Row["MedecinTraitant"];

                    // A bool concatenates as True or False, which Access SQL reads as boolean
                    // literals. For example, a row with Homeopathe false and MedecinTraitant true
                    // ends its values with ,False,True).
                    SqlStr = "INSERT INTO Medecin (id_medecin, Nom, Prenom, Adresse, Ville, CodePostal, Telephone, Fax, Homeopathe, MedecinTraitant) VALUES(" +
                        id_medecin.ToString() + ",\"" + EscapeSql(Nom) + "\",\"" + EscapeSql(Prenom) + "\",\"" + EscapeSql(Adresse) +
                        "\",\"" + EscapeSql(Ville) + "\",\"" + EscapeSql(CodePostal) + "\",\"" + EscapeSql(Telephone) + "\",\"" + EscapeSql(Fax) +
                        "\"," + Homeopathe + "," + MedecinTraitant + ")";

                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(SqlStr);

                    frame.pb_ProgressBar.Invoke(PerformStep);
                }

                frame.tb_Log.Invoke(Log, " OK\r\n\r\n");

                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, "Selection des patients... ");

                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, 2, 0, 1, 0);

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);

                Results.Clear();

                SqlManager.DbPath = vPathBdSource;
                nb = SqlManager.ExecuteSql("SELECT * FROM PATIENT;",
                    ref Results);

                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, " " + nb.ToString() + " entées.\r\n");
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 0, 0);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 1, 0);
                frame.tb_Log.Invoke(Log, "Ajout des patients dans la nouvelle base de données...");

                foreach (DataRow Row in Results.Tables[0].Rows)
                {
                    // Every optional column has a fallback: strings become empty, the four foreign
                    // keys become -1 (later written as NULL), Mauvais_Payeur becomes false,
                    // Prem_Consult becomes today and Dette_Patient becomes 0.
                    int id_Patient = (int)Row["id_Patient"];

                    string Nom = "";
                    if (!Row["Nom"].Equals(DBNull.Value))
                        Nom = (string)Row["Nom"];

                    string Prenom = "";
                    if (!Row["Prenom"].Equals(DBNull.Value))
                        Prenom = (string)Row["Prenom"];

                    string Lieu_Naissance = "";
                    if (!Row["Lieu_Naissance"].Equals(DBNull.Value))
                        Lieu_Naissance = (string)Row["Lieu_Naissance"];

                    // A missing date stays DateTime's default, 01/01/0001, and is inserted as
                    // NULL.
                    DateTime Date_Naissance = new DateTime();
                    if (!Row["DateNaissance"].Equals(DBNull.Value))
                        Date_Naissance = (DateTime)Row["DateNaissance"];

                    string Adresse = "";
                    if (!Row["Adresse"].Equals(DBNull.Value))
                        Adresse = (string)Row["Adresse"];

                    string Code_Postal = "";
                    if (!Row["Code_Postal"].Equals(DBNull.Value))
                        Code_Postal = (string)Row["Code_Postal"];

                    string Profession = "";
                    if (!Row["Profession"].Equals(DBNull.Value))
                        Profession = (string)Row["Profession"];

                    string Ville = "";
                    if (!Row["Ville"].Equals(DBNull.Value))
                        Ville = (string)Row["Ville"];

                    string Telephone_Prive = "";
                    if (!Row["Telephone_Prive"].Equals(DBNull.Value))
                        Telephone_Prive = (string)Row["Telephone_Prive"];

                    string Telephone_Professionel = "";
                    if (!Row["Telephone_Professionel"].Equals(DBNull.Value))
                        Telephone_Professionel = (string)Row["Telephone_Professionel"];

                    string Sexe = "";
                    if (!Row["Sexe"].Equals(DBNull.Value))
                        Sexe = (string)Row["Sexe"];

                    string Mail = "";
                    if (!Row["Mail"].Equals(DBNull.Value))
                        Mail = (string)Row["Mail"];

                    // -1 is the sentinel for a NULL key; the four key sentinels are turned into
                    // the NULL keyword while the statement is assembled.
                    int id_Reputation = -1;
                    if (!Row["id_Reputation"].Equals(DBNull.Value))
                        id_Reputation = (int)Row["id_Reputation"];

                    int id_Homeopathe = -1;
                    if (!Row["id_Homeopathe"].Equals(DBNull.Value))
                        id_Homeopathe = (int)Row["id_Homeopathe"];

                    int id_Medecin = -1;
                    if (!Row["id_Medecin"].Equals(DBNull.Value))
                        id_Medecin = (int)Row["id_Medecin"];

                    int id_Honoraire = -1;
                    // Unlike the other columns, this read sits inside try/catch. A missing column
                    // (the DataRow indexer throws ArgumentException) or a value that is not a
                    // boxed int (InvalidCastException) leaves the key at -1, so it is inserted as
                    // NULL instead of ending the run.
                    try
                    {
                        if (!Row["id_honoraire"].Equals(DBNull.Value))
                            id_Honoraire = (int)Row["id_honoraire"];
                    }
                    catch (Exception)
                    {
                        id_Honoraire = -1;
                    }

                    string Motif_1 = "";
                    if (!Row["Motif_1"].Equals(DBNull.Value))
                        Motif_1 = (string)Row["Motif_1"];

                    string Motif_2 = "";
                    if (!Row["Motif_2"].Equals(DBNull.Value))
                        Motif_2 = (string)Row["Motif_2"];

                    // Same sentinel as the birth date: DateTime's default value is written as NULL
                    // when the statement is built.
                    DateTime Derniere_MAJ = new DateTime();
                    if (!Row["Derniere_MAJ"].Equals(DBNull.Value))
                        Derniere_MAJ = (DateTime)Row["Derniere_MAJ"];

                    string FicheMedicale = "";
                    if (!Row["FicheMedicale"].Equals(DBNull.Value))
                        FicheMedicale = (string)Row["FicheMedicale"];

                    string Biodynamics = "";
                    if (!Row["Biodynamics"].Equals(DBNull.Value))
                        Biodynamics = (string)Row["Biodynamics"];

                    string HE = "";
                    if (!Row["HE"].Equals(DBNull.Value))
                        HE = (string)Row["HE"];

                    string Kinergetique = "";
                    if (!Row["Kinergetique"].Equals(DBNull.Value))
                        Kinergetique = (string)Row["Kinergetique"];

                    string FICHE_SUPPL_1 = "";
                    if (!Row["FICHE_SUPPL_1"].Equals(DBNull.Value))
                        FICHE_SUPPL_1 = (string)Row["FICHE_SUPPL_1"];

                    string FICHE_SUPPL_2 = "";
                    if (!Row["FICHE_SUPPL_2"].Equals(DBNull.Value))
                        FICHE_SUPPL_2 = (string)Row["FICHE_SUPPL_2"];

                    string FICHE_SUPPL_3 = "";
                    if (!Row["FICHE_SUPPL_3"].Equals(DBNull.Value))
                        FICHE_SUPPL_3 = (string)Row["FICHE_SUPPL_3"];

                    string FICHE_SUPPL_4 = "";
                    if (!Row["FICHE_SUPPL_4"].Equals(DBNull.Value))
                        FICHE_SUPPL_4 = (string)Row["FICHE_SUPPL_4"];

                    string rdvRemarques = "";
                    if (!Row["rdvRemarques"].Equals(DBNull.Value))
                        rdvRemarques = (string)Row["rdvRemarques"];

                    bool Mauvais_Payeur = false;
                    if (!Row["Mauvais_Payeur"].Equals(DBNull.Value))
                        Mauvais_Payeur = (bool)Row["Mauvais_Payeur"];

                    // A missing first-consultation date becomes today at midnight, so Prem_Consult
                    // is never NULL in the target.
                    DateTime dtPrem_Consult = DateTime.Today;
                    if (!Row["Prem_Consult"].Equals(DBNull.Value))
                        dtPrem_Consult = (DateTime)Row["Prem_Consult"];

                    int Dette_Patient = 0;
                    // As with id_honoraire, any failure to read the debt as an int falls back to 0
                    // instead of reaching the outer handler.
                    try
                    {
                        if (!Row["Dette_Patient"].Equals(DBNull.Value))
                            Dette_Patient = (int)Row["Dette_Patient"];
                    }
                    catch (Exception)
                    {
                        Dette_Patient = 0;
                    }

                    // The value list must follow this 33-column order exactly. It is built in
                    // three pieces, with the four key values appended between them. Dates are
                    // written as FORMAT(#...#,"dd/mm/yyyy"): ToString("d", InvariantCulture)
                    // yields month/day/year, the order in which Jet reads # literals, and FORMAT
                    // returns day/month/year text. For example, day 3 of month 2 becomes
                    // #02/03/yyyy#, is read as 3 February, and comes out as 03/02/yyyy.
                    SqlStr = "INSERT INTO Patient ( id_Patient," +
                        "Nom, Prenom, Lieu_Naissance, DateNaissance, Adresse, Code_Postal, Profession, Ville," +
                        " Telephone_Prive, Telephone_Professionel, Sexe, Mail," +
                        " id_Reputation, id_Homeopathe,id_Medecin,id_honoraire,  Motif_1, Motif_2, Derniere_MAJ, FicheMedicale," +
                        " Biodynamics, HE, Kinergetique, FICHE_SUPPL_1, FICHE_SUPPL_2, FICHE_SUPPL_3, FICHE_SUPPL_4, rdvRemarques," +
                        " Mauvais_Payeur, Dette_Patient,Prem_Consult, Honoraire) VALUES (" + id_Patient.ToString() + ",\"" +
                        EscapeSql(Nom) + "\", \"" + EscapeSql(Prenom) + "\", \"" + EscapeSql(Lieu_Naissance) + "\", " + (Date_Naissance == new DateTime() ? "NULL" : "FORMAT(#" + Date_Naissance.ToString("d", CultureInfo.InvariantCulture) + "#,\"dd/mm/yyyy\")") + ", \"" +
                        EscapeSql(Adresse) + "\", \"" + EscapeSql(Code_Postal) + "\", \"" + EscapeSql(Profession) + "\", \"" +
                        EscapeSql(Ville) + "\", \"" + EscapeSql(Telephone_Prive) + "\", \"" + EscapeSql(Telephone_Professionel) + "\", \"" + EscapeSql(Sexe) + "\", \"" + EscapeSql(Mail) + "\", ";

                    // Each key brings its own trailing comma, so the Motif_1 literal below follows
                    // directly after the last key.
                    if (id_Reputation == -1)
                        SqlStr += "NULL,";
                    else
                        SqlStr += id_Reputation.ToString() + ",";

                    if (id_Homeopathe == -1)
                        SqlStr += "NULL,";
                    else
                        SqlStr += id_Homeopathe.ToString() + ",";

                    if (id_Medecin == -1)
                        SqlStr += "NULL,";
                    else
                        SqlStr += id_Medecin.ToString() + ",";

                    if (id_Honoraire == -1)
                        SqlStr += "NULL,";
                    else
                        SqlStr += id_Honoraire.ToString() + ",";

                    // Prem_Consult uses the plain invariant ToString, which includes a time; the
                    // dd/mm/yyyy format then drops the time. The last column, Honoraire, is always
                    // written as 0.
                    SqlStr += "\"" + EscapeSql(Motif_1) + "\", \"" + EscapeSql(Motif_2) + "\", " + (Derniere_MAJ == new DateTime() ? "NULL" : "FORMAT(#" + Derniere_MAJ.ToString("d", CultureInfo.InvariantCulture) + "#,\"dd/mm/yyyy\")") + ", \"" +
                        EscapeSql(FicheMedicale) + "\",\"" + EscapeSql(Biodynamics) + "\",\"" + EscapeSql(HE) + "\",\"" + EscapeSql(Kinergetique) + "\",\"" + EscapeSql(FICHE_SUPPL_1) + "\",\"" +
                        EscapeSql(FICHE_SUPPL_2) + "\",\"" + EscapeSql(FICHE_SUPPL_3) + "\",\"" + EscapeSql(FICHE_SUPPL_4) + "\",\"" + EscapeSql(rdvRemarques) + "\"," + Mauvais_Payeur + "," + Dette_Patient + ",FORMAT(#" + dtPrem_Consult.ToString(CultureInfo.InvariantCulture) + "#,\"dd/mm/yyyy\"),0);";

                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(SqlStr);

                    frame.pb_ProgressBar.Invoke(PerformStep);
                }

                frame.tb_Log.Invoke(Log, " OK\r\n\r\n");

                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, "Selection des rendez-vous... ");

                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, 2, 0, 1, 0);

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);

                Results.Clear();

                SqlManager.DbPath = vPathBdSource;
                nb = SqlManager.ExecuteSql("SELECT * FROM RendezVous;",
                    ref Results);

                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, " " + nb.ToString() + " entées.\r\n");
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 0, 0);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 1, 0);
                frame.tb_Log.Invoke(Log, "Ajout des rendez-vous dans la nouvelle base de données...");

                foreach (DataRow Row in Results.Tables[0].Rows)
                {
                    // Appointment columns are read without DBNull checks, so a NULL in any of them
                    // throws InvalidCastException, and the outer handler ends the run.
                    int id_RendezVous = (int)Row["id_RendezVous"];
                    int id_Patient = (int)Row["id_Patient"];
                    bool came_to_rdv = (bool)Row["came_to_rdv"];
                    bool a_paye = (bool)Row["a_paye"];
                    DateTime DateRendezVous = (DateTime)Row["DateRendezVous"];
                    DateTime HeureDepart = (DateTime)Row["HeureDepart"];
                    DateTime HeureFin = (DateTime)Row["HeureFin"];
                    // Debut and Fin take the calendar day from DateRendezVous and only the time of
                    // day from HeureDepart and HeureFin, dropping milliseconds. A day D with a
                    // start of 14:30:00 and an end of 15:15:00 gives D 14:30:00 and D 15:15:00.
                    DateTime Debut = new DateTime(DateRendezVous.Year, DateRendezVous.Month, DateRendezVous.Day,
                        HeureDepart.Hour, HeureDepart.Minute, HeureDepart.Second, 0);
                    DateTime Fin = new DateTime(DateRendezVous.Year, DateRendezVous.Month, DateRendezVous.Day,
                        HeureFin.Hour, HeureFin.Minute, HeureFin.Second, 0);

                    string Titre = "";
                    // One extra source query per appointment fetches the patient's name, and Titre
                    // takes Nom from it. If no patient has that id, Rows[0] throws
                    // IndexOutOfRangeException and the outer handler ends the run. DbPath must
                    // then be set back to the target before the insert.
                    DataSet Patient = new DataSet();
                    SqlManager.DbPath = vPathBdSource;
                    SqlManager.ExecuteSql("SELECT Nom, Prenom FROM Patient WHERE id_Patient = " + id_Patient.ToString() + ";",
                        ref Patient);
                    Titre = (string)Patient.Tables[0].Rows[0]["Nom"];

                    string Message = "";

                    // In Access format strings, hh is the hour and nn the minute, so Debut and Fin
                    // are stored as day/month/year hour:minute text, without seconds.
                    SqlStr = "INSERT INTO RendezVous (id_Rdv, id_Patient, came_to_rdv,a_paye, Debut, Fin, Titre, Message) VALUES(" +
                        id_RendezVous.ToString() + "," + id_Patient.ToString() + "," + came_to_rdv.ToString() +
                        "," + a_paye.ToString() + ",FORMAT(#" + Debut.ToString(CultureInfo.InvariantCulture) + "#,\"dd/mm/yyyy hh:nn\"),FORMAT(#" + Fin.ToString(CultureInfo.InvariantCulture) + "#, \"dd/mm/yyyy hh:nn\"), \"" +
                        EscapeSql(Titre) + "\",\"" + EscapeSql(Message) + "\");";

                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(SqlStr);

                    frame.pb_ProgressBar.Invoke(PerformStep);
                }

                frame.tb_Log.Invoke(Log, " OK\r\n\r\n");

                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, "Selection des prescriptions... ");

                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, 2, 0, 1, 0);

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);

                Results.Clear();

                SqlManager.DbPath = vPathBdSource;
                nb = SqlManager.ExecuteSql("SELECT * FROM Prescription;",
                    ref Results);

                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, " " + nb.ToString() + " entées.\r\n");
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 0, 0);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 1, 0);
                frame.tb_Log.Invoke(Log, "Ajout des prescriptions dans la nouvelle base de données...");

                foreach (DataRow Row in Results.Tables[0].Rows)
                {
                    // All four prescription fields are read without DBNull checks; a NULL date or
                    // remark fails on its cast and ends the run through the outer handler.
                    int id_Patient = (int)Row["id_Patient"];
                    int id_medicament = (int)Row["id_Medicament"];
                    DateTime Date_P = (DateTime)Row["Date_P"];
                    string Rmq = (string)Row["Rmq"];

                    // Date_P goes through the same month/day/year literal and dd/mm/yyyy FORMAT as
                    // the patient dates; its time part is dropped.
                    SqlStr = "INSERT INTO Prescription (id_Patient, id_Medicament, Date_P, Rmq) VALUES(" +
                        id_Patient.ToString() + "," + id_medicament.ToString() + ",FORMAT(#" + Date_P.ToString(CultureInfo.InvariantCulture) +
                        "#,\"dd/mm/yyyy\"),\"" + EscapeSql(Rmq) + "\");";

                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(SqlStr);

                    frame.pb_ProgressBar.Invoke(PerformStep);
                }

                frame.tb_Log.Invoke(Log, " OK\r\n\r\n");

                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, "Selection des photos... ");

                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, 2, 0, 1, 0);

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);

                Results.Clear();

                SqlManager.DbPath = vPathBdSource;
                nb = SqlManager.ExecuteSql("SELECT * FROM Photo;",
                    ref Results);

                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, " " + nb.ToString() + " entées.\r\n");
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb, 0, 0, 0);
                // Each photo advances the bar five times: after the procedure is prepared, after
                // the full image, after the thumbnail, after the remark and after the insert. That
                // is why the maximum is nb * 5.
                frame.pb_ProgressBar.Invoke(SetupProgressBar, nb * 5, 0, 1, 0);
                frame.tb_Log.Invoke(Log, "Ajout des photos dans la nouvelle base de données...");

                // Photos have their own try/catch. The first exception logs ERREUR and skips the
                // remaining photos, but the final completion message is still logged.
                try
                {
                    foreach (DataRow Row in Results.Tables[0].Rows)
                    {
                        int id_Photo = (int)Row["id_Photo"];
                        int id_Patient = (int)Row["id_Patient"];
                        // The picture itself is loaded from the file named by Path, not read from
                        // the source row.
                        string Path = (string)Row["Path"];
                        string Remarques = "";
                        if (!Row["Remarques"].Equals(DBNull.Value))
                            Remarques = (string)Row["Remarques"];

                        MemoryStream Stream = new MemoryStream();

                        // OleDb binds parameters by position, so the Add calls below pass _ID,
                        // _Pic, _Thumb and _Rmq in that order. _ID receives the patient id.
                        SqlManager.DbPath = vPathBdTarget;
                        SqlManager.PrepareProcedure("INSERT_Photo", false);
                        SqlManager.Parameters.Add("[_ID]", System.Data.OleDb.OleDbType.Integer).Value = id_Patient;

                        frame.pb_ProgressBar.Invoke(PerformStep);

                        // The stored picture is scaled to a third of its width and height with
                        // integer division, so 3000x2000 becomes 1000x666. Disposing the original
                        // releases the file it was loaded from. A side shorter than 3 pixels gives
                        // a zero size, and Bitmap throws ArgumentException.
                        System.Drawing.Image img = new System.Drawing.Bitmap(Path);
                        System.Drawing.Image previous = img;
                        img = new System.Drawing.Bitmap(img, new System.Drawing.Size(img.Width / 3, img.Height / 3));
                        previous.Dispose();
                        img.Save(Stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                        SqlManager.Parameters.Add("[_Pic]", System.Data.OleDb.OleDbType.Binary).Value = Stream.ToArray();
                        frame.pb_ProgressBar.Invoke(PerformStep);

                        // The thumbnail is drawn from the already reduced image and forced to
                        // 100x100, so non-square pictures are stretched.
                        previous = img;
                        img = new System.Drawing.Bitmap(img, new System.Drawing.Size(100, 100));
                        previous.Dispose();
                        // A fresh stream is needed because the first one already holds the full
                        // JPEG; saving into it again would append the thumbnail bytes to those of
                        // the picture.
                        Stream = new MemoryStream();
                        img.Save(Stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                        img.Dispose();
                        SqlManager.Parameters.Add("[_Thumb]", System.Data.OleDb.OleDbType.Binary).Value = Stream.ToArray();
                        frame.pb_ProgressBar.Invoke(PerformStep);

                        // A NULL remark arrives here as an empty string, because of the fallback
                        // above.
                        SqlManager.Parameters.Add("[_Rmq]", System.Data.OleDb.OleDbType.Variant).Value = Remarques;
                        frame.pb_ProgressBar.Invoke(PerformStep);

                        // New_Id is passed by reference for ExecuteNonQueryProcedure to fill.
                        object New_Id = 0;
                        SqlManager.ExecuteNonQueryProcedure(ref New_Id);
                        // Clearing after each execution leaves the parameter list empty, so the
                        // next photo adds exactly its own four values.
                        SqlManager.Parameters.Clear();

                        frame.pb_ProgressBar.Invoke(PerformStep);
                    }

                    frame.tb_Log.Invoke(Log, " OK\r\n\r\n");

                }
                catch (Exception ex)
                {
                    // Logs the message on its own line; the section's OK is not written, but
                    // execution continues to the completion message.
                    frame.tb_Log.Invoke(Log, " ERREUR: " + ex.Message + "\r\n");
                }

                frame.tb_Log.Invoke(Log, "\r\nCREATION DE LA NOUVELLE BD TERMINEE...");
            }
            catch (Exception ex)
            {
                // Catches failures from every section except the photo loop, including casts of
                // NULL values and missing source rows, and logs them after whatever was written
                // last.
                frame.tb_Log.Invoke(Log, " ERREUR (" + ex.Message + ")");
            }
        }
        /// <summary>
        /// Doubles every double quote, so a value stays a single literal inside the double quotes
        /// the INSERT texts put around it: 5" tube becomes 5"" tube. Other characters pass through
        /// unchanged. Null is returned as is, and string concatenation then leaves nothing between
        /// the quotes.
        /// </summary>
        private static string EscapeSql(string _Value)
        {
            if (_Value == null)
                return _Value;
            return _Value.Replace("\"", "\"\"");
        }
        /// <summary>
        /// Like the other Gui* methods, this touches the controls directly, so it must run on the
        /// form's thread, for example through Control.Invoke.
        /// </summary>
        private void GuiLogAndProgressBar(string _ToLog, ProgressBarStyle _Style)
        {
            frame.tb_Log.Text += _ToLog;
            frame.pb_ProgressBar.Style = _Style;
        }
        /// <summary>
        /// Advances the bar by its current Step, which GuiSetupProgressBar sets; with Step 0 the
        /// call would not move the bar.
        /// </summary>
        private void GuiPerformStep()
        {
            frame.pb_ProgressBar.PerformStep();
        }
        /// <summary>
        /// Appends without a separator; callers supply their own spaces and \r\n, so a section's
        /// heading, count and OK share lines.
        /// </summary>
        private void GuiLog(string _ToLog)
        {
            frame.tb_Log.Text += _ToLog;
        }
        /// <summary>
        /// Value is assigned before the range changes. Every call in Process passes Value 0 and
        /// Minimum 0, which is always inside the current range; a Value above the old Maximum would
        /// throw ArgumentOutOfRangeException before Maximum could be raised.
        /// </summary>
        private void GuiSetupProgressBar(int _Maximum, int _Minimum, int _Step, int _Value)
        {
            frame.pb_ProgressBar.Value = _Value;
            frame.pb_ProgressBar.Maximum = _Maximum;
            frame.pb_ProgressBar.Minimum = _Minimum;
            frame.pb_ProgressBar.Step = _Step;
        }

        /// <summary>
        /// Source database path; Process assigns it to SqlManager.DbPath before every read.
        /// </summary>
        public string PathDB1
        {
            get { return vPathBdSource; }
            set { vPathBdSource = value; }
        }

        /// <summary>
        /// Target database path; Process assigns it to SqlManager.DbPath before every insert and
        /// photo procedure.
        /// </summary>
        public string PathDB2
        {
            get { return vPathBdTarget; }
            set { vPathBdTarget = value; }
        }
        public fr_Main GUI
        {
            get { return frame; }
            set { frame = value; }
        }
        /// <summary>
        /// Both paths start empty and are expected to be set through PathDB1 and PathDB2 before
        /// Process runs.
        /// </summary>
        string vPathBdSource = "";
        string vPathBdTarget = "";

        /// <summary>
        /// One OleDbSql object is shared by every read and write. Process sets DbPath on it before
        /// each call, so the database a call uses is the one from the most recent assignment.
        /// </summary>
        Utils.DataBase.OleDbSql SqlManager = new Utils.DataBase.OleDbSql(PhoenixDLL.Class.Options.GetInstance().Path);
    }
}
