using System;

namespace PhoenixDLL.Class
{
	/// <summary>
	/// Options du programme en cours : une seule instance
	/// </summary>
	public class Options
	{
		private static readonly Options vInstance = new Options();

		protected string vPath = "";
		protected bool   vIsFirstInstance = true;

		public static Options GetInstance()
		{
			return vInstance;
		}

		public static Options Instance
		{
			get
			{
				return vInstance;
			}
		}

		#region Getter and Setter
		/// <summary>
		/// Chemin de la base de données
		/// </summary>
		public string Path
		{
			get
			{
				return vPath;
			}
			set
			{
				vPath = value;
			}
		}

		public bool IsFirstInstance
		{
			get
			{
				return vIsFirstInstance;
			}
			set
			{
				vIsFirstInstance = value;
			}
		}
		#endregion
	}
}
