/*
 * Tests the GS1-128 scanner text box by feeding it characters as window messages, the way a
 * scanner does, inside a shown form so focus moves can be observed. A test subclass delivers each
 * character straight to WndProc. It sends Enter through key preprocessing first and falls back to
 * a carriage-return character. The tests check that data elements are parsed only on Enter, that
 * Enter moves focus along the Siguiente chain past hidden or disabled controls, and that a
 * rejected scan is cleared and keeps focus.
 */
using System;
using System.Windows.Forms;
using Dalrazo.Sga.CambioUbicacion.WinForms;
using Dalrazo.Windows.Forms;
using Xunit;

public class PruebasTextBoxGS1_128
{
    /// <summary>Lector que recibe las teclas como mensajes, como del escáner.</summary>
    class Lector : TextBoxGS1_128
    {
        public void Teclear(string p_texto)
        {
            foreach (char l_c in p_texto) Caracter(l_c);
        }
        void Caracter(char p_c)
        {
            // 0x102 is WM_CHAR; calling the protected WndProc directly skips the message queue, so
            // each character is handled at once.
            Message l_m = Message.Create(Handle, 0x102, (IntPtr)p_c, IntPtr.Zero);
            WndProc(ref l_m);
        }
        public void PulsarEnter()
        {
            // If preprocessing did not consume the key, the control gets Enter as the character
            // '\r' instead.
            if (!Ventana.PulsarEnter(this)) Caracter('\r');
            // Pumps queued messages so focus changes caused by Enter have taken effect before the
            // asserts.
            Application.DoEvents();
        }
    }

    [Fact]
    public void EtiquetaLeida_SeValidaConEnter_YPasaAlSiguiente()
    {
        var l_lector = new Lector { Text = "ANTERIOR" };
        var l_siguiente = new CuadroTexto();
        l_lector.Siguiente = l_siguiente;
        using (new Ventana(l_lector, l_siguiente))
        {
            l_lector.Focus();
            // AI 00 with 18 digits, AI 10 with the variable-length lot "L-7" ended by the group
            // separator, then AI 37 with "05".
            l_lector.Teclear("00123456789012345675" + "10L-7" + "\u001d" + "3705");
            // Typing alone parses nothing; the identifiers only exist after Enter.
            Assert.False(l_lector.TieneIdentificador("00"));
            l_lector.PulsarEnter();
            Assert.True(l_lector.TieneIdentificador("00"));
            Assert.Equal("123456789012345675", l_lector.ObtenerValorClave("00"));
            Assert.Equal("L-7", l_lector.ObtenerValorClave("10"));
            // AI 37 comes back as the number 5, not as the text "05".
            Assert.Equal(5, l_lector.ObtenerValorClave("37"));
            // An identifier absent from the scan gives null.
            Assert.Null(l_lector.ObtenerValorClave("21"));
            Assert.True(l_siguiente.Focused);
        }
    }

    [Fact]
    public void Enter_SaltaSiguientesOcultosYDesactivados()
    {
        var l_lector = new Lector();
        var l_oculto = new CuadroTexto { Visible = false };
        // A disabled control in the chain must be skipped just like the hidden one before it.
        var l_desactivado = new TextBoxGS1_128 { Enabled = false };
        var l_final = new CuadroTexto();
        l_lector.Siguiente = l_oculto;
        l_oculto.Siguiente = l_desactivado;
        l_desactivado.Siguiente = l_final;
        using (new Ventana(l_lector, l_oculto, l_desactivado, l_final))
        {
            l_lector.Focus();
            l_lector.PulsarEnter();
            Assert.True(l_final.Focused);
        }
    }

    [Fact]
    public void EtiquetaRechazada_SeBorra_YMantieneElFoco()
    {
        var l_lector = new Lector();
        var l_siguiente = new CuadroTexto();
        l_lector.Siguiente = l_siguiente;
        // Como el formulario de cambio de ubicación: sin IA 00 no es un palé.
        l_lector.Validating += (s, e) => e.Cancel = !l_lector.TieneIdentificador("00");
        using (new Ventana(l_lector, l_siguiente))
        {
            l_lector.Focus();
            // AI 01 with a 14-digit product code and no AI 00, so the handler above cancels
            // validation.
            l_lector.Teclear("0112345678901234");
            l_lector.PulsarEnter();
            Assert.Equal("", l_lector.Text);
            Assert.True(l_lector.Focused);
            Assert.False(l_siguiente.Focused);
        }
    }
}
