using System;

namespace PhoenixDLL.Class.Interface
{
	/// <summary>
	/// Gestionnaire d'un enregistrement de la base de données
	/// </summary>
	public interface IManager<T>
	{
		T Create();
		void Add();
		void Update();
		void Delete();
	}
}
