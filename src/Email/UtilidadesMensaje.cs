/*
 * Rewrites an HTML body so that its images are sent as embedded attachments. Each img whose src
 * ends in a known image extension becomes an Adjunto with a unique content id, and the src is
 * replaced by a cid: reference to it. The rewritten HTML and the combined attachment list are then
 * stored on the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using System.IO;

namespace Dalrazo.Sga.CambioUbicacion.Email {
    public static class UtilidadesMensaje {
        private static IDictionary<String, String> tablaTiposMime = new Dictionary<String, String> {
            { ".jpg", "image/jpeg" },
            { ".jpeg", "image/jpeg" },
            { ".png", "image/png" },
        };

        public static void CargarHtml(this IMensaje p_mensaje, String p_html) {
            var l_documento = new HtmlDocument();
            l_documento.LoadHtml(p_html);

            var l_imagenes = l_documento.DocumentNode.Descendants("img");
            var l_adjuntos = new List<Adjunto>();

            foreach (var l_nodo in l_imagenes) {
                var l_src = l_nodo.GetAttributeValue("src", null);
                if (String.IsNullOrEmpty(l_src)) continue;

                var l_extension = Path.GetExtension(l_src);

                String l_tipo;
                // Images with other extensions keep their src unchanged. The lookup is
                // case-sensitive, so ".JPG" is skipped.
                if (!tablaTiposMime.TryGetValue(l_extension, out l_tipo)) continue;

                var l_nombre = Path.GetFileNameWithoutExtension(l_src);

                // For example, src "fotos/mi logo.png" gives an id of a new GUID followed by
                // "_mi_logo". Spaces are replaced by underscores.
                var l_id = String.Format("{0}_{1}", Guid.NewGuid().ToString(), l_nombre).Replace(' ', '_');

                var l_adjunto = new Adjunto(l_src, l_id, l_tipo);
                l_adjuntos.Add(l_adjunto);

                l_nodo.SetAttributeValue("src", "cid:" + l_id);
            }

            // New attachments are appended after any that already exist on the message.
            p_mensaje.Adjuntos = (p_mensaje.Adjuntos ?? Enumerable.Empty<Adjunto>())
                .Concat(l_adjuntos)
                .ToArray();
            p_mensaje.Texto = l_documento.DocumentNode.OuterHtml;
        }
    }
}
