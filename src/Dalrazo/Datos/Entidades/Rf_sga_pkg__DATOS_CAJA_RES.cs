namespace Dalrazo.Datos.Entidades {
	/// <summary>
	/// A row of RF_SGA_PKG.DATOS_CAJA: a pallet, where it is and what it holds.
	/// </summary>
	public class Rf_sga_pkg__DATOS_CAJA_RES {
		public string COD { get; set; }
		public string GAART_COD { get; set; }
		public string GVPALLETIP_COD { get; set; }
		public string GAALMNOM_ACT { get; set; }
		public string GAUBIC_ACT { get; set; }
		public string LOTE { get; set; }
		public decimal? CANTIDAD1 { get; set; }
		public decimal? CANTIDAD2 { get; set; }
	}
}
