/*
 * Holds one doctor record and moves it between the database and the UI. Values live in the
 * protected v-fields and are shown through properties whose attributes lay out a PropertyGrid.
 * Create loads a fresh instance from SELECT_MedecinOnID. Add and Update send every field through
 * the shared SqlManager, and Delete removes the row by ID with plain SQL. The Editor attribute
 * makes a PropertyGrid open UIDoctorEditor's seeker dialog for any property typed DoctorManager.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.ComponentModel;

using PhoenixDLL.Class;
using PhoenixDLL.Class.Managers;
using PhoenixDLL.Editors;
using Utils.DataBase;
using Utils.Log;

namespace PhoenixDLL.Class.Managers
{
	/// <summary>
	/// Description rapide de DoctorManager.
	/// </summary>
	[Editor(typeof(UIDoctorEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class DoctorManager : PhoenixDLL.Class.Interface.IManager<DoctorManager>
	{
		/// <summary>
		/// These defaults (0, false, empty strings) remain when a doctor is built blank, when
		/// Create finds no single matching row, or when a column is DBNull.
		/// </summary>
		protected int    vID = 0;
		protected bool   vIsHomeo = false;
		protected bool   vIsMedecin = false;
		protected string vNom = "";
		protected string vPrenom = "";
		protected string vAdresse = "";
		protected string vVille = "";
		protected string vCodePostal = "";
		protected string vTelephone = "";
		protected string vFax = "";

		/// <summary>
		/// Shared by Add, Update and Delete, each of which prepares its own procedure or statement
		/// on it before executing; Create uses a local OleDbSql instead.
		/// </summary>
		private OleDbSql SqlManager = new OleDbSql(Options.GetInstance().Path);

		public DoctorManager()
		{
		}

		/// <summary>
		/// Return the full name of the doctor
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Empty parts are not trimmed, so an empty Prenom yields a leading space.
			return this.Prenom + " " + this.Nom;
		}


		/// <summary>
		/// Builds a throwaway instance only to carry the ID, then returns the separate object
		/// produced by the instance Create.
		/// </summary>
		public static DoctorManager Create(int _ID)
		{
			DoctorManager dm = new DoctorManager();
			dm.ID = _ID;
			return dm.Create();
		}

		/// <summary>
		/// Returns a new DoctorManager filled from the row with id vID and leaves this instance
		/// unchanged. Exactly one row is required: 0 rows or several give back a blank doctor with
		/// ID 0.
		/// </summary>
		public DoctorManager Create()
		{
			OleDbSql db = new OleDbSql(PhoenixDLL.Class.Options.GetInstance().Path);
			db.PrepareProcedure("SELECT_MedecinOnID");
			db.Parameters.Add("[_ID]",OleDbType.Integer).Value = this.vID;
			DataSet DsDoctor = new DataSet();
			int nbRows = db.ExecuteSqlProcedure(ref DsDoctor);
			DoctorManager doctor = new DoctorManager();

			if (nbRows == 1)
			{
				// Each column is copied only when not DBNull, so a null column keeps the default.
				// The casts expect string text columns, an int id_medecin and bool flags, and
				// throw InvalidCastException otherwise.
				if (!DsDoctor.Tables[0].Rows[0]["Adresse"].Equals(DBNull.Value))
				{
					doctor.Adresse = (string)DsDoctor.Tables[0].Rows[0]["Adresse"];
				}

				if (!DsDoctor.Tables[0].Rows[0]["CodePostal"].Equals(DBNull.Value))
				{
					doctor.CodePostal = (string)DsDoctor.Tables[0].Rows[0]["CodePostal"];
				}

				if (!DsDoctor.Tables[0].Rows[0]["Fax"].Equals(DBNull.Value))
				{
					doctor.Fax = (string)DsDoctor.Tables[0].Rows[0]["Fax"];
				}

				if (!DsDoctor.Tables[0].Rows[0]["id_medecin"].Equals(DBNull.Value))
				{
					doctor.ID = (int)DsDoctor.Tables[0].Rows[0]["id_medecin"];
				}

				if (!DsDoctor.Tables[0].Rows[0]["Homeopathe"].Equals(DBNull.Value))
				{
					doctor.IsHomeo = (bool)DsDoctor.Tables[0].Rows[0]["Homeopathe"];
				}

				if (!DsDoctor.Tables[0].Rows[0]["MedecinTraitant"].Equals(DBNull.Value))
				{
					doctor.IsMedecin = (bool)DsDoctor.Tables[0].Rows[0]["MedecinTraitant"];
				}

				if (!DsDoctor.Tables[0].Rows[0]["Nom"].Equals(DBNull.Value))
				{
					doctor.Nom = (string)DsDoctor.Tables[0].Rows[0]["Nom"];
				}

				if (!DsDoctor.Tables[0].Rows[0]["Prenom"].Equals(DBNull.Value))
				{
					doctor.Prenom = (string)DsDoctor.Tables[0].Rows[0]["Prenom"];
				}

				if (!DsDoctor.Tables[0].Rows[0]["Telephone"].Equals(DBNull.Value))
				{
					doctor.Telephone = (string)DsDoctor.Tables[0].Rows[0]["Telephone"];
				}

				if (!DsDoctor.Tables[0].Rows[0]["Ville"].Equals(DBNull.Value))
				{
					doctor.Ville = (string)DsDoctor.Tables[0].Rows[0]["Ville"];
				}
			}

			return doctor;
		}

		///<summary>
		/// Add a new Doctor in the database
		/// </summary>
		public void Add()
		{
			try
			{
                // OLE DB binds parameters by position, not name, so the order of these Add calls
                // must match the INSERT_Medecin parameter list.
                SqlManager.PrepareProcedure ("INSERT_Medecin");
				SqlManager.Parameters.Add("[_Nom]",OleDbType.VarChar).Value = vNom;
				SqlManager.Parameters.Add("[_Prenom]",OleDbType.VarChar).Value = vPrenom;
				SqlManager.Parameters.Add("[_Adresse]",OleDbType.VarChar).Value = vAdresse;
				SqlManager.Parameters.Add("[_Ville]",OleDbType.VarChar).Value = vVille;
				SqlManager.Parameters.Add("[_CodePostal]",OleDbType.VarChar).Value = vCodePostal;
				SqlManager.Parameters.Add("[_Telephone]",OleDbType.VarChar).Value = vTelephone;

				// An empty fax is sent as NULL rather than as an empty string; Update sends the
				// string as it is.
				if (vFax == "")
				{
					SqlManager.Parameters.Add("[_Fax]",OleDbType.Integer).Value = DBNull.Value;
				}
				else
				{
					SqlManager.Parameters.Add("[_Fax]",OleDbType.VarChar).Value = vFax;
				}

				SqlManager.Parameters.Add("[_Homeopathe]",OleDbType.Boolean).Value = vIsHomeo;
				SqlManager.Parameters.Add("[_MedecinTraitant]",OleDbType.Boolean).Value = vIsMedecin;
				// The new key comes back through NewId; the unboxing cast throws if it is null or
				// not an int, and the catch logs and rethrows that.
				object NewId = null;
				this.SqlManager.ExecuteNonQueryProcedure(ref NewId);
				this.ID = (int)NewId;
			}
			catch (Exception e)
			{
				// Logged as Critical with the method name, then rethrown with throw; so the caller
				// still gets the original exception and stack.
				Log.GetInstance().Write(e.Message, "DoctorManager.Add()", LogType.Critical);
				throw;
			}
		}

        ///<summary>
		/// Method deleting the current  Doctor
		/// </summary>
		public void Delete()
		{
			// Deletes by the current vID, which is 0 for a doctor that was never added or loaded.
			SqlManager.ExecuteNonQuery("DELETE * FROM Medecin WHERE id_Medecin = " + this.vID);
		}

        ///<summary>
		/// Method updating the current Doctor
		/// </summary>
		public void Update()
		{
			try
			{
				// Same positional order as Add, with id_medecin added last to pick the row to
				// change.
				SqlManager.PrepareProcedure("UPDATE_Medecin");
				SqlManager.Parameters.Add("[_Nom]",OleDbType.VarChar).Value = vNom;
				SqlManager.Parameters.Add("[_Prenom]",OleDbType.VarChar).Value = vPrenom;
				SqlManager.Parameters.Add("[_Adresse]",OleDbType.VarChar).Value = vAdresse;
				SqlManager.Parameters.Add("[_Ville]",OleDbType.VarChar).Value = vVille;
				SqlManager.Parameters.Add("[_CodePostal]",OleDbType.VarChar).Value = vCodePostal;
				SqlManager.Parameters.Add("[_Telephone]",OleDbType.VarChar).Value = vTelephone;
				SqlManager.Parameters.Add("[_Fax]",OleDbType.VarChar).Value = vFax;
				SqlManager.Parameters.Add("[_Homeopathe]",OleDbType.Boolean).Value = vIsHomeo;
				SqlManager.Parameters.Add("[_MedecinTraitant]",OleDbType.Boolean).Value = vIsMedecin;
				SqlManager.Parameters.Add("[id_medecin]",OleDbType.Integer).Value = vID;
				SqlManager.ExecuteNonQueryProcedure();
			}
			catch (Exception e)
			{
                Log.GetInstance().Write(e.Message, "DoctorManager.Update()", LogType.Critical);
				throw;
			}
		}

		#region Implicit operator
		/// <summary>
		/// Return the current DoctorManager Convert to a string (Name + Surname : ToString())
		/// </summary>
		/// <param name="_DoctorManager"></param>
		/// <returns></returns>
		public static implicit operator string(DoctorManager _DoctorManager)
		{
			// Lets a DoctorManager stand where a string is expected, giving ToString's "Prenom
			// Nom" text.
			return _DoctorManager.ToString();
		}
		#endregion

		#region Getter and Setter
		/// <summary>
		/// Hidden from the PropertyGrid so the key cannot be edited there.
		/// </summary>
		[Browsable(false)]
		public int ID
		{
			get
			{
				return vID;
			}
			set
			{
				vID = value;
			}
		}

		/// <summary>
		/// The numeric prefixes in DisplayName and Category keep the PropertyGrid, which sorts
		/// entries alphabetically, showing groups and fields in this order.
		/// </summary>
		[DisplayName("1.1- Nom")]
		[Category("1- Données privés")]
		[Description("Nom du médecin")]
		public string Nom
		{
			get
			{
				return vNom;
			}
			set
			{
				vNom = value;
			}
		}
		[DisplayName("1.2- Prénom")]
		[Description("Prénom du médecin")]
		[Category("1- Données privés")]
		public string Prenom
		{
			get
			{
				return vPrenom;
			}
			set
			{
				vPrenom = value;
			}
		}
		[Category("2- Adresse")]
		[DisplayName("2.1- Rue et numéro")]
		[Description("Rue et numéro")]
		public string Adresse
		{
			get
			{
				return vAdresse;
			}
			set
			{
				vAdresse = value;
			}
		}
		[Category("2- Adresse")]
		[Description("Ville")]
		[DisplayName("2.2- Ville")]
		public string Ville
		{
			get
			{
				return vVille;
			}
			set
			{
				vVille = value;
			}
		}
		[Category("2- Adresse")]
		[Description("Code postal")]
		[DisplayName("2.3- Code postal")]
		public string CodePostal
		{
			get
			{
				return vCodePostal;
			}
			set
			{
				vCodePostal = value;
			}
		}
		[Category("3- Téléphone Fax")]
		[Description("Téléphone")]
		[DisplayName("3.1- Téléphone")]
		public string Telephone
		{
			get
			{
				return vTelephone;
			}
			set
			{
				vTelephone = value;
			}
		}
		[Description("Fax")]
		[Category("3- Téléphone Fax")]
		[DisplayName("3.2- Fax")]
		public string Fax
		{
			get
			{
				return vFax;
			}
			set
			{
				vFax = value;
			}
		}
		[Category("4- Spécialité")]
		[Description("Est-ce un homeopathe?")]
		[DisplayName("4.1- Homéopathe")]
		public bool IsHomeo
		{
			get
			{
				return vIsHomeo;
			}
			set
			{
				vIsHomeo = value;
			}
		}
		[DisplayName("4.2- Médecin traitant")]
		[Description("Est-ce un médecin traitant?")]
		[Category("4- Spécialité")]
		public bool IsMedecin
		{
			get
			{
				return vIsMedecin;
			}
			set
			{
				vIsMedecin = value;
			}
		}
		#endregion
	}
}
