/*
 * Obtains a delegate from Funcion.Crear for the transaction's connection, then calls it with the
 * transaction and code and returns its string result.
 */
using System;
using System.Data;

namespace Dalrazo.Sga.CambioUbicacion.Bd {
	public static class Ggmenvio_pkg {
		[Nombre       ("GGMENVIO_PKG.DESCRIP")]
		[return: VARCHAR2(4000)]
		public delegate string __DESCRIP (
			IDbTransaction p_transaccion,
			[VARCHAR2(    4)] string p_ggmenvio_cod
		);

		public static string DESCRIP (
			IDbTransaction p_transaccion,
			string p_ggmenvio_cod
		) {
			IDbConnection conn = p_transaccion.Connection;

			__DESCRIP f;
			try {
				f = Funcion.Crear<__DESCRIP>(conn, null);
			} catch (Exception x) {
				// Errors from creating and from calling the delegate are both rethrown as
				// DalrazoException, keeping the original message and adding the
				// "GGMENVIO_PKG.DESCRIP" name.
				throw new DalrazoException(x.Message, "GGMENVIO_PKG.DESCRIP");
			}

			string ret;
			try {
				ret = f (
					p_transaccion,
					p_ggmenvio_cod
				);
			} catch (Exception x) {
				throw new DalrazoException(x.Message, "GGMENVIO_PKG.DESCRIP");
			} 
			return ret;
		}
	}
}
