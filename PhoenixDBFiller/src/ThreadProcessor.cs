/*
 * Copies the rows of nine tables, one table after another, from a source Access database into a
 * target database, and reports each stage on a form's log box and progress bar. Process reads a
 * table with SELECT *, turns each row into values, gives NULL columns a default, and writes one
 * INSERT per row. Before every call it points the single shared OleDbSql at the source or the
 * target by setting DbPath. Photo rows are reloaded from image files and inserted through the
 * INSERT_Photo procedure with a 100 by 100 thumbnail. All control updates go through delegates
 * passed to Control.Invoke, and callers must set PathDB1, PathDB2 and GUI before calling Process.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using Utils.DataBase;
using PhoenixDLL.Class;
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;

namespace PhoenixDBFiller

{   
    /// <summary>
    /// Holds the state of one copy run: the two database paths, the form to report to, one OleDbSql
    /// used for both databases, and the delegates handed to Invoke.
    /// </summary>
    class ThreadProcessor
    {
        /// <summary>
        /// Source database path, set through PathDB1; every SELECT runs against it.
        /// </summary>
        private string vPathBdSource ="";
        /// <summary>
        /// Target database path, set through PathDB2; every INSERT and the photo procedure run
        /// against it.
        /// </summary>
        private string vPathBdTarget ="";
        /// <summary>
        /// The only database connection object. It is built from the configured options path when
        /// the instance is created, and Process moves it between source and target by reassigning
        /// DbPath before each call.
        /// </summary>
        private OleDbSql SqlManager = new OleDbSql(Options.GetInstance().Path);
        /// <summary>
        /// Form whose tb_Log and pb_ProgressBar receive all output; set through GUI, and a null
        /// form makes Process fail at its first Invoke.
        /// </summary>
        private fr_Main frame;
        /// <summary>
        /// Handlers for Invoke. Each section of Process builds a fresh one, all bound to the same
        /// methods of this instance.
        /// </summary>
        private GuiPerformStepHandler PerformStep;
        private GuiLogHandler Log;
        private GuiSetupProgressBarHandler SetupProgressBar;
       
        /// <summary>
        /// PathDB1, PathDB2 and GUI must be set before this runs. The first exception ends the
        /// whole run: tables already copied stay in the target, later tables are never read, and
        /// the only trace is the message added to the log.
        /// </summary>
        public void Process()
        {
            try
            {
                //****TYPE MEDICAMENT*****
                //texte du growl
                Log = new GuiLogHandler(GuiLog);
                // Control.Invoke runs GuiLog on the thread that created the text box and waits for
                // it to finish. The text has no line break, so the row count logged next ends up
                // on the same line.
                frame.tb_Log.Invoke(Log, new object[] { "Selection des types de médicaments... " });
                //Étape concernant la barre de progression
                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                // Maximum 2, minimum 0, step 1, value 0: a two-step bar, one step before the
                // SELECT and one after it, so it is full once the table has been read.
                frame.pb_ProgressBar.Invoke(SetupProgressBar,new object[]{2,0,1,0});

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                // First of the two read steps; the bar is now at 1 of 2.
                frame.pb_ProgressBar.Invoke(PerformStep);
                //récupère les données
                DataSet dataSet = new DataSet();
                // The SELECT has to run against the source, and the previous section left DbPath
                // on the target, so it is reset here in every section.
                SqlManager.DbPath = vPathBdSource;
                // nbLigne takes the row count returned by ExecuteSql; the log line and the size of
                // the bar for the insert phase both depend on it.
                int nbLigne = SqlManager.ExecuteSql("SELECT * FROM Type_Medicament;",out dataSet);
                frame.pb_ProgressBar.Invoke(PerformStep);
                // With 12 rows the log reads "Selection des types de médicaments...  12 entées."
                // followed by a line break.
                frame.tb_Log.Invoke(Log,new object[]{" " + nbLigne + " entées.\r\n"});

                // The first call sets the value to 0 and the maximum to the row count with step 0.
                // The second call sets step 1, so each PerformStep in the loop moves the bar by
                // one row. With 12 rows, the bar is full after the twelfth insert.
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne,0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne,0,1,0 });

                frame.tb_Log.Invoke(Log, new object[] { "Ajout des médicaments dans la nouvelle base de données..." });

                //Recupère les valeurs
                foreach(DataRow singleRow in dataSet.Tables[0].Rows)
                {
                    // ID_Type is cast without a NULL check, so a NULL key ends the whole run with
                    // an InvalidCastException.
                    int id_Type = (int)singleRow["ID_Type"];
                    if(!singleRow["Type"].Equals(DBNull.Value))
                    {
                        int type = (int)singleRow["id_Type"];
                    }
                    // A NULL Prix becomes an empty string. A non-null Prix must be text, because
                    // it is cast to String.
                    String prix = "";
                    if(!singleRow["Prix"].Equals(DBNull.Value))
                    {
                        prix = (String)singleRow["Prix"];
                    }
                    String nom = "";
                    if(!singleRow["Nom"].Equals(DBNull.Value))
                    {
                        nom = (String)singleRow["Nom"];
                    }
                    // Prix goes into the target's Rmq column and Nom into its Type column. Both
                    // are double-quoted string literals, and EscapeSql doubles any quote inside
                    // them so the literal cannot be cut short.
                    String query = "INSERT INTO Type_Medicament (ID_Type, Rmq, Type) VALUES(" +id_Type + ",\"" + EscapeSql(prix) + "\",\"" + EscapeSql(nom) + "\");";
                    // Switched to the target for each row, because the SELECT above left DbPath on
                    // the source.
                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(query);
                    // One step per inserted row, matching the maximum of nbLigne set above.
                    frame.pb_ProgressBar.Invoke(PerformStep);

                }

                // Ends the "Ajout..." line and adds a blank line before the next section.
                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });


                //****MEDICAMENT*****
                //texte du growl
                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, new object[] { "Selection des médicaments... " });
                //Étape concernant la barre de progression
                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);
                //récupère les données
                dataSet.Clear();
                SqlManager.DbPath = vPathBdSource;
                // ExecuteSql hands back a new DataSet through the out parameter, so Tables[0]
                // below is the Medicament result.
                nbLigne = SqlManager.ExecuteSql("SELECT * FROM Medicament;", out dataSet);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nbLigne + " entées.\r\n" });

                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne, 0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne, 0, 1, 0 });

                frame.tb_Log.Invoke(Log, new object[] { "Ajout des médicaments dans la nouvelle base de données..." });

                //Recupère les valeurs
                foreach (DataRow singleRow in dataSet.Tables[0].Rows)
                {
                    int id_Medicament = (int)singleRow["id_Honoraire"];
                    // -1 marks a NULL type; at the INSERT it is written as the SQL keyword NULL
                    // instead of a number.
                    int id_Type = -1;
                    if (!singleRow["Type"].Equals(DBNull.Value))
                    {
                        id_Type = (int)singleRow["id_Type"];
                    }
                    // Prix is cast to short, so the source column must hold Int16 values; any
                    // other numeric type throws and ends the run.
                    short prix = 0;
                    if (!singleRow["Prix"].Equals(DBNull.Value))
                    {
                        prix = (short)singleRow["Prix"];
                    }
                    String nom = "";
                    if (!singleRow["Nom"].Equals(DBNull.Value))
                    {
                        nom = (String)singleRow["Nom"];
                    }
                    // The short price is written as quoted text into Rmq, so 35 becomes "35"; the
                    // id_Type of -1 becomes NULL.
                    String query = "INSERT INTO Medicament (id_Medicament, id_Type, Rmq, Nom) VALUES(" + id_Medicament + "," + (id_Type == -1 ? "NULL" : id_Type.ToString()) + ",\"" + prix + "\",\"" + EscapeSql(nom) + "\");";
                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(query);
                    frame.pb_ProgressBar.Invoke(PerformStep);

                }

                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });


                //*****REPUTATION*****
                //texte du growl
                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, new object[] { "Selection des réputations... " });
                //Étape concernant la barre de progression
                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);
                //récupère les données
                dataSet.Clear();
                SqlManager.DbPath = vPathBdSource;
                nbLigne = SqlManager.ExecuteSql("SELECT * FROM Reputation;", out dataSet);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nbLigne + " entées.\r\n" });

                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne, 0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne, 0, 1, 0 });

                frame.tb_Log.Invoke(Log, new object[] { "Ajout des réputations dans la nouvelle base de données..." });

                //Recupère les valeurs
                foreach (DataRow singleRow in dataSet.Tables[0].Rows)
                {
                    // The key is copied as is, so target rows keep the same ids as the source.
                    int id_Reputation = (int)singleRow["id_Reputation"];
                    String Label = "";
                    if (!singleRow["Label"].Equals(DBNull.Value))
                    {
                        Label = (String)singleRow["Label"];
                    }

                    // A NULL label is inserted as an empty quoted string, not as NULL.
                    String query = "INSERT INTO Reputation (id_Reputation, Label) VALUES(" + id_Reputation + ",\"" + EscapeSql(Label) + "\");";
                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(query);
                    frame.pb_ProgressBar.Invoke(PerformStep);

                }
                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });

                //****HONORAIRE*****
                //texte du growl
                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, new object[] { "Selection des honoraires... " });
                //Étape concernant la barre de progression
                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);
                //récupère les données
                dataSet.Clear();
                SqlManager.DbPath = vPathBdSource;
                nbLigne = SqlManager.ExecuteSql("SELECT * FROM Honoraire;", out dataSet);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nbLigne + " entées.\r\n" });

                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne, 0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne, 0, 1, 0 });

                frame.tb_Log.Invoke(Log, new object[] { "Ajout des honoraires dans la nouvelle base de données..." });

                //Recupère les valeurs
                foreach (DataRow singleRow in dataSet.Tables[0].Rows)
                {
                    int id_Honoraire = (int)singleRow["id_Honoraire"];

                    String type = "";
                    if (!singleRow["Type"].Equals(DBNull.Value))
                    {
                        type = (String)singleRow["Type"];
                    }
                    short Prix = 0;
                    if (!singleRow["Prix"].Equals(DBNull.Value))
                    {
                        Prix = (short)singleRow["Prix"];
                    }
                    // Prix is written unquoted as a number, unlike the Medicament section; a NULL
                    // price becomes 0.
                    String query = "INSERT INTO Honoraire (id_Honoraire, Type, Prix) VALUES(" + id_Honoraire + ",\"" + EscapeSql(type) + "\"," + Prix + ");";
                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(query);
                    frame.pb_ProgressBar.Invoke(PerformStep);

                }

                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });

                //*****MEDECIN*****
                //texte du growl
                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, new object[] { "Selection des médecins... " });
                //Étape concernant la barre de progression
                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);
                //récupère les données
                dataSet.Clear();
                SqlManager.DbPath = vPathBdSource;
                nbLigne = SqlManager.ExecuteSql("SELECT * FROM Medecin;", out dataSet);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nbLigne + " entées.\r\n" });

                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne, 0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne, 0, 1, 0 });

                frame.tb_Log.Invoke(Log, new object[] { "Ajout des médecins dans la nouvelle base de données..." });

                //Recupère les valeurs
                foreach (DataRow singleRow in dataSet.Tables[0].Rows)
                {
                    int id_Medecin = (int)singleRow["id_medecin"];
                    // Text columns of Medecin default to a single space when NULL, whereas the
                    // other tables use an empty string.
                    String Nom = " ";
                    if (!singleRow["Nom"].Equals(DBNull.Value))
                    {
                        Nom = (String)singleRow["Nom"];
                    }
                    String Prenom = " ";
                    if (!singleRow["Prenom"].Equals(DBNull.Value))
                    {
                        Prenom = (String)singleRow["Prenom"];
                    }
                    String Adresse = " ";
                    if (!singleRow["Adresse"].Equals(DBNull.Value))
                    {
                        Adresse = (String)singleRow["Adresse"];
                    }
                    String Ville = " ";
                    if (!singleRow["Ville"].Equals(DBNull.Value))
                    {
                        Ville = (String)singleRow["Ville"];
                    }
                    String CodePostal = " ";
                    if (!singleRow["CodePostal"].Equals(DBNull.Value))
                    {
                        CodePostal = (String)singleRow["CodePostal"];
                    }
                    String Tel = " ";
                    if (!singleRow["Telephone"].Equals(DBNull.Value))
                    {
                        Tel = (String)singleRow["Telephone"];
                    }
                    String Fax = " ";
                    if (!singleRow["Fax"].Equals(DBNull.Value))
                    {
                        Fax = (String)singleRow["Fax"];
                    }
                    // Both flags default to true when the source holds NULL.
                    bool homeopathe = true;
                    if (!singleRow["Homeopathe"].Equals(DBNull.Value))
                    {
                        homeopathe = (bool)singleRow["Homeopathe"];
                    }
                    bool medecinTraitant = true;
                    if (!singleRow["MedecinTraitant"].Equals(DBNull.Value))
                    {
                        medecinTraitant = (bool)singleRow["MedecinTraitant"];
                    }


                    // A bool is concatenated as the bare word True or False, which Access SQL
                    // accepts as a boolean literal.
                    String query = "INSERT INTO Medecin (id_medecin, Nom, Prenom, Adresse, Ville, CodePostal, Telephone, Fax, Homeopathe, MedecinTraitant) VALUES(" + id_Medecin + ",\"" + EscapeSql(Nom) + "\",\"" + EscapeSql(Prenom) + "\",\"" + EscapeSql(Adresse) + "\",\"" + EscapeSql(Ville) + "\",\"" + EscapeSql(CodePostal) + "\",\"" + EscapeSql(Tel) + "\",\"" + EscapeSql(Fax) + "\"," + homeopathe + "," + medecinTraitant + ")";
                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(query);
                    frame.pb_ProgressBar.Invoke(PerformStep);

                }

                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });


                //****PATIENT****
                //texte du growl
                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, new object[] { "Selection des patients... " });
                //Étape concernant la barre de progression
                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);
                //récupère les données
                dataSet.Clear();
                SqlManager.DbPath = vPathBdSource;
                nbLigne = SqlManager.ExecuteSql("SELECT * FROM PATIENT;", out dataSet);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nbLigne + " entées.\r\n" });

                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne, 0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne, 0, 1, 0 });

                frame.tb_Log.Invoke(Log, new object[] { "Ajout des patients dans la nouvelle base de données..." });

                //Recupère les valeurs
                foreach (DataRow singleRow in dataSet.Tables[0].Rows)
                {
                    // Patient id is copied unchanged; like every other unchecked cast here, a NULL
                    // in it ends the run.
                    int id_Patient = (int)singleRow["id_Patient"];

                    String nom = "";
                    if (!singleRow["Nom"].Equals(DBNull.Value))
                    {
                        nom = (String)singleRow["Nom"];
                    }
                    String prenom = "";
                    if (!singleRow["Prenom"].Equals(DBNull.Value))
                    {
                        prenom = (String)singleRow["Prenom"];
                    }
                    String lieuNaissance = "";
                    if (!singleRow["Lieu_Naissance"].Equals(DBNull.Value))
                    {
                        lieuNaissance = (String)singleRow["Lieu_Naissance"];
                    }
                    // A NULL birth date stays default(DateTime), 01/01/0001, and is written as
                    // NULL.
                    DateTime dateNaissance = new DateTime();
                    if (!singleRow["DateNaissance"].Equals(DBNull.Value))
                    {
                        dateNaissance = (DateTime)singleRow["DateNaissance"];
                    }
                    String adresse = "";
                    if (!singleRow["Adresse"].Equals(DBNull.Value))
                    {
                        adresse = (String)singleRow["Adresse"];
                    }
                    String CodePostal = "";
                    if (!singleRow["Code_Postal"].Equals(DBNull.Value))
                    {
                        CodePostal = (String)singleRow["Code_Postal"];
                    }
                    String profession = "";
                    if (!singleRow["Profession"].Equals(DBNull.Value))
                    {
                        profession = (String)singleRow["Profession"];
                    }
                    String ville = "";
                    if (!singleRow["Ville"].Equals(DBNull.Value))
                    {
                        ville = (String)singleRow["Ville"];
                    }
                    String telPrive = "";
                    if (!singleRow["Telephone_Prive"].Equals(DBNull.Value))
                    {
                        telPrive = (String)singleRow["Telephone_Prive"];
                    }
                    String telPro = "";
                    if (!singleRow["Telephone_Professionel"].Equals(DBNull.Value))
                    {
                        telPro = (String)singleRow["Telephone_Professionel"];
                    }
                    String sexe = "";
                    if (!singleRow["Sexe"].Equals(DBNull.Value))
                    {
                        sexe = (String)singleRow["Sexe"];
                    }
                    String mail = "";
                    if (!singleRow["Mail"].Equals(DBNull.Value))
                    {
                        mail = (String)singleRow["Mail"];
                    }
                    // -1 marks a NULL foreign key; the four checks after the first part of the
                    // query turn it into NULL.
                    int id_Reputation = -1;
                    if(!singleRow["id_Reputation"].Equals(DBNull.Value))
                    {
                        id_Reputation = (int)singleRow["id_Reputation"];
                    }
                    int id_Homeopathe = -1;
                    if(!singleRow["id_Homeopathe"].Equals(DBNull.Value))
                    {
                        id_Homeopathe = (int)singleRow["id_Homeopathe"];
                    }
                    int id_Medecin = -1;
                    if(!singleRow["id_Medecin"].Equals(DBNull.Value))
                    {
                        id_Medecin = (int)singleRow["id_Medecin"];
                    }
                    int id_honoraire = -1;
                    // Reading a column the row does not have throws ArgumentException, and a
                    // non-integer value throws InvalidCastException. Either way the key falls back
                    // to -1 and is inserted as NULL, so a source without id_honoraire still
                    // copies.
                    try
                    {
                        if(!singleRow["id_honoraire"].Equals(DBNull.Value))
                        {
                            id_honoraire = (int)singleRow["id_honoraire"];
                        }
                    }catch(Exception)
                    {
                        id_honoraire = -1;
                    }
                    
                    String motif1 = "";
                    if (!singleRow["Motif_1"].Equals(DBNull.Value))
                    {
                        motif1 = (String)singleRow["Motif_1"];
                    }
                    String motif2 = "";
                    if (!singleRow["Motif_2"].Equals(DBNull.Value))
                    {
                        motif2 = (String)singleRow["Motif_2"];
                    }
                    // Same convention as the birth date: when Derniere_MAJ is NULL, the default
                    // value remains and is written as NULL.
                    DateTime dateMaj = new DateTime();
                    if (!singleRow["Derniere_MAJ"].Equals(DBNull.Value))
                    {
                        dateMaj = (DateTime)singleRow["Derniere_MAJ"];
                    }
                    String ficheMedicale = "";
                    if (!singleRow["FicheMedicale"].Equals(DBNull.Value))
                    {
                        ficheMedicale =(String)singleRow["FicheMedicale"];
                    }
                    String biodyn = "";
                    if (!singleRow["Biodynamics"].Equals(DBNull.Value))
                    {
                        biodyn = (String)singleRow["Biodynamics"];
                    }
                    String he = "";
                    if (!singleRow["HE"].Equals(DBNull.Value))
                    {
                        he = (String)singleRow["HE"];
                    }
                    String kinergie = "";
                    if (!singleRow["Kinergetique"].Equals(DBNull.Value))
                    {
                        kinergie = (String)singleRow["Kinergetique"];
                    }
                    String f1 = "";
                    if (!singleRow["FICHE_SUPPL_1"].Equals(DBNull.Value))
                    {
                        f1 = (String)singleRow["FICHE_SUPPL_1"];
                    }
                    String f2 = "";
                    if (!singleRow["FICHE_SUPPL_2"].Equals(DBNull.Value))
                    {
                        f2 = (String)singleRow["FICHE_SUPPL_2"];
                    }
                    String f3 = "";
                    if (!singleRow["FICHE_SUPPL_3"].Equals(DBNull.Value))
                    {
                        f3 = (String)singleRow["FICHE_SUPPL_3"];
                    }
                    String f4 = "";
                    if (!singleRow["FICHE_SUPPL_4"].Equals(DBNull.Value))
                    {
                        f4 = (String)singleRow["FICHE_SUPPL_4"];
                    }
                    String rdvRemarques = "";
                    if (!singleRow["rdvRemarques"].Equals(DBNull.Value))
                    {
                        rdvRemarques = (String)singleRow["rdvRemarques"];
                    }
                    // A NULL bad-payer flag counts as false.
                    bool mauvaisPayeur = false;
                    if (!singleRow["Mauvais_Payeur"].Equals(DBNull.Value))
                    {
                        mauvaisPayeur = (bool)singleRow["Mauvais_Payeur"];
                    }
                    // A NULL first consultation is replaced by today's date at midnight, so such a
                    // column never reaches the target as NULL.
                    DateTime dateCons = DateTime.Today;
                    if (!singleRow["Prem_Consult"].Equals(DBNull.Value))
                    {
                        dateCons = (DateTime)singleRow["Prem_Consult"];
                    }

                    int dette = 0;
                    // Same fallback as id_honoraire: a missing column or a non-int value gives a
                    // debt of 0.
                    try
                    {
                        if(!singleRow["Dette_Patient"].Equals(DBNull.Value))
                        {
                            dette = (int)singleRow["Dette_Patient"];
                        }
                        
                    }catch(Exception)
                    {
                        dette = 0;
                    }
                   
                    

                    // The column list and the values must stay in the same order: the four foreign
                    // keys follow Mail in the order Reputation, Homeopathe, Medecin, honoraire,
                    // and the values appended below use that same order. Dates are written in the
                    // invariant culture, month first, as Access reads a #...# date literal.
                    String query = "INSERT INTO Patient ( id_Patient,Nom, Prenom, Lieu_Naissance, DateNaissance, Adresse, Code_Postal, Profession, Ville, Telephone_Prive, Telephone_Professionel, Sexe, Mail, id_Reputation, id_Homeopathe,id_Medecin,id_honoraire,  Motif_1, Motif_2, Derniere_MAJ, FicheMedicale, Biodynamics, HE, Kinergetique, FICHE_SUPPL_1, FICHE_SUPPL_2, FICHE_SUPPL_3, FICHE_SUPPL_4, rdvRemarques, Mauvais_Payeur, Dette_Patient,Prem_Consult, Honoraire) " +
                            "VALUES (" + id_Patient+ ",\"" + EscapeSql(nom) + "\", \"" + EscapeSql(prenom) + "\", \"" + EscapeSql(lieuNaissance) + "\", " + (dateNaissance == new DateTime() ? "NULL" : "FORMAT(#" + dateNaissance.ToString("d", CultureInfo.InvariantCulture) + "#,\"dd/mm/yyyy\")") + ", \"" +
                            EscapeSql(adresse) + "\", \"" + EscapeSql(CodePostal) + "\", \"" + EscapeSql(profession) + "\", \"" + EscapeSql(ville) + "\", \"" + EscapeSql(telPrive) + "\", \"" + EscapeSql(telPro)
                            + "\", \"" + EscapeSql(sexe) + "\", \"" + EscapeSql(mail) + "\", ";
                    // Each branch appends the value and a trailing comma, so the four keys end in
                    // "NULL," or "n," before the motif text that follows.
                    if (id_Reputation == -1)
                    {
                        query += "NULL,";
                    }
                    else
                    {
                        query += id_Reputation + ",";
                    }
                    if (id_Homeopathe == -1)
                    {
                        query += "NULL,";
                    }
                    else
                    {
                        query += id_Homeopathe + ",";
                    }
                    if (id_Medecin == -1)
                    {
                        query += "NULL,";
                    }
                    else
                    {
                        query += id_Medecin + ",";
                    }
                    if (id_honoraire == -1)
                    {
                        query += "NULL,";
                    }
                    else
                    {
                        query += id_honoraire + ",";
                    }

                    // Prem_Consult is written with DateTime.ToString, so it includes the time of
                    // day, unlike the other two dates. The final Honoraire column is
                    // always written as 0.
                    query += "\"" + EscapeSql(motif1) + "\", \"" + EscapeSql(motif2) + "\", " + (dateMaj == new DateTime() ? "NULL" : "FORMAT(#" + dateMaj.ToString("d", CultureInfo.InvariantCulture) + "#,\"dd/mm/yyyy\")") + ", \"" +
                        EscapeSql(ficheMedicale) + "\",\"" + EscapeSql(biodyn)
                        + "\",\"" + EscapeSql(he) + "\",\"" + EscapeSql(kinergie) + "\",\"" + EscapeSql(f1) + "\",\"" + EscapeSql(f2) + "\",\"" + EscapeSql(f3) + "\",\"" + EscapeSql(f4) + "\",\"" + EscapeSql(rdvRemarques) + "\"," + mauvaisPayeur
                        + "," + dette + ",FORMAT(#" + dateCons.ToString(CultureInfo.InvariantCulture) + "#,\"dd/mm/yyyy\"),0);";
                    // The target is selected only after the whole statement is built; building it
                    // does not touch the database.
                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(query);
                    // Advances one row out of the Patient count.
                    frame.pb_ProgressBar.Invoke(PerformStep);

                }

                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });

                //****RENDEZ-VOUS****
                //texte du growl
                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, new object[] { "Selection des rendez-vous... " });
                //Étape concernant la barre de progression
                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);
                //récupère les données
                dataSet.Clear();
                SqlManager.DbPath = vPathBdSource;
                // Each appointment below also triggers its own SELECT on Patient against the
                // source.
                nbLigne = SqlManager.ExecuteSql("SELECT * FROM RendezVous;", out dataSet);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nbLigne + " entées.\r\n" });

                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne, 0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne, 0, 1, 0 });

                frame.tb_Log.Invoke(Log, new object[] { "Ajout des rendez-vous dans la nouvelle base de données..." });

                //Recupère les valeurs
                foreach (DataRow singleRow in dataSet.Tables[0].Rows)
                {
                    // None of these appointment columns is checked for NULL, so a NULL key, flag
                    // or time ends the run at its cast.
                    int id_rdv = (int)singleRow["id_RendezVous"];

                    int id_patient = (int)singleRow["id_Patient"];
                    bool came_to_rdv = (bool)singleRow["came_to_rdv"];
                    

                    bool paye = (bool)singleRow["a_paye"];


                    DateTime dateRdv = (DateTime)singleRow["DateRendezVous"];
                    DateTime heureDepart = (DateTime)singleRow["HeureDepart"];
                    DateTime heureFin = (DateTime)singleRow["HeureFin"];
                    //Format HeurePatient
                    DateTime heureDebProcess = new DateTime(dateRdv.Year, dateRdv.Month, dateRdv.Day, heureDepart.Hour, heureDepart.Minute, heureDepart.Second, 0);
                    DateTime heureFinProcess = new DateTime(dateRdv.Year, dateRdv.Month, dateRdv.Day, heureFin.Hour, heureFin.Minute, heureFin.Second, 0);

                    //récupérer le nom du patient pour mettre un titre
                    String titre = "";
                    // One lookup per appointment. DbPath must go back to the source here, since
                    // the previous row left it on the target.
                    DataSet dataSetPatient = new DataSet();
                    SqlManager.DbPath = vPathBdSource;
                    SqlManager.ExecuteSql("SELECT Nom, Prenom FROM Patient WHERE id_Patient = " + id_patient + ";",out dataSetPatient);
                    // The title is the patient's Nom only. If no patient matches, Rows[0] throws
                    // and the whole run stops.
                    titre = (String)dataSetPatient.Tables[0].Rows[0]["Nom"];

                    // Message is always written as an empty string.
                    String message = ""; 

                    // ToString with the invariant culture gives month/day/year plus 24-hour time,
                    // for example 03/05/yyyy 14:30:15, which the #...# literal reads month first.
                    // FORMAT then produces day/month text with hours and minutes, since nn means
                    // minutes in Access.
                    String query = "INSERT INTO RendezVous (id_Rdv, id_Patient, came_to_rdv,a_paye, Debut, Fin, Titre, Message) VALUES(" + id_rdv + "," + 
                        id_patient + "," + came_to_rdv + "," + paye + ",FORMAT(#" + heureDebProcess.ToString(CultureInfo.InvariantCulture) +"#,\"dd/mm/yyyy hh:nn\"),FORMAT(#" 
                        + heureFinProcess.ToString(CultureInfo.InvariantCulture) + "#, \"dd/mm/yyyy hh:nn\"), \"" + EscapeSql(titre) + "\",\"" + EscapeSql(message) + "\");";
                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(query);
                    frame.pb_ProgressBar.Invoke(PerformStep);

                }

                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });


                //****PHOTO****
                //texte du growl
                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, new object[] { "Selection des photos... " });
                //Étape concernant la barre de progression
                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);
                //récupère les données
                dataSet.Clear();
                SqlManager.DbPath = vPathBdSource;
                nbLigne = SqlManager.ExecuteSql("SELECT * FROM Photo;", out dataSet);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nbLigne + " entées.\r\n" });

                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne, 0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne, 0, 1, 0 });

                frame.tb_Log.Invoke(Log, new object[] { "Ajout des photos dans la nouvelle base de données..." });

                //Recupère les valeurs
                foreach (DataRow singleRow in dataSet.Tables[0].Rows)
                {
                    int id_Photo = (int)singleRow["id_Photo"];
                    int id_Patient = (int)singleRow["id_Patient"];
                    // Path is cast outside the try block, so a NULL path throws
                    // InvalidCastException and ends the whole run instead of skipping the photo.
                    String path = (String)singleRow["Path"];
                    String remarques = "";
                    if(!singleRow["Remarques"].Equals(DBNull.Value))
                    {
                        remarques = (String)singleRow["Remarques"];
                    }
                    try
                    {
                        // new Bitmap throws ArgumentException when the file is missing or is not a
                        // readable image; the catch below then skips this photo.
                        Bitmap img = new Bitmap(path);
                        MemoryStream ms = new MemoryStream();
                        // The full picture is re-encoded as JPEG whatever its file format was, and
                        // pic gets those bytes.
                        img.Save(ms, ImageFormat.Jpeg);
                        byte[] pic = ms.ToArray();
                        MemoryStream msThumb = new MemoryStream();
                        // file keeps a reference to the full-size bitmap so it can be disposed
                        // once the thumbnail has been built from it.
                        Bitmap file = img;
                        // Scales to exactly 100 by 100 pixels, so pictures that are not square get
                        // stretched.
                        img = new Bitmap(img, new Size(100, 100));
                        file.Dispose();
                        img.Save(msThumb, ImageFormat.Jpeg);
                        img.Dispose();
                        byte[] thumb = msThumb.ToArray();


                        // The pictures go in as parameters of INSERT_Photo, in the order it
                        // declares them; the target gives the photo its own key.
                        SqlManager.DbPath = vPathBdTarget;
                        // OleDb binds procedure parameters by position, not by name, so the four
                        // Add calls must stay in this order.
                        SqlManager.PrepareProcedure("INSERT_Photo", false);
                        SqlManager.Parameters.Add("[_ID]", System.Data.OleDb.OleDbType.Integer).Value = id_Patient;
                        SqlManager.Parameters.Add("[_Pic]", System.Data.OleDb.OleDbType.Binary).Value = pic;
                        SqlManager.Parameters.Add("[_Thumb]", System.Data.OleDb.OleDbType.Binary).Value = thumb;
                        // Remarks go in as a Variant; a NULL remark has already become an empty
                        // string.
                        SqlManager.Parameters.Add("[_Rmq]", System.Data.OleDb.OleDbType.Variant).Value = remarques;
                        SqlManager.ExecuteNonQueryProcedure();
                        // Steps only after a successful insert, so each skipped photo leaves the
                        // bar one step short of its maximum.
                        frame.pb_ProgressBar.Invoke(PerformStep);
                    }
                    catch (ArgumentException)
                    {
                        //Susceptible d'arriver dans les cas où le fichier photo ne se trouve plus a l'emplacement souhaité
                        //exmple sur linux
                    }
                }
                // Printed even when some photos were skipped, since a skip is not logged.
                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });


                //****PRESCRIPTION****
                //texte du growl
                Log = new GuiLogHandler(GuiLog);
                frame.tb_Log.Invoke(Log, new object[] { "Selection des prescriptions... " });
                //Étape concernant la barre de progression
                SetupProgressBar = new GuiSetupProgressBarHandler(GuiSetupProgressBar);
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { 2, 0, 1, 0 });

                PerformStep = new GuiPerformStepHandler(GuiPerformStep);
                frame.pb_ProgressBar.Invoke(PerformStep);
                //récupère les données
                dataSet.Clear();
                SqlManager.DbPath = vPathBdSource;
                // Prescription rows carry no key of their own here; each is copied with its
                // patient, medicament and date.
                nbLigne = SqlManager.ExecuteSql("SELECT * FROM Prescription;", out dataSet);
                frame.pb_ProgressBar.Invoke(PerformStep);
                frame.tb_Log.Invoke(Log, new object[] { " " + nbLigne + " entées.\r\n" });

                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne, 0, 0, 0 });
                frame.pb_ProgressBar.Invoke(SetupProgressBar, new object[] { nbLigne, 0, 1, 0 });

                frame.tb_Log.Invoke(Log, new object[] { "Ajout des photos dans la nouvelle base de données..." });

                //Recupère les valeurs
                foreach (DataRow singleRow in dataSet.Tables[0].Rows)
                {
                    // All four columns are cast directly, so a NULL in Rmq or any other column
                    // ends the run.
                    int patient = (int)singleRow["id_Patient"];
                    int medicament = (int)singleRow["id_Medicament"];
                    DateTime date_p = (DateTime)singleRow["Date_P"];
                    String rmq = (String)singleRow["Rmq"];

                    // The date uses the short invariant format, month first, and FORMAT turns it
                    // into dd/mm/yyyy text; a date of month 3 day 5 is written as #03/05/yyyy#.
                    String query = "INSERT INTO Prescription (id_Patient, id_Medicament, Date_P, Rmq) VALUES(" + patient + "," + medicament + ",FORMAT(#" + date_p.ToString("d", CultureInfo.InvariantCulture) + "#,\"dd/mm/yyyy\"),\"" + EscapeSql(rmq) + "\");";
                    SqlManager.DbPath = vPathBdTarget;
                    SqlManager.ExecuteNonQuery(query);
                    frame.pb_ProgressBar.Invoke(PerformStep);

                }
                frame.tb_Log.Invoke(Log, new object[] { " OK\r\n\r\n" });
                // Reached only when every section has finished without an exception.
                frame.tb_Log.Invoke(Log, new object[] { "\r\nCREATION DE LA NOUVELLE BD TERMINEE..." });




            }
            catch (Exception se)
            {
                // The message is appended to whatever line was in progress, for example after
                // "Selection des patients... ", and nothing more runs after it.
                frame.tb_Log.Invoke(Log, new object[]{" ERREUR ("+se.Message+")"});
            }
        }

        /// <summary>
        /// Prepares text for a double-quoted SQL literal by doubling each double quote: Le "Roi"
        /// becomes Le ""Roi"".
        /// </summary>
        private static String EscapeSql(String _Value)
        {
            // A null passes through unchanged. In the query concatenations a null adds nothing, so
            // it gives the same "" as an empty string.
            if (_Value == null)
            {
                return _Value;
            }
            return _Value.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Appends text to the log and changes the bar style in one call. It updates controls
        /// directly, so it must run on the form's thread, like the other Gui methods.
        /// </summary>
        private void GuiLogAndProgressBar(String _ToLog, ProgressBarStyle _Style)
        {
            frame.tb_Log.Text += _ToLog;
            frame.pb_ProgressBar.Style = _Style;
            
        }

        /// <summary>
        /// Moves the bar forward by its Step. A WinForms ProgressBar stops at its Maximum, so extra
        /// steps do nothing.
        /// </summary>
        private void GuiPerformStep()
        {
            frame.pb_ProgressBar.PerformStep();
        }

        /// <summary>
        /// Appends without adding a line break; callers put their own \r\n in the text.
        /// </summary>
        private void GuiLog(String _ToLog)
        {
            frame.tb_Log.Text += _ToLog;
        }

        /// <summary>
        /// Called through Invoke with an object array whose four values map, in order, onto
        /// maximum, minimum, step and value.
        /// </summary>
        private void GuiSetupProgressBar(int _Maximum, int _Minimum, int _Step, int _Value)
        {
            // The value is set before the range changes. Every caller passes 0 and a minimum of 0,
            // so the value stays within range at each assignment.
            frame.pb_ProgressBar.Value = _Value;
            frame.pb_ProgressBar.Maximum = _Maximum;
            frame.pb_ProgressBar.Minimum = _Minimum;
            frame.pb_ProgressBar.Step = _Step;
        }
        

        /// <summary>
        /// These signatures match GuiLog, GuiPerformStep and GuiSetupProgressBar, which lets Invoke
        /// call them with their arguments unpacked from an object array.
        /// </summary>
        delegate void GuiLogHandler(String _ToLog);
        delegate void GuiPerformStepHandler();
        delegate void GuiSetupProgressBarHandler(int _Maximum, int _Minimum, int _Step, int _Value);


        /// <summary>
        /// Path of the database that is read; it has to be set before Process.
        /// </summary>
        public String PathDB1
        {
            get { return vPathBdSource; }
            set { vPathBdSource = value; }
        }

        /// <summary>
        /// Path of the database that receives the inserts; it has to be set before Process.
        /// </summary>
        public String PathDB2
        {
            get { return vPathBdTarget; }
            set { vPathBdTarget = value; }
        }

        /// <summary>
        /// The form whose log box and progress bar Process updates; it has to be set before
        /// Process.
        /// </summary>
        public fr_Main GUI
        {
            get { return frame; }
            set { frame = value; }
        }

    }
}
