namespace Dalrazo.Sga.CambioUbicacion.Email
{
    /// <summary>
    /// Prioridad del mensaje; Normal es la de por defecto.
    /// </summary>
    public enum PrioridadMensaje
    {
        Normal,
        Baja,
        Alta
    }
}
