/*
 * Parses GS1-128 labels with FormatoGS1_128.ObtenerIdentificadores into key and value pairs.
 * Fixed-length fields are read by their length, and variable ones end at a GS or at the end of the
 * label. An optional leading GS is accepted, and a label that does not fit or has an impossible
 * date gives null. The lookup helpers return null, a default value or false for a key that is
 * absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrazo.Sga.CambioUbicacion.WinForms;
using Xunit;

public class PruebasFormatoGS1_128
{
    /// <summary>
    /// The ASCII group separator, which ends a variable-length field and may also lead the label.
    /// </summary>
    const string GS = "\u001d";
    // 00 y 17 fijos; 10 variable cerrado por GS; 37 variable hasta el final.
    const string Etiqueta = "00123456789012345675" + "17250131" + "10LOTE1" + GS + "3712";
    // Los mismos campos: 10 y 37 variables, cada uno cerrado por GS, y luego 00 y 17 fijos.
    const string EtiquetaVariablesPrimero = "10LOTE1" + GS + "3712" + GS + "00123456789012345675" + "17250131";

    [Theory]
    [InlineData("")]
    [InlineData(GS)]
    public void LeeCamposFijosYVariables_ConYSinFNC1(string p_prefijo)
    {
        foreach (string l_etiqueta in new[] { Etiqueta, EtiquetaVariablesPrimero })
        {
            var l_campos = FormatoGS1_128.ObtenerIdentificadores(p_prefijo + l_etiqueta)
                .ToDictionary(p => p.Clave, p => p.Valor);
            // Values are typed: 00 and 10 stay strings, 17 becomes a DateTime and 37 an int.
            Assert.Equal(new Dictionary<string, object> {
                { "00", "123456789012345675" }, { "17", new DateTime(2025, 1, 31) },
                { "10", "LOTE1" }, { "37", 12 } }, l_campos);
        }
    }

    [Theory]
    [InlineData("0012345")]                           // no encaja
    [InlineData("00123456789012345675" + "17251340")] // mes 13
    public void EtiquetaInvalida_DaNull(string p_etiqueta)
    {
        Assert.Null(FormatoGS1_128.ObtenerIdentificadores(p_etiqueta));
    }

    [Fact]
    public void FechaConDiaCero_EsElUltimoDiaDelMes()
    {
        // Day 00 in February 2024, a leap year, gives 29 February.
        Assert.Equal(new DateTime(2024, 2, 29), FormatoGS1_128.ObtenerIdentificadores("17240200").ObtenerValor("17"));
    }

    [Fact]
    public void Utilidades_BuscanPorClave_YSinClaveDanVacio()
    {
        var l_ids = FormatoGS1_128.ObtenerIdentificadores(Etiqueta);
        Assert.Equal("LOTE1", l_ids.Obtener("10").Valor);
        Assert.Equal("123456789012345675", l_ids.ObtenerValor("00"));
        // The stored int 12 is returned converted to the requested long.
        Assert.Equal(12L, l_ids.ObtenerValor<long>("37"));
        Assert.Equal(new DateTime(2025, 1, 31), l_ids.ObtenerValor<DateTime>("17"));
        Assert.True(l_ids.Leido("17"));
        Assert.Null(l_ids.Obtener("21"));
        Assert.Null(l_ids.ObtenerValor("21"));
        // For a key that is absent, Obtener and ObtenerValor give null, the generic form gives the
        // type's default (0 for int), and Leido gives false.
        Assert.Equal(0, l_ids.ObtenerValor<int>("21"));
        Assert.False(l_ids.Leido("21"));
    }
}
