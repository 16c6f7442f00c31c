/*
 * Holds a patient's last name, first name and sex as plain settable values, starting from empty
 * names and Female.
 */
using System;

using PhoenixDLL.Class;

namespace PhoenixDLL.Class.Managers
{
	/// <summary>
	/// Patient d'une prescription
	/// </summary>
	public class PatientManager
	{
		protected string vNom = "";
		protected string vPrenom = "";
		protected PhysicalGender vSex = PhysicalGender.Female;

		/// <summary>
		/// Return the full name of the patient
		/// </summary>
		public override string ToString()
		{
			// The first name comes first, so Prenom "Anne" and Nom "Martin" give "Anne Martin";
			// with both names empty the result is a single space.
			return this.Prenom + " " + this.Nom;
		}

		#region Getter and Setter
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
		public PhysicalGender Sex
		{
			get
			{
				return vSex;
			}
			set
			{
				vSex = value;
			}
		}
		#endregion
	}
}
