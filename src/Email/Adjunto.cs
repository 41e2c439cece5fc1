using System;

namespace Dalrazo.Sga.CambioUbicacion.Email
{
    /// <summary>
    /// Adjunto de un correo electrónico.
    /// </summary>
    public class Adjunto
    {
        /// <summary>
        /// Ruta del archivo.
        /// </summary>
        public String Ruta { get; private set; }

        /// <summary>
        /// Identificador de la imagen incrustada en el cuerpo del email.
        /// </summary>
        public String Id { get; private set; }

        /// <summary>
        /// Tipo de adjunto. (image, etc.)
        /// </summary>
        public String Tipo { get; private set; }

        /// <summary>
        /// Crea una nueva instancia de adjunto.
        /// </summary>
        /// <param name="p_ruta">Ruta del archivo.</param>
        public Adjunto(String p_ruta)
            : this(p_ruta, null, null)
        { }

        /// <summary>
        /// Crea una nueva instancia de adjunto.
        /// </summary>
        /// <param name="p_ruta">Ruta del archivo.</param>
        /// <param name="p_id">Identificador de la imagen incrustada en el cuerpo del email.</param>
        /// <param name="p_tipo">Tipo de adjunto. (imagen, etc.)</param>
        public Adjunto(String p_ruta, String p_id, String p_tipo)
        {
            // No value is checked. The one-argument constructor leaves Id and Tipo null, and all
            // three values are fixed once set because the setters are private.
            Ruta = p_ruta;
            Id = p_id;
            Tipo = p_tipo;
        }
    }
}
