using Dalrazo.Windows.Forms;
using Xunit;

public class PruebasCuadroTexto
{
    [Fact]
    public void Enter_ValidaUnaVez_YPasaAlSiguiente()
    {
        var l_cuadro = new CuadroTexto();
        var l_siguiente = new CuadroTexto();
        l_cuadro.Siguiente = l_siguiente;
        int l_validando = 0, l_validado = 0;
        l_cuadro.Validating += (s, e) => l_validando++;
        l_cuadro.Validated += (s, e) => l_validado++;
        using (new Ventana(l_cuadro, l_siguiente))
        {
            l_cuadro.Focus();
            l_cuadro.Text = "A-01-02";
            Ventana.PulsarEnter(l_cuadro);
            Assert.True(l_siguiente.Focused);
            l_cuadro.Focus();
            Ventana.PulsarEnter(l_cuadro);
            Assert.Equal(1, l_validando);
            Assert.Equal(1, l_validado);
        }
    }

    [Fact]
    public void ValidacionCancelada_MantieneElFoco()
    {
        var l_cuadro = new CuadroTexto();
        var l_siguiente = new CuadroTexto();
        l_cuadro.Siguiente = l_siguiente;
        int l_validado = 0;
        l_cuadro.Validating += (s, e) => e.Cancel = true;
        l_cuadro.Validated += (s, e) => l_validado++;
        using (new Ventana(l_cuadro, l_siguiente))
        {
            l_cuadro.Focus();
            l_cuadro.Text = "X";
            Ventana.PulsarEnter(l_cuadro);
            Assert.True(l_cuadro.Focused);
            Assert.False(l_siguiente.Focused);
            Assert.Equal(0, l_validado);
        }
    }
}
