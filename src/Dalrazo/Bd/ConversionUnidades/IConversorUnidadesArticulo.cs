namespace Dalrazo.Bd.ConversionUnidades
{
	/// <summary>
	/// Converts quantities of one article between its origin unit and the visual unit.
	/// </summary>
	public interface IConversorUnidadesArticulo
	{
		decimal? ConvertirVisual(decimal? p_cantidadVisual);
		decimal? ConvertirAVisual(decimal? p_cantidad);
	}
}
