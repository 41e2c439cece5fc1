namespace Dalrazo.Datos.Entidades {
	/// <summary>
	/// A row of CS_ACCSPY_PKG.DAME_GAALMNOM_USUARIO: a store.
	/// </summary>
	public class Cs_accspy_pkg__DAME_GAALMNOM_USUARIO_RES {
		public string COD { get; set; }
		public string DESCRIP { get; set; }
	}
}
