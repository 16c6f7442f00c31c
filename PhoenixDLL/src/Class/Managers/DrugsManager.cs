/*
 * Holds a drug's name and type as plain settable values; a fresh object has an empty name and its
 * own empty DrugsTypeManager rather than nulls.
 */
using System;

namespace PhoenixDLL.Class.Managers
{
	/// <summary>
	/// Médicament d'une prescription
	/// </summary>
	public class DrugsManager
	{
		protected string vName = "";
		protected DrugsTypeManager vDrugsType = new DrugsTypeManager();

		#region Getter and Setter
		public string Name
		{
			get
			{
				return vName;
			}
			set
			{
				vName = value;
			}
		}
		public DrugsTypeManager DrugsType
		{
			get
			{
				return vDrugsType;
			}
			set
			{
				vDrugsType = value;
			}
		}
		#endregion
	}
}
