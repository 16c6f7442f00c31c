/*
 * Runs a doctor search for fr_DoctorSeeker and hands the results back to the form on the form's
 * own thread, so ProcessOnName can run on a worker thread. The constructor captures the criteria
 * and the form. ProcessOnName calls SELECT_Medecin, then invokes FillDataGridView to bind the
 * DataSet to the form's grid, showing only the name and specialty columns.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.ComponentModel;
using System.Windows.Forms;

using Utils.DataBase;
using Utils.Log;
using PhoenixDLL.Class;
using PhoenixDLL.GUI.Seekers;

namespace PhoenixDLL.GUI.Seekers
{
	/// <summary>
	/// Description rapide de ThreadDoctor.
	/// </summary>
	internal class ThreadDoctor
	{
		private string vNom;
		private string vPrenom;
        private bool vIsMedecin;
        private bool vIsHomeopathe;
        private fr_DoctorSeeker vDoctorSeeker;

		/// <summary>
		/// Gestionnaire de thread
		/// </summary>
		public ThreadDoctor(string _FamilyName, string _FirstName, bool _IsDoctor, bool _IsHomeopath, fr_DoctorSeeker _frame)
		{
			vNom = _FamilyName;
			vPrenom = _FirstName;
            vIsMedecin = _IsDoctor;
            vIsHomeopathe = _IsHomeopath;
			vDoctorSeeker = _frame;
		}

		//------------------------------------------------------------------------------
		//	OleDbSql
		//------------------------------------------------------------------------------
		protected OleDbSql SqlManager = new OleDbSql(PhoenixDLL.Class.Options.GetInstance().Path);

		/// <summary>
		/// Start the thread and process the request
		/// </summary>
		public void ProcessOnName()
		{
			string Nom, Prenom;
			// A trailing %, the SQL LIKE wildcard, is appended to each name, so an empty entry
			// becomes % alone.
			Nom = vNom + "%";
			Prenom = vPrenom + "%";

            this.SqlManager.PrepareProcedure("SELECT_Medecin");
			// OLE DB binds these by position, so the order must match SELECT_Medecin's parameters.
			// This preparation sits outside the try, so its errors reach the caller.
			SqlManager.Parameters.Add("[_Name]",OleDbType.Variant).Value = Nom;
			SqlManager.Parameters.Add("[_Surname]",OleDbType.Variant).Value = Prenom;
			SqlManager.Parameters.Add("[_Med]",OleDbType.Boolean).Value = vIsMedecin;
			SqlManager.Parameters.Add("[_Homeo]",OleDbType.Boolean).Value = vIsHomeopathe;

			try
			{
				DataSet DsDoctor = new DataSet();
				SqlManager.ExecuteSqlProcedure(ref DsDoctor);
				UpdateGui = new UpdateGuiHandler(FillDataGridView);
				
                try
                {
                    // Control.Invoke runs FillDataGridView on the thread that owns the form and
                    // waits for it. It throws InvalidOperationException when the form has no
                    // window handle, for example once closed, and that is only logged.
                    vDoctorSeeker.Invoke(UpdateGui, new object[] { DsDoctor });
                }
                catch (InvalidOperationException IOEx)
                {
                    Log.GetInstance().Write (IOEx.Message, "ThreadDoctor.ProcessOnName()", LogType.Critical);
                }
			}
			catch (OleDbException OleDbEx)
			{
				// Database errors are shown in a message box and the grid is left as it was.
				MessageBox.Show (OleDbEx.Message, "Erreur" , MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}					
		}

        /// <summary>
        /// Permet de  remplir le DataGridView avec le DataSet passé en argument
        /// </summary>
        /// <param name="_ds">Le Dataset contenant le résultat de la query</param>
        private delegate void UpdateGuiHandler(DataSet _ds);
        UpdateGuiHandler UpdateGui;
		private void FillDataGridView(DataSet _ds)
		{
			try
			{
				// All columns are hidden first, then four are shown by name. A missing column
				// makes its lookup null and the access throws; the catch logs it and the remaining
				// settings are skipped.
				vDoctorSeeker.dgv_Results.DataSource = _ds.Tables[0];

				for(int i = 0; i < vDoctorSeeker.dgv_Results.Columns.Count; i++)
				{
					vDoctorSeeker.dgv_Results.Columns[i].Visible = false;				
				}
				vDoctorSeeker.dgv_Results.Columns["Nom"].Visible = true;
				vDoctorSeeker.dgv_Results.Columns["Nom"].HeaderText = "Nom";

				vDoctorSeeker.dgv_Results.Columns["Prenom"].Visible = true;
				vDoctorSeeker.dgv_Results.Columns["Prenom"].HeaderText = "Prénom";

	            vDoctorSeeker.dgv_Results.Columns["Homeopathe"].Visible = true;
	            vDoctorSeeker.dgv_Results.Columns["Homeopathe"].HeaderText = "Homéopathe";

			    vDoctorSeeker.dgv_Results.Columns["MedecinTraitant"].Visible = true;
			    vDoctorSeeker.dgv_Results.Columns["MedecinTraitant"].HeaderText = "Médecin traitant";
	            
	            // Switches the progress bar to Blocks style once the results are bound.
	            vDoctorSeeker.tsPB_ProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Blocks;
			}
			catch (Exception Ex)
			{
				Log.GetInstance().Write(Ex.Message, "FillDataGridView", LogType.Critical);
			}
		}
	}

}
