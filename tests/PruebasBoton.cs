using System;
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
            l_cuadro.Focus();
            l_cuadro.Text = "X";
            l_boton.PerformClick();
            Assert.Equal(DialogResult.None, l_ventana.Formulario.DialogResult);
            Assert.Equal(0, l_clics);
        }
    }
}
