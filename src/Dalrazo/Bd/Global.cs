using System;
using System.Data;
using Dalrazo.Sga.CambioUbicacion.Bd;

namespace Dalrazo.Bd {
	/// <summary>
	/// Typed wrappers for stored functions outside any package.
	/// </summary>
	public static class Global {
		[Nombre       ("GAUNITIP_C_CONVER_GAART")]
		public delegate decimal? __GAUNITIP_C_CONVER_GAART (
			IDbTransaction p_transaccion,
			[VARCHAR2(    4)] string p_empgrupo_cod,
			[VARCHAR2(   20)] string p_gaart_cod,
			DateTime p_fecdesde,
			[VARCHAR2(    6)] string p_gaunitip_des,
			decimal? p_cantidad,
			[VARCHAR2(    6)] string p_gaunitip_ori
		);

		/// <summary>
		/// p_cantidad, in unit p_gaunitip_ori, converted to unit p_gaunitip_des with the article's
		/// factors valid on p_fecdesde. A null quantity stays null.
		/// </summary>
		public static decimal? GAUNITIP_C_CONVER_GAART (
			IDbTransaction p_transaccion,
			string p_empgrupo_cod,
			string p_gaart_cod,
			DateTime p_fecdesde,
			string p_gaunitip_des,
			decimal? p_cantidad,
			string p_gaunitip_ori
		) {
			try {
				return Funcion.Crear<__GAUNITIP_C_CONVER_GAART>(p_transaccion.Connection, null) (
					p_transaccion,
					p_empgrupo_cod,
					p_gaart_cod,
					p_fecdesde,
					p_gaunitip_des,
					p_cantidad,
					p_gaunitip_ori
				);
			} catch (Exception x) {
				throw new DalrazoException(x.Message, "GAUNITIP_C_CONVER_GAART");
			}
		}
	}
}
