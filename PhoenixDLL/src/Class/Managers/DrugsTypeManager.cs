/*
 * Holds one settable type string for a drug, empty rather than null until it is set.
 */
using System;

namespace PhoenixDLL.Class.Managers
{
	/// <summary>
	/// Type d'un médicament
	/// </summary>
	public class DrugsTypeManager
	{
		protected string vType = "";

		#region Getter and Setter
		public string Type
		{
			get
			{
				return vType;
			}
			set
			{
				vType = value;
			}
		}
		#endregion
	}
}
