using System;
using System.Data;
using Dalrazo.Datos.Entidades;
using Dalrazo.Sga.CambioUbicacion.Bd;

namespace Dalrazo.Bd {
	/// <summary>
	/// Typed wrapper for the package DALRAZO_PKG (company parameters and screen texts).
	/// </summary>
	public static class Dalrazo_pkg {
		[Nombre       ("DALRAZO_PKG.PARAMETRO")]
		[return: VARCHAR2(4000)]
		public delegate string __PARAMETRO (
			IDbTransaction p_transaccion,
			[VARCHAR2(    4)] string p_empresa_cod,
			[VARCHAR2(   30)] string p_parametro_cod
		);

		[Nombre       ("DALRAZO_PKG.PROMPTS")]
		public delegate Dalrazo_pkg__PROMPTS_RES[] __PROMPTS (
			IDbTransaction p_transaccion,
			[VARCHAR2(   30)] string p_formato
		);

		/// <summary>
		/// A parameter's value for a company; null when it is not defined.
		/// </summary>
		public static string PARAMETRO (
			IDbTransaction p_transaccion,
			string p_empresa_cod,
			string p_parametro_cod
		) {
			try {
				return Funcion.Crear<__PARAMETRO>(p_transaccion.Connection, null) (
					p_transaccion,
					p_empresa_cod,
					p_parametro_cod
				);
			} catch (Exception x) {
				throw new DalrazoException(x.Message, "DALRAZO_PKG.PARAMETRO");
			}
		}

		/// <summary>
		/// The prompt texts of a screen format, one row an item.
		/// </summary>
		public static Dalrazo_pkg__PROMPTS_RES[] PROMPTS (
			IDbTransaction p_transaccion,
			string p_formato
		) {
			try {
				return Funcion.Crear<__PROMPTS>(p_transaccion.Connection, null) (
					p_transaccion,
					p_formato
				);
			} catch (Exception x) {
				throw new DalrazoException(x.Message, "DALRAZO_PKG.PROMPTS");
			}
		}
	}
}
