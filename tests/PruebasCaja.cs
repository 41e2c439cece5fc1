/*
 * Checks Caja equality field by field: a reference box is built from eight values, and each test
 * case replaces exactly one of them.
 */
using Dalrazo.Sga.CambioUbicacion;
using Xunit;

public class PruebasCaja
{
    /// <summary>Caja de referencia, o con el campo indicado cambiado.</summary>
    static Caja Nueva(int p_campo = -1)
    {
        // Indexes 0 to 5 are strings and become "otro"; 6 and 7 are the decimal quantities and
        // become null, so Nueva(6) differs only by a null 1.5m.
        object[] l_v = { "C1", "ART", "EUR", "ALM", "U-01", "L1", 1.5m, 2m };
        if (p_campo >= 0) l_v[p_campo] = p_campo < 6 ? "otro" : null;
        return new Caja((string)l_v[0], (string)l_v[1], (string)l_v[2], (string)l_v[3],
            (string)l_v[4], (string)l_v[5], (decimal?)l_v[6], (decimal?)l_v[7]);
    }

    [Fact]
    public void CajasConLosMismosCampos_SonIguales_YConservanElTipoDePale()
    {
        // Both Equals overloads are covered, the typed one and the object one, plus a null
        // argument.
        Assert.True(Nueva().Equals(Nueva()));
        Assert.True(Nueva().Equals((object)Nueva()));
        Assert.Equal(Nueva().GetHashCode(), Nueva().GetHashCode());
        Assert.False(Nueva().Equals((object)null));
        // The third constructor argument is read back as Pale_tipo.
        Assert.Equal("EUR", Nueva().Pale_tipo);
    }

    [Theory]
    [InlineData(0)] [InlineData(1)] [InlineData(2)] [InlineData(3)]
    [InlineData(4)] [InlineData(5)] [InlineData(6)] [InlineData(7)]
    public void UnCampoDistinto_LasHaceDistintas(int p_campo)
    {
        Assert.False(Nueva().Equals(Nueva(p_campo)));
        Assert.False(Nueva().Equals((object)Nueva(p_campo)));
    }
}
