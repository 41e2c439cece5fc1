using System;
using System.Linq;
using System.Net;
using System.Net.Mail;

namespace Dalrazo.Sga.CambioUbicacion.Email {
    /// <summary>
    /// Representa un mensaje normal a ser transmitido por protocolo SMTP a traves del
    /// servidor de Gmail.
    /// </summary>
    public class MensajeGmail : IMensaje {
        /// <summary>
        /// Los credenciales de acceso al host.
        /// </summary>
        private NetworkCredential credencialesEnvio;

        /// <summary>
        /// El remitente del mensaje a ser enviado.
        /// </summary>
        public String Remitente { get; set; }

        /// <summary>
        /// La lista de direcciones de los destinatarios del mensaje a ser enviado.
        /// Representa a los destinatarios "principales" del mensaje.
        /// </summary>
        public String[] Destinatarios { get; set; }

        /// <summary>
        /// La lista de direcciones de los destinatarios del mensaje a ser enviado.
        /// Representa a los destinatarios que deben recibir una "copia" del mensaje.
        /// </summary>
        public String[] DestinatariosCopia { get; set; }

        /// <summary>
        /// La lista de direcciones de los destinatarios del mensaje a ser enviado.
        /// Representa a los destinatarios que deben recibir una "copia oculta" del mensaje.
        /// Esto es, aquellos que reciben una copia de los mensajes del modo en el que no
        /// es accesible a el resto de destinatarios del mensaje su lista de destinatarios.
        /// </summary>
        public String[] DestinatariosOcultos { get; set; }

        /// <summary>
        /// El (carácter) de "asunto" del mensaje a enviar.
        /// </summary>
        public String Asunto { get; set; }

        /// <summary>
        /// La lista de adjutnos.
        /// </summary>
        public Adjunto[] Adjuntos { get; set; }

        /// <summary>
        /// El "contenido textual" del mensaje. Actualmente se codifica con UTF8.
        /// </summary>
        public String Texto { get; set; }

        /// <summary>
        /// El modo de notificación de entrega a utilizar por parte del mensaje.
        /// Por defecto es <see cref="NotificacionEntrega.EntregaFallida"/>.
        /// </summary>
        public NotificacionEntrega Notificacion { get; set; }

        /// <summary>
        /// La prioridad del mensaje.
        /// </summary>
        public PrioridadMensaje Prioridad { get; set; }

        /// <summary>
        /// Crea una nueva instancia de <see cref="MensajeGmail"/> para ser enviado a traves del
        /// servidor de Gmail.
        /// </summary>
        /// <param name="p_usuario">El usuario que debe identificar el mensaje al realizar
        /// el envio.</param>
        /// <param name="p_password">El password que debe utilizar el mensaje al realizar el
        /// envio.</param>
        public MensajeGmail(string p_usuario, string p_password) {
            // Only user and password; host, port and SSL are fixed when sending.
            credencialesEnvio = new NetworkCredential(p_usuario, p_password);
            Notificacion = NotificacionEntrega.EntregaFallida;
        }

        /// <summary>
        /// Envia el mensaje a según su configuración.
        /// </summary>
        public void Enviar() {
            using (MailMessage l_mensaje = new MailMessage()) {
                // MailAddress throws if Remitente is null or malformed.
                l_mensaje.From = new MailAddress(Remitente);

                // Null recipient lists count as empty, as in Mensaje.
                foreach(var l_destinatario in Destinatarios ?? Enumerable.Empty<String>())
                    l_mensaje.To.Add(l_destinatario);

                foreach(var l_copia in DestinatariosCopia ?? Enumerable.Empty<String>())
                    l_mensaje.CC.Add(l_copia);

                foreach(var l_copiaOculta in DestinatariosOcultos ?? Enumerable.Empty<String>())
                    l_mensaje.Bcc.Add(l_copiaOculta);

                l_mensaje.Subject = Asunto;

                // ContentId ties each attachment to "cid:" references written by CargarHtml.
                foreach(var l_adjunto in Adjuntos ?? Enumerable.Empty<Adjunto>())
                    l_mensaje.Attachments.Add(new Attachment(l_adjunto.Ruta, l_adjunto.Tipo) {
                        ContentId = l_adjunto.Id
                    });

                l_mensaje.Body = Texto;
                l_mensaje.IsBodyHtml = true;

                // An unknown notification value throws and nothing is sent.
                switch (Notificacion) {
                    case NotificacionEntrega.EntregaSatisfactoria:
                        l_mensaje.DeliveryNotificationOptions = DeliveryNotificationOptions.OnSuccess;
                        break;
                    case NotificacionEntrega.EntregaFallida:
                        l_mensaje.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;
                        break;
                    case NotificacionEntrega.EntregaAplazada:
                        l_mensaje.DeliveryNotificationOptions = DeliveryNotificationOptions.Delay;
                        break;
                    case NotificacionEntrega.Ninguna:
                        l_mensaje.DeliveryNotificationOptions = DeliveryNotificationOptions.None;
                        break;
                    default:
                        throw new InvalidOperationException();
                }

                // An unknown priority throws and nothing is sent.
                switch (Prioridad) {
                    case PrioridadMensaje.Normal:
                        l_mensaje.Priority = MailPriority.Normal;
                        break;
                    case PrioridadMensaje.Baja:
                        l_mensaje.Priority = MailPriority.Low;
                        break;
                    case PrioridadMensaje.Alta:
                        l_mensaje.Priority = MailPriority.High;
                        break;
                    default:
                        throw new InvalidOperationException();
                }

                using (var l_cliente = new SmtpClient())
                {
                    l_cliente.Credentials = credencialesEnvio;
                    // Port 587 with EnableSsl uses STARTTLS on Gmail's submission port; these three
                    // settings must change together.
                    l_cliente.Port = 587;
                    l_cliente.Host = "smtp.gmail.com";
                    l_cliente.EnableSsl = true;

                    l_cliente.Send(l_mensaje);
                }
            }
        }
    }
}
