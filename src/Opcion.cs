namespace Dalrazo.Sga.CambioUbicacion
{
	/// <summary>
	/// What the screen moves: a pallet to another location of its store, or into another store.
	/// </summary>
	public enum Opcion
	{
		CambioUbicacion,
		CambioAlmacen
	}
}
