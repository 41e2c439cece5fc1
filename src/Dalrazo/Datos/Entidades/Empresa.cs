namespace Dalrazo.Datos.Entidades {
	/// <summary>
	/// A company, in its group.
	/// </summary>
	public class Empresa : IEmpresa {
		public string Codigo { get; private set; }
		public GrupoEmpresa Grupo { get; private set; }

		public Empresa(string p_codigo, GrupoEmpresa p_grupo) {
			Codigo = p_codigo;
			Grupo = p_grupo;
		}
	}

	/// <summary>
	/// A group of companies.
	/// </summary>
	public class GrupoEmpresa {
		public string Codigo { get; private set; }

		public GrupoEmpresa(string p_codigo) {
			Codigo = p_codigo;
		}
	}
}
