namespace Dalrazo.Datos.Entidades {
	/// <summary>
	/// The company the screen works for.
	/// </summary>
	public interface IEmpresa {
		string Codigo { get; }
		GrupoEmpresa Grupo { get; }
	}
}
