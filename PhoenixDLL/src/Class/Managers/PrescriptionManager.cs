/*
 * Groups one prescription's date, patient, drug and free remark behind plain properties. A fresh
 * prescription owns its own new, empty patient and drug objects, so their fields can be set at
 * once.
 */
using System;

namespace PhoenixDLL.Class.Managers
{
	/// <summary>
	/// Prescription d'un médicament à un patient
	/// </summary>
	public class PrescriptionManager
	{
		/// <summary>
		/// DateTime.Today has a zero time part, so the default date carries no hour.
		/// </summary>
		protected DateTime vDate = DateTime.Today;
		protected PatientManager vPatientManager = new PatientManager();
		protected DrugsManager vDrugsManager = new DrugsManager();
		protected string vRemark = "";

		#region Getter and Setter
		public DateTime Date
		{
			get
			{
				return vDate;
			}
			set
			{
				vDate = value;
			}
		}
		public PatientManager PatientManager
		{
			get
			{
				return vPatientManager;
			}
			set
			{
				vPatientManager = value;
			}
		}
		public DrugsManager DrugsManager
		{
			get
			{
				return vDrugsManager;
			}
			set
			{
				vDrugsManager = value;
			}
		}
		public string Remark
		{
			get
			{
				return vRemark;
			}
			set
			{
				vRemark = value;
			}
		}
		#endregion
	}
}
