using System;
using System.Data;
using Dalrazo.Datos.Entidades;
using Dalrazo.Sga.CambioUbicacion.Bd;

namespace Dalrazo.Bd {
	/// <summary>
	/// Typed wrapper for the package CS_ACCSPY_PKG (user access and article presentations). An
	/// instance runs its routines on the transaction it was made with.
	/// </summary>
	public class Cs_accspy_pkg {
		private readonly IDbTransaction transaccion;

		public Cs_accspy_pkg(IDbTransaction p_transaccion) {
			transaccion = p_transaccion;
		}

		[Nombre       ("CS_ACCSPY_PKG.DAME_ARTICULO_PRESEN")]
		public delegate void __DAME_ARTICULO_PRESEN (
			IDbTransaction p_transaccion,
			[VARCHAR2(    4)] string p_empgrupo_cod,
			[VARCHAR2(   20)] string p_gaart_cod,
			[VARCHAR2(    6)] out string p_gaunitip_cod_uni1,
			[VARCHAR2(   40)] out string p_gaunitip_des_uni1,
			[VARCHAR2(    6)] out string p_gaunitip_cod_presen,
			[VARCHAR2(    6)] out string p_gaunitip_cod_1u,
			[VARCHAR2(    6)] out string p_gaunitip_cod_presen_elegida,
			[VARCHAR2(   40)] out string p_gaunitip_des_presen
		);

		/// <summary>
		/// The article's unit codes, in the order Conversor reads them.
		/// </summary>
		public static void DAME_ARTICULO_PRESEN (
			IDbTransaction p_transaccion,
			string p_empgrupo_cod,
			string p_gaart_cod,
			out string p_gaunitip_cod_uni1,
			out string p_gaunitip_des_uni1,
			out string p_gaunitip_cod_presen,
			out string p_gaunitip_cod_1u,
			out string p_gaunitip_cod_presen_elegida,
			out string p_gaunitip_des_presen
		) {
			try {
				Funcion.Crear<__DAME_ARTICULO_PRESEN>(p_transaccion.Connection, null) (
					p_transaccion,
					p_empgrupo_cod,
					p_gaart_cod,
					out p_gaunitip_cod_uni1,
					out p_gaunitip_des_uni1,
					out p_gaunitip_cod_presen,
					out p_gaunitip_cod_1u,
					out p_gaunitip_cod_presen_elegida,
					out p_gaunitip_des_presen
				);
			} catch (Exception x) {
				throw new DalrazoException(x.Message, "CS_ACCSPY_PKG.DAME_ARTICULO_PRESEN");
			}
		}

		[Nombre       ("CS_ACCSPY_PKG.DAME_GAALMNOM_USUARIO")]
		public delegate Cs_accspy_pkg__DAME_GAALMNOM_USUARIO_RES[] __DAME_GAALMNOM_USUARIO (
			IDbTransaction p_transaccion,
			[VARCHAR2(    4)] string p_empgrupo_cod
		);

		/// <summary>
		/// The stores of the group that the connected user may use.
		/// </summary>
		public Cs_accspy_pkg__DAME_GAALMNOM_USUARIO_RES[] DAME_GAALMNOM_USUARIO (
			string p_empgrupo_cod
		) {
			try {
				return Funcion.Crear<__DAME_GAALMNOM_USUARIO>(transaccion.Connection, null) (
					transaccion,
					p_empgrupo_cod
				);
			} catch (Exception x) {
				throw new DalrazoException(x.Message, "CS_ACCSPY_PKG.DAME_GAALMNOM_USUARIO");
			}
		}
	}
}
