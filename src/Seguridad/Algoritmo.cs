namespace Dalrazo.Sga.CambioUbicacion.Seguridad
{
    /// <summary>
    /// Algoritmo de hash con el que se deriva la llave.
    /// </summary>
    internal enum Algoritmo
    {
        SHA256,
        SHA512
    }
}
