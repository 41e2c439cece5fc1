using System.Data;
using Dalrazo.Bd;
using Dalrazo.Bd.ConversionUnidades;
using Dalrazo.Datos.Entidades;

namespace Dalrazo.Datos {
	/// <summary>
	/// What a call of a conector runs with: its transaction and the packages over it.
	/// </summary>
	public interface IContexto {
		IDbTransaction Transaccion { get; }
		Rf_sga_pkg Rf_sga_pkg { get; }
		Cs_accspy_pkg Cs_accspy_pkg { get; }
		IConversorUnidades ObtenerConversor(GrupoEmpresa p_grupo, string p_paramSGA_GAUNITIP_VISUAL);
	}
}
