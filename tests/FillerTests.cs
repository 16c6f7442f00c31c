/*
 * Runs the fr_Main copy form from start to finish against SQLite files that TestDb builds from the
 * schema script. Start sets the form's private source and target paths by reflection, clicks a
 * version menu item and then the process button. Copy then pumps messages until the form's vThread
 * ends and returns the log text, so each test can check the log and read the target rows back.
 * Copy changes the process-wide default culture, and the form is driven on the test thread, so
 * these tests rely on the assembly setting in TestDb.cs that runs tests one at a time.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PhoenixDBFiller;
using Xunit;

namespace PhoenixTests
{
    public class FillerTests
    {
        /// <summary>
        /// The last log text of a run that finished. A log that does not end with it means the run
        /// stopped early.
        /// </summary>
        private const string Done = "CREATION DE LA NOUVELLE BD TERMINEE...";

        /// <summary>
        /// Reads a private instance field by name through reflection. A misspelled name makes
        /// GetField return null, so the call throws before the cast. A field of another type makes
        /// the cast throw InvalidCastException.
        /// </summary>
        private static T Field<T>(object _Owner, string _Name)
        {
            return (T)_Owner.GetType().GetField(_Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_Owner);
        }

        /// <summary>
        /// Opens fr_Main, sets both paths as the file menus do, picks the version in its menu and
        /// clicks Exécuter; returns the form while its copy thread runs.
        /// </summary>
        private static fr_Main Start(string _Source, string _Target, string _VersionMenu)
        {
            fr_Main form = new fr_Main();
            form.Show();
            // Writing vPathDB1 and vPathDB2 directly stands in for the file menus: the first gets
            // the source database and the second gets the target.
            form.GetType().GetField("vPathDB1", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, _Source);
            form.GetType().GetField("vPathDB2", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, _Target);
            // The version item is clicked before the process button so that the run uses the
            // chosen version.
            Field<ToolStripMenuItem>(form, _VersionMenu).PerformClick();
            // The click returns while the copy may still run on vThread, so callers must pump
            // messages or wait before they read results.
            Field<Button>(form, "btn_Process").PerformClick();
            return form;
        }

        /// <summary>
        /// Copies as on a practice's machine, whose culture writes the day first.
        /// </summary>
        private static string Copy(string _Source, string _Target, string _VersionMenu)
        {
            // This is set before Start so that the copy thread, which is created by the click
            // inside Start, picks up a culture that writes the day first.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("fr-FR");
            fr_Main form = Start(_Source, _Target, _VersionMenu);
            Thread thread = Field<Thread>(form, "vThread");
            // The loop pumps messages on this thread instead of blocking on the thread, so the
            // form keeps handling its messages during the copy.
            while (thread.IsAlive)
            {
                Application.DoEvents();
            }
            // Setting null restores the system default, so later tests do not inherit the French
            // culture.
            CultureInfo.DefaultThreadCurrentCulture = null;
            // One more pump handles messages still queued when the thread ended, before tb_Log is
            // read.
            Application.DoEvents();
            string log = form.tb_Log.Text;
            form.Dispose();
            return log;
        }

        /// <summary>
        /// Takes the first row of the result. An empty result throws, so a row that is missing
        /// fails the test.
        /// </summary>
        private static DataRow Row(string _Db, string _Sql)
        {
            return TestDb.Query(_Db, _Sql).Rows[0];
        }

        /// <summary>
        /// Source rows for the layout that GestionPatient.sql defines. Most tables get one filled
        /// row and one row of NULLs, so the copy's null handling is checked. Patient 20 points to
        /// reputation 3, doctors 8 and 7, and fee 4. Prescription 40 links patient 20 to drug 10,
        /// and the photo holds two small blobs. Dates are written year first.
        /// </summary>
        private const string V0913Rows =
            "INSERT INTO Type_Medicament VALUES (1, 'Granules', 'tube'), (2, NULL, NULL);" +
            "INSERT INTO Medicament VALUES (10, 1, 'matin', 'Arnica'), (11, NULL, NULL, NULL);" +
            "INSERT INTO Reputation VALUES (3, 'Bouche à oreille');" +
            "INSERT INTO Honoraire VALUES (4, 'Consultation', 35);" +
            "INSERT INTO Medecin VALUES (7, 'Martin', 'Anne', 'Rue Haute, 5', 'Namur', '5000', '081', '082', 0, 1)," +
            " (8, 'Leroy', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);" +
            "INSERT INTO Patient VALUES (20, 'Dupont', 'Jean', 'Liège', '1970-06-15 00:00:00', 'Rue Basse, 2', '4000', 'Boulanger'," +
            " 'Liège', '04', '05', 'M', 'j@d.be', 3, 8, 7, 4, 'dos', 'cou', '2024-01-02 00:00:00', 'fiche', 'bio', 'he', 'kin'," +
            " 's1', 's2', 's3', 's4', 'rdv', 1, 50, '2020-09-01 00:00:00', 0)," +
            " (21, 'Durand', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL," +
            " NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);" +
            "INSERT INTO RendezVous VALUES (30, 20, 1, 0, '2024-03-05 14:30:00', '2024-03-05 15:00:00', 'Dupont', 'premier');" +
            "INSERT INTO Prescription VALUES (40, 20, 10, '2024-03-05 09:15:00', '3 fois par jour');" +
            "INSERT INTO Photo VALUES (50, 20, X'01020304', X'0506', 'profil');";

        [Fact]
        public void V0913v1CopiesEveryTable()
        {
            // The target gets only the schema, so every row read from it afterwards came through
            // the copy.
            string source = TestDb.Create(TestDb.Schema + V0913Rows);
            string target = TestDb.Create(TestDb.Schema);

            string log = Copy(source, target, "tsMenu_0913V1");

            Assert.EndsWith(Done, log);
            // Both type rows arrive, including the one with NULL columns.
            Assert.Equal(2, TestDb.Query(target, "SELECT * FROM Type_Medicament").Rows.Count);
            Assert.Equal("tube", Row(target, "SELECT Rmq FROM Type_Medicament WHERE ID_Type = 1")[0]);
            Assert.Equal(DBNull.Value, Row(target, "SELECT id_Type FROM Medicament WHERE id_Medicament = 11")[0]);
            Assert.Equal("Bouche à oreille", Row(target, "SELECT Label FROM Reputation WHERE id_Reputation = 3")[0]);
            Assert.Equal(35, Convert.ToInt32(Row(target, "SELECT Prix FROM Honoraire WHERE id_Honoraire = 4")[0]));

            DataRow doctor = Row(target, "SELECT * FROM Medecin WHERE id_medecin = 8");
            // Doctor 8 has NULL in every column after its name, and the test expects Prenom as a
            // single space and Homeopathe as true. Doctor 7 has 0 as its ninth value and is
            // expected to give false.
            Assert.Equal(" ", doctor["Prenom"]);
            Assert.Equal(true, doctor["Homeopathe"]);
            Assert.Equal(false, Row(target, "SELECT Homeopathe FROM Medecin WHERE id_medecin = 7")[0]);

            DataRow patient = Row(target, "SELECT * FROM Patient WHERE id_Patient = 20");
            // Convert.ToInt32 keeps the check independent of the integer type the provider returns
            // for these columns.
            Assert.Equal(new object[] { 3, 8, 7, 4 }, new object[] { Convert.ToInt32(patient["id_Reputation"]),
                Convert.ToInt32(patient["id_Homeopathe"]), Convert.ToInt32(patient["id_Medecin"]), Convert.ToInt32(patient["id_honoraire"]) });
            // Under fr-FR, a date that is read day first would turn 2020-09-01 into 9 January.
            // These checks require 15 June 1970 and 1 September 2020.
            Assert.Equal(new DateTime(1970, 6, 15), patient["DateNaissance"]);
            Assert.Equal(new DateTime(2020, 9, 1), patient["Prem_Consult"]);
            Assert.Equal(true, patient["Mauvais_Payeur"]);
            DataRow empty = Row(target, "SELECT * FROM Patient WHERE id_Patient = 21");
            Assert.Equal(DBNull.Value, empty["id_Medecin"]);
            Assert.Equal(DBNull.Value, empty["DateNaissance"]);
            // A NULL first-consultation date is expected to become today's date, while a NULL
            // birth date stays NULL.
            Assert.Equal(DateTime.Today, empty["Prem_Consult"]);

            DataRow rdv = Row(target, "SELECT * FROM RendezVous WHERE id_Rdv = 30");
            // Appointment start and end keep their hours and minutes through the culture change.
            Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 0), rdv["Debut"]);
            Assert.Equal(new DateTime(2024, 3, 5, 15, 0, 0), rdv["Fin"]);
            Assert.Equal(true, rdv["came_to_rdv"]);
            Assert.Equal(new DateTime(2024, 3, 5, 9, 15, 0), Row(target, "SELECT Date_P FROM Prescription WHERE ID_Prescription = 40")[0]);

            // Photo blobs are expected byte for byte as inserted.
            DataRow photo = Row(target, "SELECT * FROM Photo");
            Assert.Equal(20, Convert.ToInt32(photo["id_Patient"]));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, photo["BinPic"]);
            Assert.Equal(new byte[] { 5, 6 }, photo["Thumb"]);
        }

        [Fact]
        public void SharpendaCopiesTheOldFormat()
        {
            // The older layout stores a file path in Photo, so a real 300×150 PNG is written to a
            // temporary file for the copy to load.
            string picture = Path.GetTempFileName();
            using (Bitmap bitmap = new Bitmap(300, 150))
            {
                bitmap.Save(picture, ImageFormat.Png);
            }
            // Five tables are dropped and recreated in the older layout. Appointments carry the
            // day in DateRendezVous and the time on the 1899-12-30 base in HeureDepart and
            // HeureFin. Drugs and types keep a price where the new layout has Rmq.
            string source = TestDb.Create(TestDb.Schema +
                "DROP TABLE Type_Medicament; CREATE TABLE Type_Medicament (ID_Type INT, Type INT, Prix TEXT, Nom TEXT);" +
                "DROP TABLE Medicament; CREATE TABLE Medicament (id_Honoraire INT, Type INT, id_Type INT, Prix SMALLINT, Nom TEXT);" +
                "DROP TABLE RendezVous; CREATE TABLE RendezVous (id_RendezVous INT, id_Patient INT, came_to_rdv BIT, a_paye BIT," +
                " DateRendezVous DATETIME, HeureDepart DATETIME, HeureFin DATETIME);" +
                "DROP TABLE Prescription; CREATE TABLE Prescription (id_Patient INT, id_Medicament INT, Date_P DATETIME, Rmq TEXT);" +
                "DROP TABLE Photo; CREATE TABLE Photo (id_Photo INT, id_Patient INT, Path TEXT, Remarques TEXT);" +
                "INSERT INTO Type_Medicament VALUES (1, 5, '12', 'Granules');" +
                "INSERT INTO Medicament VALUES (10, 5, 1, 8, 'Arnica');" +
                "INSERT INTO Reputation VALUES (3, 'Voisin');" +
                "INSERT INTO Honoraire VALUES (4, 'Consultation', 35);" +
                "INSERT INTO Medecin VALUES (7, 'Martin', 'Anne', NULL, NULL, NULL, NULL, NULL, 0, 1), (8, 'Leroy', 'Paul', NULL, NULL, NULL, NULL, NULL, 1, 0);" +
                "INSERT INTO Patient (id_Patient, Nom, Prenom, id_Reputation, id_Homeopathe, id_Medecin, id_honoraire) VALUES (20, 'Dupont', 'Jean', 3, 8, 7, 4);" +
                "INSERT INTO RendezVous VALUES (30, 20, 1, 0, '2024-03-05 00:00:00', '1899-12-30 14:30:15', '1899-12-30 15:00:00');" +
                "INSERT INTO Prescription VALUES (20, 10, '2024-03-05 00:00:00', 'le soir');" +
                "INSERT INTO Photo VALUES (50, 20, '" + picture + "', 'face');");
            string target = TestDb.Create(TestDb.Schema);

            string log = Copy(source, target, "tsMenu_Sharpenda");

            Assert.EndsWith(Done, log);
            // The log is passed as the failure message, so a failing run shows what it logged.
            Assert.True(!log.Contains("ERREUR"), log);
            DataRow type = Row(target, "SELECT * FROM Type_Medicament");
            // The type name moves into Type and the text price '12' moves into Rmq. ID_Type is
            // compared as a long.
            Assert.Equal(new object[] { 1L, "Granules", "12" }, new object[] { type["ID_Type"], type["Type"], type["Rmq"] });
            DataRow drug = Row(target, "SELECT * FROM Medicament");
            // id_Honoraire 10 is expected as id_Medicament, and the SMALLINT price 8 is expected
            // as the text "8" in Rmq.
            Assert.Equal(new object[] { 10L, 1, "8", "Arnica" }, new object[] { drug["id_Medicament"], drug["id_Type"], drug["Rmq"], drug["Nom"] });

            DataRow patient = Row(target, "SELECT * FROM Patient WHERE id_Patient = 20");
            Assert.Equal(new object[] { 3, 8, 7, 4 }, new object[] { patient["id_Reputation"], patient["id_Homeopathe"], patient["id_Medecin"], patient["id_honoraire"] });
            Assert.Equal(DBNull.Value, patient["DateNaissance"]);

            DataRow rdv = Row(target, "SELECT * FROM RendezVous");
            // Day 2024-03-05 joined with time 14:30:15 must give 14:30:00, so the seconds are
            // dropped. The title is expected to be the patient's surname.
            Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 0), rdv["Debut"]);
            Assert.Equal(new DateTime(2024, 3, 5, 15, 0, 0), rdv["Fin"]);
            Assert.Equal("Dupont", rdv["Titre"]);

            DataRow prescription = Row(target, "SELECT * FROM Prescription");
            Assert.Equal(new object[] { 20, 10, new DateTime(2024, 3, 5), "le soir" },
                new object[] { prescription["id_Patient"], prescription["id_Medicament"], prescription["Date_P"], prescription["Rmq"] });

            DataRow photo = Row(target, "SELECT * FROM Photo");
            Assert.Equal(20, photo["id_Patient"]);
            Assert.Equal("face", photo["Remarques"]);
            // Image sizes trace the scaling: 300×150 is expected to become 100×50, which keeps the
            // 2:1 ratio, and the thumbnail is expected to be a 100×100 square.
            using (Image pic = Image.FromStream(new MemoryStream((byte[])photo["BinPic"])))
            using (Image thumb = Image.FromStream(new MemoryStream((byte[])photo["Thumb"])))
            {
                Assert.Equal(new Size(100, 50), pic.Size);
                Assert.Equal(new Size(100, 100), thumb.Size);
            }
        }

        [Fact]
        public void MissingSourceTableStopsTheRunAndKeepsTheRowsCopied()
        {
            // Dropping RendezVous from the source makes the copy fail when it reaches that table.
            string source = TestDb.Create(TestDb.Schema + V0913Rows + "DROP TABLE RendezVous;");
            string target = TestDb.Create(TestDb.Schema);

            string log = Copy(source, target, "tsMenu_0913V1");

            // The run is expected to log an error and never reach the completion text. Patients,
            // which are copied before appointments, stay in the target, and prescriptions, which
            // come after, are never written.
            Assert.Contains(" ERREUR (", log);
            Assert.DoesNotContain(Done, log);
            Assert.Equal(2, TestDb.Query(target, "SELECT * FROM Patient").Rows.Count);
            Assert.Equal(0, TestDb.Query(target, "SELECT * FROM Prescription").Rows.Count);
        }

        [Fact]
        public void VersionMenuKeepsOneItemChecked()
        {
            // The form is built but not shown, and tsMenu_Sharpenda is expected to be checked from
            // the start.
            using (fr_Main form = new fr_Main())
            {
                ToolStripMenuItem sharpenda = Field<ToolStripMenuItem>(form, "tsMenu_Sharpenda");
                ToolStripMenuItem v0913 = Field<ToolStripMenuItem>(form, "tsMenu_0913V1");
                Assert.True(sharpenda.Checked);
                // Clicking either version item is expected to uncheck the other, so exactly one
                // stays checked.
                v0913.PerformClick();
                Assert.Equal(new[] { false, true }, new[] { sharpenda.Checked, v0913.Checked });
                sharpenda.PerformClick();
                Assert.Equal(new[] { true, false }, new[] { sharpenda.Checked, v0913.Checked });
            }
        }

        [Fact]
        public void ExecuteWithoutBothPathsShowsTheInformationBox()
        {
            string box = null;
            // The click inside Start shows a modal box, so Start does not return until that box
            // closes. This timer ticks every 50 ms inside the box's message loop. It records the
            // caption of the first open form that is not fr_Main and then closes it.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (!(open is fr_Main))
                    {
                        box = open.Text;
                        open.Close();
                        return;
                    }
                }
            };
            timer.Start();
            // An empty source path makes the form refuse to run.
            using (fr_Main form = Start("", TestDb.Create(TestDb.Schema), "tsMenu_0913V1"))
            {
                // The timer is disposed once Start has returned, because the box is already closed
                // by then.
                timer.Dispose();
                Assert.Equal("Information", box);
                // No copy thread is expected to be created, and the log is expected to end with
                // the refusal message followed by CRLF.
                Assert.Null(Field<Thread>(form, "vThread"));
                Assert.EndsWith("Toutes les BD tous les chemins ne sont pas selectionnées!\r\n", form.tb_Log.Text);
            }
        }

        [Fact]
        public void ClosingTheWindowStopsTheCopy()
        {
            // The recursive CTE inserts reputations 1 to 5000, enough for the copy to still be
            // running when the test stops it.
            string source = TestDb.Create(TestDb.Schema +
                "WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 5000) INSERT INTO Reputation SELECT i, 'r' FROM n;");
            string target = TestDb.Create(TestDb.Schema);
            fr_Main form = Start(source, target, "tsMenu_0913V1");
            Thread thread = Field<Thread>(form, "vThread");
            // Waits until the reputation step has begun, so that closing the window interrupts a
            // copy in progress.
            while (!form.tb_Log.Text.Contains("Ajout des réputations"))
            {
                Application.DoEvents();
            }
            // A second click during the run is expected to leave the same thread in vThread rather
            // than start another.
            Field<Button>(form, "btn_Process").PerformClick();
            Assert.Same(thread, Field<Thread>(form, "vThread"));

            form.Close();

            // The wait is capped at 10 seconds of pumping, so a thread that ignores the close
            // fails the assertion instead of hanging.
            DateTime limit = DateTime.Now.AddSeconds(10);
            while (thread.IsAlive && DateTime.Now < limit)
            {
                Application.DoEvents();
            }
            Assert.False(thread.IsAlive);
            // Fewer than 5000 reputations and no doctors mean the copy stopped partway through
            // reputations and never reached Medecin.
            Assert.InRange(TestDb.Query(target, "SELECT * FROM Reputation").Rows.Count, 0, 4999);
            Assert.Equal(0, TestDb.Query(target, "SELECT * FROM Medecin").Rows.Count);
        }
    }
}
