using System.Data;
using Dalrazo.Bd;
using Dalrazo.Bd.ConversionUnidades;
using Dalrazo.Datos.Entidades;

namespace Dalrazo.Datos {
	/// <summary>
	/// Context of one transaction.
	/// </summary>
	public class Contexto : IContexto {
		public IDbTransaction Transaccion { get; private set; }
		public Rf_sga_pkg Rf_sga_pkg { get; private set; }
		public Cs_accspy_pkg Cs_accspy_pkg { get; private set; }

		public Contexto(IDbTransaction p_transaccion) {
			Transaccion = p_transaccion;
			Rf_sga_pkg = new Rf_sga_pkg(p_transaccion);
			Cs_accspy_pkg = new Cs_accspy_pkg(p_transaccion);
		}

		/// <summary>
		/// A unit converter of the group to the visual unit ("UNI1" or "PRESEN").
		/// </summary>
		public IConversorUnidades ObtenerConversor(GrupoEmpresa p_grupo, string p_paramSGA_GAUNITIP_VISUAL) {
			return Conversor.Obtener(Transaccion, p_grupo.Codigo, p_paramSGA_GAUNITIP_VISUAL);
		}
	}
}
