using System;
using System.Data;
using Dalrazo.Bd.ConversionUnidades;
using Dalrazo.Datos.Entidades;
using Dalrazo.Sga.CambioUbicacion.Bd;

namespace Dalrazo.Bd {
	/// <summary>
	/// Typed wrapper for the package RF_SGA_PKG (RF warehouse routines). An instance runs its
	/// routines on the transaction it was made with.
	/// </summary>
	public class Rf_sga_pkg {
		private readonly IDbTransaction transaccion;

		public Rf_sga_pkg(IDbTransaction p_transaccion) {
			transaccion = p_transaccion;
		}

		[Nombre       ("RF_SGA_PKG.EXISTE_CAJA_ACTIVA_SN")]
		[return: VARCHAR2(1)]
		public delegate string __EXISTE_CAJA_ACTIVA_SN (
			IDbTransaction p_transaccion,
			[VARCHAR2(    4)] string p_empgrupo_cod,
			[VARCHAR2(   20)] string p_gacaja_cod
		);

		[Nombre       ("RF_SGA_PKG.DATOS_CAJA")]
		public delegate Rf_sga_pkg__DATOS_CAJA_RES[] __DATOS_CAJA (
			IDbTransaction p_transaccion,
			[VARCHAR2(    4)] string p_empgrupo_cod,
			[VARCHAR2(   20)] string p_gacaja_cod
		);

		[Nombre       ("RF_SGA_PKG.IDENTIFICA_TIPO_DATO")]
		[return: VARCHAR2(10)]
		public delegate string __IDENTIFICA_TIPO_DATO (
			IDbTransaction p_transaccion,
			[VARCHAR2(    4)] string p_empgrupo_cod,
			[VARCHAR2(    4)] string p_gaalmnom_cod,
			[VARCHAR2(  100)] string p_codigo
		);

		[Nombre       ("RF_SGA_PKG.GAUBIC_PROPONER")]
		[return: VARCHAR2(20)]
		public delegate string __GAUBIC_PROPONER (
			IDbTransaction p_transaccion,
			[VARCHAR2(    4)] string p_empgrupo_cod,
			[VARCHAR2(   20)] string p_gacaja_cod,
			[VARCHAR2( 4000)] string p_gaubic_rechazadas,
			[VARCHAR2(    4)] string p_gaalmnom_cod,
			[VARCHAR2(   20)] string p_gaart_cod
		);

		[Nombre       ("RF_SGA_PKG.SGA_GAUBIC_DESTINO_VALIDA")]
		[return: VARCHAR2(1)]
		public delegate string __SGA_GAUBIC_DESTINO_VALIDA (
			IDbTransaction p_transaccion,
			[VARCHAR2(    4)] string p_empgrupo_cod,
			[VARCHAR2(    4)] string p_gaalmnom_cod,
			[VARCHAR2(   20)] string p_gaubic_cod,
			[VARCHAR2(   20)] string p_gacaja_cod,
			[VARCHAR2(   20)] string p_gaart_cod
		);

		[Nombre       ("RF_SGA_PKG.GRABAR_MOVI_TRASP")]
		public delegate void __GRABAR_MOVI_TRASP (
			IDbTransaction p_transaccion,
			[VARCHAR2(    4)] string p_empgrupo_cod,
			[VARCHAR2(   20)] string p_gacaja_cod,
			[VARCHAR2(   20)] string p_gaart_cod,
			[VARCHAR2(    4)] string p_empresa_cod,
			[VARCHAR2(    4)] string p_gaalmnom_ori,
			[VARCHAR2(   20)] string p_gaubic_ori,
			[VARCHAR2(    4)] string p_gaalmnom_des,
			[VARCHAR2(   20)] string p_gaubic_des,
			[VARCHAR2(   20)] string p_lote,
			[VARCHAR2( 4000)] string p_observaciones,
			[VARCHAR2(   30)] out string p_rowid,
			[VARCHAR2( 4000)] out string p_mensaje
		);

		/// <summary>
		/// 'S' for an active pallet of the group, else 'N'.
		/// </summary>
		public string EXISTE_CAJA_ACTIVA_SN(string p_empgrupo_cod, string p_gacaja_cod) {
			return Ejecutar("RF_SGA_PKG.EXISTE_CAJA_ACTIVA_SN", () =>
				Funcion.Crear<__EXISTE_CAJA_ACTIVA_SN>(transaccion.Connection, null)(transaccion, p_empgrupo_cod, p_gacaja_cod));
		}

