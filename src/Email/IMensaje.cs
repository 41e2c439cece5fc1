/*
 * Describes an e-mail message that is filled in and then sent with Enviar: the sender, three
 * recipient arrays, the subject, attachments, body text, a delivery notice and a priority.
 */
using System;

namespace Dalrazo.Sga.CambioUbicacion.Email
{
    /// <summary>
    /// Mensaje de correo electrónico que se puede enviar.
    /// </summary>
    public interface IMensaje
    {
        String Remitente { get; set; }
        String[] Destinatarios { get; set; }
        String[] DestinatariosCopia { get; set; }
        String[] DestinatariosOcultos { get; set; }
        String Asunto { get; set; }
        Adjunto[] Adjuntos { get; set; }
        String Texto { get; set; }
        NotificacionEntrega Notificacion { get; set; }
        PrioridadMensaje Prioridad { get; set; }

        void Enviar();
    }
}
