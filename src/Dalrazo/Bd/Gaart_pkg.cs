/*
 * Exposes GAART_PKG.DAME_UNIDADES_ARTICULO as a static method that returns an article's first unit
 * and presentation unit codes through out arguments. The delegate type carries the routine name
 * and sizes; the wrapper gets its built delegate from Funcion.Crear and runs it on the given
 * transaction.
 */
using System;
using System.Data;
using Dalrazo.Sga.CambioUbicacion.Bd;

namespace Dalrazo.Bd {
	/// <summary>
	/// Typed wrapper for the package GAART_PKG (articles).
	/// </summary>
	public static class Gaart_pkg {
		[Nombre       ("GAART_PKG.DAME_UNIDADES_ARTICULO")]
		public delegate void __DAME_UNIDADES_ARTICULO (
			IDbTransaction p_transaccion,
			[VARCHAR2(    4)] string p_empgrupo_cod,
			[VARCHAR2(   20)] string p_gaart_cod,
			[VARCHAR2(    6)] out string p_gaunitip_cod_uni1,
			[VARCHAR2(    6)] out string p_gaunitip_cod_presen
		);

		/// <summary>
		/// The article's first unit and presentation unit codes.
		/// </summary>
		public static void DAME_UNIDADES_ARTICULO (
			IDbTransaction p_transaccion,
			string p_empgrupo_cod,
			string p_gaart_cod,
			out string p_gaunitip_cod_uni1,
			out string p_gaunitip_cod_presen
		) {
			try {
				Funcion.Crear<__DAME_UNIDADES_ARTICULO>(p_transaccion.Connection, null) (
					p_transaccion,
					p_empgrupo_cod,
					p_gaart_cod,
					out p_gaunitip_cod_uni1,
					out p_gaunitip_cod_presen
				);
			} catch (Exception x) {
				// Any failure, including one found while the delegate is built, is rethrown as
				// DalrazoException with the original message and the routine name.
				throw new DalrazoException(x.Message, "GAART_PKG.DAME_UNIDADES_ARTICULO");
			}
		}
	}
}
