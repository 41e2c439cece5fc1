namespace Dalrazo.Datos.Entidades {
	/// <summary>
	/// A row of DALRAZO_PKG.PROMPTS: the text of one item of a screen format.
	/// </summary>
	public class Dalrazo_pkg__PROMPTS_RES {
		public string ITEM { get; set; }
		public string TEXTO { get; set; }
	}
}
