/*
 * Drives CuadroTexto on a Ventana by focusing it, setting text and pressing Enter. Enter validates
 * the box once per change and moves focus to Siguiente, and a cancelled Validating keeps focus in
 * place. The obsolete Validar event fires once per Enter that ends new input.
 */
using System.Reflection;
using System.Windows.Forms;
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
            // Going back and pressing Enter again without changing the text must not validate
            // again, so both counters stay at 1.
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

    [Fact]
    public void Validar_SaltaConEnter_UnaVezPorEntrada()
    {
        var l_cuadro = new CuadroTexto();
        int l_validar = 0;
#pragma warning disable 618
        // Validar is marked obsolete, so warning 618 is silenced just around the subscription.
        l_cuadro.Validar += (s, e) => l_validar++;
#pragma warning restore 618
        using (new Ventana(l_cuadro))
        {
            l_cuadro.Focus();
            // "A1" and "B" are each ended by one carriage return; the extra returns after "A1"
            // carry no new input, so Validar fires twice.
            foreach (char l_caracter in "A1\r\r\rB\r")
                Teclear(l_cuadro, l_caracter);
            Assert.Equal(2, l_validar);
        }
    }

    /// <summary>
    /// Calls the protected Control.WndProc by reflection so the character goes through the box's
    /// own message handling; reading Handle creates the handle if it does not exist yet.
    /// </summary>
    static void Teclear(CuadroTexto p_cuadro, char p_caracter)
    {
        // WM_CHAR, as the keyboard sends it.
        typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(p_cuadro, new object[] { Message.Create(p_cuadro.Handle, 0x102, (System.IntPtr)p_caracter, System.IntPtr.Zero) });
    }
}
