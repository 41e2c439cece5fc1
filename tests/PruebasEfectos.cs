/*
 * Checks the colour, image and text effects by their output pixels and sizes. Colours are compared
 * per channel with a tolerance of one for rounding. Images are checked through sizes and alpha
 * values at chosen pixels, and the text effects only for size and for having any drawn pixel.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Dalrazo.Sga.CambioUbicacion.WinForms.Efectos;
using Xunit;

public class PruebasEfectos
{
    /// <summary>
    /// Alpha is not compared; each of R, G and B may differ by one.
    /// </summary>
    static void IgualSalvoRedondeo(Color p_esperado, Color p_real)
    {
        Assert.True(Math.Abs(p_esperado.R - p_real.R) <= 1 && Math.Abs(p_esperado.G - p_real.G) <= 1
            && Math.Abs(p_esperado.B - p_real.B) <= 1, p_esperado + " != " + p_real);
    }

    // Con luminosidad <= 0.5, oscurecer un 50% conserva tono y saturación y
    // divide cada canal por dos; cada caso toma otra rama de RGB a HLS.
    [Theory]
    [InlineData(200, 100, 50)]
    [InlineData(50, 200, 100)]
    [InlineData(100, 50, 200)]
    [InlineData(100, 100, 100)]
    public void Oscurecer_AlCincuentaPorCiento_DivideLosCanales(int p_r, int p_g, int p_b)
    {
        // For example (200, 100, 50) darkened by half must give about (100, 50, 25).
        IgualSalvoRedondeo(Color.FromArgb(p_r / 2, p_g / 2, p_b / 2),
            EfectosColor.Oscurecer(Color.FromArgb(p_r, p_g, p_b), 0.5));
    }

    [Fact]
    public void Aclarar_SubeLaLuminosidadHaciaElBlanco()
    {
        // L = 250/510 pasa a 380/510 con S = 0.6 y tono 20º.
        IgualSalvoRedondeo(Color.FromArgb(229, 177, 151), EfectosColor.Aclarar(Color.FromArgb(200, 100, 50), 0.5));
    }

    [Fact]
    public void PorcentajeFueraDeRango_Falla()
    {
        // A percentage outside 0 to 1 must be rejected by both the darkening and the lightening
        // method.
        Assert.Throws<ArgumentOutOfRangeException>(() => EfectosColor.Oscurecer(Color.Red, 1.5));
        Assert.Throws<ArgumentOutOfRangeException>(() => EfectosColor.Aclarar(Color.Red, -0.1));
    }

    [Fact]
    public void Mezclar_PonderaCadaCanalConAlfa()
    {
        // The weight applies to the first colour and its complement to the second, on every
        // channel including alpha: A = 0.25*255 + 0.75*55 = 105, G = 0.75*200 = 150, B = 25 + 15 =
        // 40.
        Assert.Equal(Color.FromArgb(105, 50, 150, 40),
            EfectosColor.Mezclar(Color.FromArgb(255, 200, 0, 100), 0.25, Color.FromArgb(55, 0, 200, 20)));
    }

    [Theory]
    [InlineData(200, 50, 10, 32, 100, 25)] // limita el ancho
    [InlineData(20, 40, 47, 20, 25, 50)]   // limita el alto
    public void MejorEncaje_CentraSinDeformar(int p_ancho, int p_alto, int p_x, int p_y, int p_an, int p_al)
    {
        // Bounds are 100x50 at (10, 20). A 200x50 image scales by 0.5 to 100x25 and is centred at
        // y 20 + 12; a 20x40 image scales by 1.25 to 25x50 and is centred at x 10 + 37.
        Assert.Equal(new Rectangle(p_x, p_y, p_an, p_al),
            EfectosImagen.CalcularMejorEncaje(new Rectangle(10, 20, 100, 50), new Size(p_ancho, p_alto)));
    }

    /// <summary>
    /// The caller owns the returned bitmap; its top half is red and its bottom half blue, with an
    /// alpha channel.
    /// </summary>
    static Bitmap RojoSobreAzul()
    {
        var l_imagen = new Bitmap(10, 10, PixelFormat.Format32bppArgb);
        using (var l_g = Graphics.FromImage(l_imagen))
        {
            l_g.FillRectangle(Brushes.Red, 0, 0, 10, 5);
            l_g.FillRectangle(Brushes.Blue, 0, 5, 10, 5);
        }
        return l_imagen;
    }

    [Fact]
    public void ReflejoInferior_TomaElTamanyo_YSeDesvanece()
    {
        using (var l_imagen = RojoSobreAzul())
        using (var l_reflejo = EfectosImagen.CrearReflejoInferior(l_imagen, new Size(20, 10)))
        {
            // The reflection takes the requested size. Its alpha is high on the first row, lower
            // but not zero by row 4, and zero on the last row.
            Assert.Equal(new Size(20, 10), l_reflejo.Size);
            Assert.True(l_reflejo.GetPixel(10, 0).A > 200);
            Assert.InRange(l_reflejo.GetPixel(10, 4).A, 1, l_reflejo.GetPixel(10, 0).A - 1);
            Assert.Equal(0, l_reflejo.GetPixel(10, 9).A);
        }
    }

    [Fact]
    public void Sombra_CreceDosRadios_YAcumulaAlfaHastaElMaximo()
    {
        using (var l_imagen = new Bitmap(4, 4, PixelFormat.Format32bppArgb))
        {
            using (var l_g = Graphics.FromImage(l_imagen)) l_g.Clear(Color.White);
            // Incremento por píxel: 255 / (100 / 5) = 12, en un cuadro de 4x4.
            using (var l_sombra = EfectosImagen.CrearSombra(l_imagen, 2, 5, 100, Color.Red))
            {
                // The 4x4 image plus a radius of 2 on each side gives 8x8.
                Assert.Equal(new Size(8, 8), l_sombra.Size);
                Assert.Equal(Color.FromArgb(12, 255, 0, 0), l_sombra.GetPixel(0, 0));
                // Pixel (1, 1) holds four increments (4*12 = 48), and (3, 3) stops at the maximum
                // of 100; the last row and column stay empty.
                Assert.Equal(48, l_sombra.GetPixel(1, 1).A);
                Assert.Equal(100, l_sombra.GetPixel(3, 3).A);
                Assert.Equal(Color.FromArgb(12, 255, 0, 0), l_sombra.GetPixel(6, 6));
                Assert.Equal(0, l_sombra.GetPixel(7, 7).A);
            }
            // Incremento 255 / (225 / 30) = 36: la suma se queda en el máximo, sin dar la vuelta.
            using (var l_sombra = EfectosImagen.CrearSombra(l_imagen, 2, 30, 225, Color.Red))
                Assert.Equal(225, l_sombra.GetPixel(3, 3).A);
        }
    }

    [Theory]
    [InlineData(PixelFormat.Format24bppRgb, 1, 1)]
    [InlineData(PixelFormat.Format32bppArgb, 0, 1)]
    [InlineData(PixelFormat.Format32bppArgb, 1, 0)]
    public void Sombra_RechazaArgumentosInvalidos(PixelFormat p_formato, int p_radio, byte p_paso)
    {
        // Three rejected cases are tested: a 24bpp image, which has no alpha; a radius of zero;
        // and a step of zero.
        using (var l_imagen = new Bitmap(2, 2, p_formato))
            Assert.Throws<ArgumentException>(() => EfectosImagen.CrearSombra(l_imagen, p_radio, p_paso, 100, Color.Black));
    }

    [Fact]
    public void EfectosTexto_DibujanElTexto()
    {
        var l_limites = new Rectangle(0, 0, 200, 50);
        using (var l_fuente = new Font(FontFamily.GenericSansSerif, 14))
        using (var l_halo = EfectosTexto.CrearHalo("Hola", l_fuente, Color.White, l_limites, StringFormat.GenericDefault))
        using (var l_sombra = EfectosTexto.CrearSombra("Hola", l_fuente, Color.Black, l_limites, StringFormat.GenericDefault))
        {
            // From the 200x50 bounds, the halo bitmap comes out at a fifth of the size and the
            // shadow at half.
            Assert.Equal(new Size(40, 10), l_halo.Size);
            Assert.Equal(new Size(100, 25), l_sombra.Size);
            Assert.True(HayTinta(l_halo));
            Assert.True(HayTinta(l_sombra));
        }
    }

    /// <summary>
    /// True as soon as any pixel has non-zero alpha, meaning something was drawn.
    /// </summary>
    static bool HayTinta(Bitmap p_imagen)
    {
        for (int x = 0; x < p_imagen.Width; x++)
            for (int y = 0; y < p_imagen.Height; y++)
                if (p_imagen.GetPixel(x, y).A > 0) return true;
        return false;
    }
}