		/// <summary>
		/// The pallet's rows, with CANTIDAD1 converted from the article's first unit to the visual
		/// unit of the conversor.
		/// </summary>
		public Rf_sga_pkg__DATOS_CAJA_RES[] DATOS_CAJA(IConversorUnidades p_conversor, string p_empgrupo_cod, string p_gacaja_cod) {
			var l_filas = Ejecutar("RF_SGA_PKG.DATOS_CAJA", () =>
				Funcion.Crear<__DATOS_CAJA>(transaccion.Connection, null)(transaccion, p_empgrupo_cod, p_gacaja_cod));

			foreach (var l_fila in l_filas)
				l_fila.CANTIDAD1 = p_conversor.ConvertirVisual(l_fila.GAART_COD, TipoUnidadArticulo.PrimeraUnidad, l_fila.CANTIDAD1);

			return l_filas;
		}

		/// <summary>
		/// 'UBIC', 'CAJA' or 'CAJA_UBIC' for what the code is in the store; null when neither.
		/// </summary>
		public string IDENTIFICA_TIPO_DATO(string p_empgrupo_cod, string p_gaalmnom_cod, string p_codigo) {
			return Ejecutar("RF_SGA_PKG.IDENTIFICA_TIPO_DATO", () =>
				Funcion.Crear<__IDENTIFICA_TIPO_DATO>(transaccion.Connection, null)(transaccion, p_empgrupo_cod, p_gaalmnom_cod, p_codigo));
		}

		/// <summary>
		/// A free location of the store for the pallet, none of the rejected ones; null when none
		/// is left.
		/// </summary>
		public string GAUBIC_PROPONER(string p_empgrupo_cod, string p_gacaja_cod, string p_gaubic_rechazadas, string p_gaalmnom_cod, string p_gaart_cod) {
			return Ejecutar("RF_SGA_PKG.GAUBIC_PROPONER", () =>
				Funcion.Crear<__GAUBIC_PROPONER>(transaccion.Connection, null)(transaccion, p_empgrupo_cod, p_gacaja_cod, p_gaubic_rechazadas, p_gaalmnom_cod, p_gaart_cod));
		}

		/// <summary>
		/// 'S' when the location exists and is active in the store, else 'N'.
		/// </summary>
		public string SGA_GAUBIC_DESTINO_VALIDA(string p_empgrupo_cod, string p_gaalmnom_cod, string p_gaubic_cod, string p_gacaja_cod, string p_gaart_cod) {
			return Ejecutar("RF_SGA_PKG.SGA_GAUBIC_DESTINO_VALIDA", () =>
				Funcion.Crear<__SGA_GAUBIC_DESTINO_VALIDA>(transaccion.Connection, null)(transaccion, p_empgrupo_cod, p_gaalmnom_cod, p_gaubic_cod, p_gacaja_cod, p_gaart_cod));
		}

		/// <summary>
		/// Moves the pallet and records the movement; returns the movement's row id and a message.
		/// </summary>
		public void GRABAR_MOVI_TRASP(
			string p_empgrupo_cod,
			string p_gacaja_cod,
			string p_gaart_cod,
			string p_empresa_cod,
			string p_gaalmnom_ori,
			string p_gaubic_ori,
			string p_gaalmnom_des,
			string p_gaubic_des,
			string p_lote,
			string p_observaciones,
			out string p_rowid,
			out string p_mensaje
		) {
			try {
				Funcion.Crear<__GRABAR_MOVI_TRASP>(transaccion.Connection, null) (
					transaccion,
					p_empgrupo_cod,
					p_gacaja_cod,
					p_gaart_cod,
					p_empresa_cod,
					p_gaalmnom_ori,
					p_gaubic_ori,
					p_gaalmnom_des,
					p_gaubic_des,
					p_lote,
					p_observaciones,
					out p_rowid,
					out p_mensaje
				);
			} catch (Exception x) {
				throw new DalrazoException(x.Message, "RF_SGA_PKG.GRABAR_MOVI_TRASP");
			}
		}

		/// <summary>
		/// Runs a call, rethrowing any failure naming the routine.
		/// </summary>
		private static T Ejecutar<T>(string p_rutina, Func<T> p_llamada) {
			try {
				return p_llamada();
			} catch (Exception x) {
				throw new DalrazoException(x.Message, p_rutina);
			}
		}
	}
}
