/*
 * Runs the doctor search dialog through UIDoctorEditor.EditValue, as a PropertyGrid would, against
 * a seeded database. It checks the rows listed, the visible columns, SelectedItem with no
 * selection, and the doctor returned on OK. A Windows Forms timer plays the user from inside the
 * modal dialog's message loop: it types, starts the search, waits for the search thread to finish,
 * then confirms.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using PhoenixDLL.Class;
using PhoenixDLL.Class.Managers;
using PhoenixDLL.Editors;
using PhoenixDLL.GUI.Seekers;
using Xunit;

namespace PhoenixTests
{
    public class DoctorSeekerTests
    {
        /// <summary>
        /// What a PropertyGrid hands to an editor.
        /// </summary>
        private class EditorService : IServiceProvider, IWindowsFormsEditorService
        {
            /// <summary>
            /// Hands itself out only for IWindowsFormsEditorService; any other service request gets
            /// null.
            /// </summary>
            public object GetService(Type _Type) { return _Type == typeof(IWindowsFormsEditorService) ? this : null; }
            public void CloseDropDown() { }
            public void DropDownControl(Control _Control) { }
            /// <summary>
            /// Shows the form modally; the call blocks until the dialog closes, while the timer's
            /// ticks keep running.
            /// </summary>
            public DialogResult ShowDialog(Form _Form) { return _Form.ShowDialog(); }
        }

        [Fact]
        public void SearchListsTheMatchingDoctorsAndOkReturnsTheSelectedOne()
        {
            Options.GetInstance().Path = TestDb.Create(TestDb.Schema +
                "INSERT INTO Medecin VALUES (1, 'Martin', 'Anne', 'Rue Haute, 5', 'Namur', '5000', '081', '082', 1, 1)," +
                " (2, 'Marchal', 'Paul', NULL, NULL, NULL, NULL, NULL, 0, 1), (3, 'Dubois', 'Marc', NULL, NULL, NULL, NULL, NULL, 1, 1)," +
                " (4, 'Mathieu', 'Luc', NULL, NULL, NULL, NULL, NULL, 1, 1);");
            string[] names = null;
            string[] columns = null;
            // Starts non-null so that the null assertion later proves SelectedItem ran and
            // returned null.
            DoctorManager withoutSelection = new DoctorManager();

            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                fr_DoctorSeeker seeker = Application.OpenForms.OfType<fr_DoctorSeeker>().FirstOrDefault();
                // The tick waits until the dialog is open, and does nothing while the bar is in
                // Marquee style, that is while a search started by Click_Rechercher is still
                // running.
                if (seeker == null || seeker.tsPB_ProgressBar.Style == ProgressBarStyle.Marquee)
                {
                    return;
                }
                // No data source yet means no search has run, so the form is filled and searched
                // like a user would; the click turns the bar to Marquee.
                if (seeker.dgv_Results.DataSource == null)
                {
                    seeker.Controls["tb_Nom"].Text = "Ma";
                    ((CheckBox)seeker.Controls["cb_MedecinTraitant"]).Checked = true;
                    ((CheckBox)seeker.Controls["cb_Homeopathe"]).Checked = true;
                    ((Button)seeker.Controls["btn_Rechercher"]).PerformClick();
                    return;
                }
                timer.Stop();
                names = seeker.dgv_Results.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Nom"].Value).ToArray();
                columns = seeker.dgv_Results.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.HeaderText).ToArray();
                // Clearing first exercises the no-selection case before row 0 is picked.
                seeker.dgv_Results.ClearSelection();
                withoutSelection = seeker.SelectedItem;
                // btn_OK carries DialogResult.OK, so clicking it closes the modal dialog and lets
                // EditValue return.
                seeker.dgv_Results.Rows[0].Selected = true;
                ((Button)seeker.Controls["btn_OK"]).PerformClick();
            };
            timer.Start();

            // The context and the starting value are null; the result is what the editor hands
            // back once the dialog closes.
            object result = new UIDoctorEditor().EditValue(null, new EditorService(), null);
            timer.Dispose();

            // Marchal is expected to drop out through its 0 flag with both boxes checked, and
            // Dubois through its name.
            Assert.Equal(new[] { "Martin", "Mathieu" }, names);
            // Only visible headers count; id_medecin, which SelectedItem reads, is not expected
            // among them.
            Assert.Equal(new[] { "Nom", "Prénom", "Homéopathe", "Médecin traitant" }, columns);
            Assert.Null(withoutSelection);
            DoctorManager chosen = Assert.IsType<DoctorManager>(result);
            // Row 0 was selected, so the doctor returned must be the full record with id 1.
            Assert.Equal(new object[] { 1, "Martin", "Anne", "Rue Haute, 5", "Namur", "5000", "081", "082", true, true },
                new object[] { chosen.ID, chosen.Nom, chosen.Prenom, chosen.Adresse, chosen.Ville, chosen.CodePostal, chosen.Telephone, chosen.Fax, chosen.IsHomeo, chosen.IsMedecin });
        }
    }
}
