using Dalrazo.Bd;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;

namespace Dalrazo.Rf {
	/// <summary>
	/// Reads company parameters.
	/// </summary>
	public static class UtilidadesParametroDalrazo {
		/// <summary>
		/// The parameter's value for the company; null when it is not defined.
		/// </summary>
		public static ParametroDalrazo ObtenerParametroDalrazo(IContexto p_contexto, string p_nombre, IEmpresa p_empresa) {
			return ObtenerParametroDalrazo(p_contexto, p_nombre, p_empresa, null);
		}

		/// <summary>
		/// The parameter's value for the company, or p_valorPorDefecto when it is not defined.
		/// </summary>
		public static ParametroDalrazo ObtenerParametroDalrazo(IContexto p_contexto, string p_nombre, IEmpresa p_empresa, string p_valorPorDefecto) {
			string l_valor = Dalrazo_pkg.PARAMETRO(p_contexto.Transaccion, p_empresa.Codigo, p_nombre);
			return new ParametroDalrazo(l_valor ?? p_valorPorDefecto);
		}
	}

	/// <summary>
	/// A company parameter as read.
	/// </summary>
	public class ParametroDalrazo {
		public string Valor { get; private set; }

		public ParametroDalrazo(string p_valor) {
			Valor = p_valor;
		}
	}
}
