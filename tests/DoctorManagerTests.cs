/*
 * Checks that a DoctorManager survives a trip through the database pointed to by Options: add,
 * reload, update and delete one row. It also checks how an empty fax and an unknown id come back.
 */
using System;
using PhoenixDLL.Class;
using PhoenixDLL.Class.Managers;
using Xunit;

namespace PhoenixTests
{
    public class DoctorManagerTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with a fresh database
        /// made from the schema.
        /// </summary>
        public DoctorManagerTests()
        {
            Options.GetInstance().Path = TestDb.Create(TestDb.Schema);
        }

        /// <summary>
        /// Every field gets a non-empty value, and the two flags differ, so a lost field or a
        /// swapped flag fails the comparison.
        /// </summary>
        private static DoctorManager NewDoctor()
        {
            DoctorManager dm = new DoctorManager();
            dm.Nom = "Martin";
            dm.Prenom = "Anne";
            dm.Adresse = "Rue Haute, 5";
            dm.Ville = "Namur";
            dm.CodePostal = "5000";
            dm.Telephone = "081/00.00.00";
            dm.Fax = "081/11.11.11";
            dm.IsHomeo = true;
            dm.IsMedecin = false;
            return dm;
        }

        [Fact]
        public void AddCreateUpdateDeleteKeepTheRow()
        {
            DoctorManager added = NewDoctor();
            added.Add();
            // Add must fill in the number the database gave the new row.
            Assert.NotEqual(0, added.ID);

            DoctorManager loaded = DoctorManager.Create(added.ID);
            Assert.Equal(added.ID, loaded.ID);
            // The fields are compared as one array, so a failure shows all of them at once.
            Assert.Equal(new object[] { "Martin", "Anne", "Rue Haute, 5", "Namur", "5000", "081/00.00.00", "081/11.11.11", true, false },
                new object[] { loaded.Nom, loaded.Prenom, loaded.Adresse, loaded.Ville, loaded.CodePostal, loaded.Telephone, loaded.Fax, loaded.IsHomeo, loaded.IsMedecin });

            loaded.Nom = "Dubois";
            loaded.Fax = "";
            loaded.IsHomeo = false;
            loaded.IsMedecin = true;
            loaded.Update();
            DoctorManager updated = DoctorManager.Create(added.ID);
            Assert.Equal("Dubois", updated.Nom);
            // Prenom was not touched, so this checks that Update keeps the fields it did not
            // change.
            Assert.Equal("Anne", updated.Prenom);
            Assert.Equal("", updated.Fax);
            Assert.False(updated.IsHomeo);
            Assert.True(updated.IsMedecin);

            updated.Delete();
            // After Delete, loading the same id gives ID 0, the same result the second test
            // expects for an id with no row.
            Assert.Equal(0, DoctorManager.Create(added.ID).ID);
        }

        [Fact]
        public void EmptyFaxIsStoredAsNullAndUnknownIdGivesEmptyDoctor()
        {
            DoctorManager dm = NewDoctor();
            dm.Fax = "";
            dm.Add();
            // The raw column is read here to see the stored NULL; Create then turns it back into
            // an empty string.
            Assert.Equal(DBNull.Value, TestDb.Query(Options.GetInstance().Path, "SELECT Fax FROM Medecin WHERE id_medecin = " + dm.ID).Rows[0][0]);
            Assert.Equal("", DoctorManager.Create(dm.ID).Fax);

            // Id 999 is expected to match no row, which gives a doctor with ID 0, empty strings
            // and false flags.
            DoctorManager unknown = DoctorManager.Create(999);
            Assert.Equal(0, unknown.ID);
            Assert.Equal("", unknown.Nom);
            Assert.Equal("", unknown.Telephone);
            Assert.False(unknown.IsMedecin);
        }
    }
}
