namespace Dalrazo.Sga.CambioUbicacion.Email
{
    /// <summary>
    /// Cuándo se pide notificación de la entrega del mensaje.
    /// </summary>
    public enum NotificacionEntrega
    {
        Ninguna,
        EntregaSatisfactoria,
        EntregaFallida,
        EntregaAplazada
    }
}
