using System;

namespace Dalrazo.Datos {
	/// <summary>
	/// Runs work against the database, each call in a transaction of its own.
	/// </summary>
	public interface IConector {
		void Ejecutar(Action<IContexto> p_accion);
		T Ejecutar<T>(Func<IContexto, T> p_funcion);
	}
}
