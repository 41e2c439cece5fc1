using System;
using System.Data;

namespace Dalrazo.Datos {
	/// <summary>
	/// Conector over one connection, opened on first use. Each call runs in a transaction that is
	/// committed when the call returns and rolled back when it throws.
	/// </summary>
	public class Conector : IConector {
		private readonly IDbConnection conexion;

		public Conector(IDbConnection p_conexion) {
			conexion = p_conexion;
		}

		public void Ejecutar(Action<IContexto> p_accion) {
			Ejecutar<object>(p_contexto => { p_accion(p_contexto); return null; });
		}

		public T Ejecutar<T>(Func<IContexto, T> p_funcion) {
			if (conexion.State != ConnectionState.Open)
				conexion.Open();

			using (IDbTransaction l_transaccion = conexion.BeginTransaction()) {
				T l_resultado;
				try {
					l_resultado = p_funcion(new Contexto(l_transaccion));
				} catch {
					l_transaccion.Rollback();
					throw;
				}
				l_transaccion.Commit();
				return l_resultado;
			}
		}
	}
}
