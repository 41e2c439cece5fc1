/*
 * Tests that CargarHtml turns local PNG and JPG image sources into inline attachments referenced
 * by cid, appended after the existing attachments, while other images keep their sources.
 */
using Dalrazo.Sga.CambioUbicacion.Email;
using Xunit;

public class PruebasUtilidadesMensaje
{
    [Fact]
    public void CargarHtml_AdjuntaJpgYPngLocales_YDejaLasDemas()
    {
        var l_previo = new Adjunto("/tmp/previo.pdf");
        var l_mensaje = new Mensaje { Adjuntos = new[] { l_previo } };
        // Of the three images only the PNG and the JPG qualify; the GIF source stays as written.
        l_mensaje.CargarHtml("<p><img src=\"/img/mi logo.png\"><img src=\"/img/pale.jpg\"><img src=\"icono.gif\"></p>");

        Assert.Equal(3, l_mensaje.Adjuntos.Length);
        Assert.Same(l_previo, l_mensaje.Adjuntos[0]);
        Adjunto l_png = l_mensaje.Adjuntos[1], l_jpg = l_mensaje.Adjuntos[2];
        Assert.Equal(new[] { "/img/mi logo.png", "image/png" }, new[] { l_png.Ruta, l_png.Tipo });
        Assert.Equal(new[] { "/img/pale.jpg", "image/jpeg" }, new[] { l_jpg.Ruta, l_jpg.Tipo });
        // The id ends with the file name without its extension, with the space replaced by an
        // underscore.
        Assert.EndsWith("_mi_logo", l_png.Id);
        Assert.NotEqual(l_png.Id, l_jpg.Id);
        Assert.Contains("src=\"cid:" + l_png.Id + "\"", l_mensaje.Texto);
        Assert.Contains("src=\"cid:" + l_jpg.Id + "\"", l_mensaje.Texto);
        Assert.Contains("src=\"icono.gif\"", l_mensaje.Texto);
    }
}
