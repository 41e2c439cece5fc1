using System;
using System.Linq;
using System.Net;
using System.Net.Mail;

namespace Dalrazo.Sga.CambioUbicacion.Email
{
    /// <summary>
    /// Representa un mensaje normal a ser transmitido por protocolo SMTP.
    /// Requiere de un servidor que soporte el protocolo y que acepte los mensajes
    /// con los credenciales (usuario y password) dados.
    /// Para enviar mensajes a traves de Gmail, vea la clase
    /// <see cref="MensajeGmail"/>.
    /// </summary>
    public class Mensaje : IMensaje
    {
        /// <summary>
        /// El host "SMTP" al que se conecta el mensaje para ser enviado.
        /// </summary>
        private string host;

        /// <summary>
        /// El puerto del host al que se conecta el mensaje para ser enviado.
        /// </summary>
        private int puerto;

        /// <summary>
        /// Booleano que indica si el host SMTP requiere de conexiones encriptadas
        /// mediante SSL para enviar el mensaje.
        /// </summary>
        private bool ssl;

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
        /// Crea una nueva instancia de <see cref="Mensaje"/> para ser enviado a traves de un
        /// servidor de protocolo SMTP alojado en el host localhost. Existe la posibilidad
        /// de que falle al no disponer de un programa MTA ejecutandose en el host <c>localhost</c>.
        /// </summary>
        public Mensaje() : this(null, null, "localhost", 25) { }

        /// <summary>
        /// Crea una nueva instancia de <see cref="Mensaje"/> para ser enviado a traves de un
        /// servidor de protocolo SMTP.
        /// </summary>
        /// <param name="p_usuario">El usuario que debe identificar el mensaje al realizar
        /// el envio.</param>
        /// <param name="p_password">El password que debe utilizar el mensaje al realizar el
        /// envio.</param>
        /// <param name="p_host">El servidor de correo (host SMTP) a utilizar para enviar el
        /// mensaje.</param>
        /// <param name="p_puerto">El puerto del servidor de correo (host SMTP) a utilizar para
        /// enviar el
        /// mensaje.</param>
        public Mensaje(string p_usuario, string p_password, string p_host, Int32 p_puerto) : this(p_usuario, p_password, p_host, p_puerto, false) { }

        /// <summary>
        /// Crea una nueva instancia de <see cref="Mensaje"/> para ser enviado a traves de un
        /// servidor de protocolo SMTP.
        /// </summary>
        /// <param name="p_usuario">El usuario que debe identificar el mensaje al realizar
        /// el envio.</param>
        /// <param name="p_password">El password que debe utilizar el mensaje al realizar el
        /// envio.</param>
        /// <param name="p_host">El servidor de correo (host SMTP) a utilizar para enviar el
        /// mensaje.</param>
        /// <param name="p_puerto">El puerto del servidor de correo (host SMTP) a utilizar para
        /// enviar el
        /// mensaje.</param>
        /// <param name="p_ssl">Un booleano que indica si el host SMTP des de usar conexiones
        /// encriptadas con SSL en la comunicacion.</param>
        public Mensaje(string p_usuario, string p_password, string p_host, Int32 p_puerto, bool p_ssl) : this(p_usuario, p_password, p_host, p_puerto, p_ssl, null) { }

        /// <summary>
        /// Crea una nueva instancia de <see cref="Mensaje"/> para ser enviado a traves de un
        /// servidor de protocolo SMTP.
        /// </summary>
        /// <param name="p_usuario">El usuario que debe identificar el mensaje al realizar
        /// el envio.</param>
        /// <param name="p_password">El password que debe utilizar el mensaje al realizar el
        /// envio.</param>
        /// <param name="p_host">El servidor de correo (host SMTP) a utilizar para enviar el
        /// mensaje.</param>
        /// <param name="p_puerto">El puerto del servidor de correo (host SMTP) a utilizar para
        /// enviar el
        /// mensaje.</param>
        /// <param name="p_ssl">Un booleano que indica si el host SMTP des de usar conexiones
        /// encriptadas con SSL en la comunicacion.</param>
        /// <param name="p_dominio">El dominio del credenciales a utilizar para el envio.</param>
        public Mensaje(string p_usuario, string p_password, string p_host, Int32 p_puerto, bool p_ssl, string p_dominio) {
            // A domain is passed only when given; otherwise the two-argument credential is used,
            // so a null domain never reaches NetworkCredential.
            if (p_dominio != null) {
                credencialesEnvio = new NetworkCredential(p_usuario, p_password, p_dominio);
            } else {
                credencialesEnvio = new NetworkCredential(p_usuario, p_password);
            }

            // Host and port are stored as given and only reach SmtpClient in Enviar.
            host = p_host;
            puerto = p_puerto;
            ssl = p_ssl;
            // Notification defaults to failure notices; Prioridad is left at its enum default, so
            // it must map to a case below or Enviar throws.
            Notificacion = NotificacionEntrega.EntregaFallida;
        }

        /// <summary>
        /// Envía el mensaje a según su configuración.
        /// </summary>
        public void Enviar() {
            using (MailMessage l_mensaje = new MailMessage()) {
                // MailAddress throws if Remitente is null or not a valid address, before any
                // recipient is added.
                l_mensaje.From = new MailAddress(Remitente);

                // A null recipient array is treated as empty, so a message with no To, CC or Bcc
                // gets this far and fails only when SmtpClient sends it.
                foreach (String l_destinatario in Destinatarios ?? Enumerable.Empty<String>())
                    l_mensaje.To.Add(l_destinatario);

                foreach (String l_copia in DestinatariosCopia ?? Enumerable.Empty<String>())
                    l_mensaje.CC.Add(l_copia);

                foreach (String l_copiaOculta in DestinatariosOcultos ?? Enumerable.Empty<String>())
                    l_mensaje.Bcc.Add(l_copiaOculta);

                l_mensaje.Subject = Asunto;

                // Each attachment opens its file by path; ContentId lets HTML refer to it as
                // "cid:Id", which is how CargarHtml embeds images. The using block disposes the
                // message and with it these file streams.
                foreach (Adjunto l_adjunto in Adjuntos ?? Enumerable.Empty<Adjunto>())
                    l_mensaje.Attachments.Add(new Attachment(l_adjunto.Ruta, l_adjunto.Tipo) {
                        ContentId = l_adjunto.Id
                    });

                l_mensaje.Body = Texto;
                // The body is always sent as HTML, so plain text with markup characters will be
                // read as HTML.
                l_mensaje.IsBodyHtml = true;

                // Any value outside the four known options throws before the client is created, so
                // nothing is sent.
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

                // Same rule for priority: an unmapped value stops sending with
                // InvalidOperationException.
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

                // The client is built per send from the fields set in the constructor, and
                // disposed with the message.
                using (var l_cliente = new SmtpClient())
                {
                    l_cliente.Credentials = credencialesEnvio;
                    l_cliente.Port = puerto;
                    l_cliente.Host = host;
                    l_cliente.EnableSsl = ssl;

                    // Send is synchronous and its exceptions propagate to the caller; the client
                    // and the message are disposed either way.
                    l_cliente.Send(l_mensaje);
                }
            }
        }
    }
}
