namespace Dalrazo.Bd.ConversionUnidades
{
	/// <summary>
	/// Converts quantities of any article to and from the visual unit.
	/// </summary>
	public interface IConversorUnidades
	{
		decimal? ConvertirVisual(string p_gaart_cod, TipoUnidadArticulo p_tipoUnidadArticulo, decimal? p_cantidadVisual);
		decimal? ConvertirAVisual(string p_gaart_cod, TipoUnidadArticulo p_tipoUnidadArticulo, decimal? p_cantidad);
		decimal? ConvertirVisual(string p_gaart_cod, string p_gaunitip_cod, decimal? p_cantidadVisual);
		decimal? ConvertirAVisual(string p_gaart_cod, string p_gaunitip_cod, decimal? p_cantidad);
	}
}
