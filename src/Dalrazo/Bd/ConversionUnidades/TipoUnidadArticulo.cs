namespace Dalrazo.Bd.ConversionUnidades
{
	/// <summary>
	/// Which of the article's units a quantity is in.
	/// </summary>
	public enum TipoUnidadArticulo
	{
		PrimeraUnidad,
		Presentacion
	}
}
