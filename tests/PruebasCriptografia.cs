/*
 * Round-trips a text through Criptografia.Encriptar and Desencriptar for each Algoritmo value. The
 * same key must restore the text and another key must not, and the two algorithms must give
 * different ciphertexts.
 */
using System;
using System.Text;
using Dalrazo.Sga.CambioUbicacion.Seguridad;
using Xunit;

public class PruebasCriptografia
{
    // Más largo que el hash en hexadecimal (64 y 128 bytes), así la llave se repite.
    static readonly string Texto = "Ubicación A-01-02, palé Nº 123456789012345675; " + new string('x', 100);

    [Theory]
    [InlineData("SHA256")]
    [InlineData("SHA512")]
    public void CifraYDescifra_ConCadaAlgoritmo(string p_algoritmo)
    {
        var l_algoritmo = (Algoritmo)Enum.Parse(typeof(Algoritmo), p_algoritmo);
        string l_cifrado = Criptografia.Encriptar("llave", Texto, l_algoritmo);
        // The result is Base64, and its decoded bytes must differ from the plain UTF-8 text.
        Assert.NotEqual(Encoding.UTF8.GetBytes(Texto), Convert.FromBase64String(l_cifrado));
        Assert.Equal(Texto, Criptografia.Desencriptar("llave", l_cifrado, l_algoritmo));
        Assert.NotEqual(Texto, Criptografia.Desencriptar("otra", l_cifrado, l_algoritmo));
    }

    [Fact]
    public void CadaAlgoritmo_CifraDistinto()
    {
        Assert.NotEqual(Criptografia.Encriptar("llave", Texto, Algoritmo.SHA256),
            Criptografia.Encriptar("llave", Texto, Algoritmo.SHA512));
    }
}
