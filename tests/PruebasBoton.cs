/*
 * Checks Boton on a Ventana that hosts it: a click sets the DialogResult of the Ventana's
 * Formulario and raises Click once, an image with no text is drawn centred, and a cancelled
 * validation of the focused field stops the click entirely.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dalrazo.Windows.Forms;
using Xunit;

public class PruebasBoton
{
    [Fact]
    public void Clic_FijaElDialogResultDelFormulario()
    {
        var l_boton = new Boton { DialogResult = DialogResult.OK };
        int l_clics = 0;
        l_boton.Click += (s, e) => l_clics++;
        using (var l_ventana = new Ventana(l_boton))
        {
            l_boton.PerformClick();
            Assert.Equal(DialogResult.OK, l_ventana.Formulario.DialogResult);
            Assert.Equal(1, l_clics);
        }
    }

    [Fact]
    public void SoloConImagen_LaDibujaEnElCentro()
    {
        using (var l_imagen = new Bitmap(10, 10))
        using (var l_boton = new Boton { Imagen = l_imagen, Size = new Size(60, 30) })
        using (var l_dibujo = new Bitmap(60, 30))
        {
            using (var l_g = Graphics.FromImage(l_imagen)) l_g.Clear(Color.Magenta);
            l_boton.DrawToBitmap(l_dibujo, new Rectangle(0, 0, 60, 30));
            // The 10x10 image centred in 60x30 spans x 25..34 and y 10..19, so the middle pixel
            // (30, 15) must be magenta.
            Assert.Equal(Color.Magenta.ToArgb(), l_dibujo.GetPixel(30, 15).ToArgb());
        }
    }

    [FactSinMono("Mono 6.8: Form.Validate() no valida, siempre devuelve true")]
    public void ValidacionFallida_DetieneElClic()
    {
        var l_cuadro = new CuadroTexto();
        var l_boton = new Boton { DialogResult = DialogResult.OK };
        int l_clics = 0;
        l_boton.Click += (s, e) => l_clics++;
        l_cuadro.Validating += (s, e) => e.Cancel = true;
        using (var l_ventana = new Ventana(l_cuadro, l_boton))
        {
            // Focusing the box and then changing its text makes the click validate it first; the
            // handler cancels, so the click must neither close nor count.
            l_cuadro.Focus();
            l_cuadro.Text = "X";
            l_boton.PerformClick();
            Assert.Equal(DialogResult.None, l_ventana.Formulario.DialogResult);
            Assert.Equal(0, l_clics);
        }
    }
}
