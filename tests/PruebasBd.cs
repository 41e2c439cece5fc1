/*
 * xUnit tests call the routine wrappers directly, without a Conector, on one open PostgreSQL
 * connection. The constructor opens the connection and begins a transaction, and Rf_sga_pkg and
 * the other wrappers run on that transaction. The expected values come from the demo data: two
 * stores (ALM1 and ALM2), three pallets, and the articles ART1 and ART2 with their unit factors.
 */
using System;
using System.Data;
using System.Linq;
using Dalrazo;
using Dalrazo.Bd;
using Dalrazo.Bd.ConversionUnidades;
using Dalrazo.Sga.CambioUbicacion.Bd;
using Npgsql;
using Xunit;

/// <summary>
/// The routine wrappers against the database stand-in of stubs/ (loaded by tests/ejecutar.sh).
/// Each test runs in a transaction of its own that is rolled back, so the demo data stays.
/// </summary>
public class PruebasBd : IDisposable
{
    public const string CadenaConexion = "Host=127.0.0.1;Database=dalrazo;Username=dalrazo;Password=dalrazo";
    /// <summary>
    /// In the demo data, pallet 1 is active and holds ART1, lot L1, at ALM1/A01. Pallet 3 is not
    /// active.
    /// </summary>
    const string Pale1 = "000000000000000001", Pale2 = "000000000000000002", Pale3 = "000000000000000003";

    readonly NpgsqlConnection conexion = new NpgsqlConnection(CadenaConexion);
    readonly IDbTransaction transaccion;
    readonly Rf_sga_pkg rf;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own connection and
    /// transaction.
    /// </summary>
    public PruebasBd()
    {
        conexion.Open();
        transaccion = conexion.BeginTransaction();
        rf = new Rf_sga_pkg(transaccion);
    }

    public void Dispose()
    {
        // The rollback undoes what a test wrote, such as the movement recorded in
        // MovimientoGrabadoYPaleEnSuNuevoSitio.
        transaccion.Rollback();
        conexion.Dispose();
    }

    [Fact]
    public void DescripDeUnCodigoConocidoYDeUnoDesconocido()
    {
        // An unknown code yields null instead of an exception.
        Assert.Equal("Agencia de transporte", Ggmenvio_pkg.DESCRIP(transaccion, "AGEN"));
        Assert.Null(Ggmenvio_pkg.DESCRIP(transaccion, "NADA"));
    }

    [Fact]
    public void UnFalloLlegaComoDalrazoExceptionConLaRutina()
    {
        using (var l_comando = conexion.CreateCommand())
        {
            // The division by zero fails inside the same transaction that the wrapper is then
            // called on.
            l_comando.CommandText = "SELECT 1/0";
            Assert.ThrowsAny<Exception>(() => l_comando.ExecuteScalar());
        }
        // The transaction is now aborted, so the next call fails.
        var l_error = Assert.Throws<DalrazoException>(() => Ggmenvio_pkg.DESCRIP(transaccion, "AGEN"));
        // Rutina holds the qualified routine name given by the wrapper, and Message holds the
        // server's text.
        Assert.Equal("GGMENVIO_PKG.DESCRIP", l_error.Rutina);
    }

    [Fact]
    public void ConversorDeArticuloConvierteEnAmbosSentidos()
    {
        // For ART1, 12 UNI make one PRESEN, so 120 converts to 10 and 10 converts back to 120.
        var l_conversor = Conversor.Obtener(transaccion, "01", "ART1", "UNI", "PRESEN");
        Assert.Equal(10m, l_conversor.ConvertirVisual(120m));
        Assert.Equal(120m, l_conversor.ConvertirAVisual(10m));
        // A null quantity passes through as null.
        Assert.Null(l_conversor.ConvertirVisual(null));
    }

    [Fact]
    public void ConversorConLaMismaUnidadDevuelveLaCantidad()
    {
        // When the visual unit is UNI1 and the source is the first unit, no conversion takes
        // place. With PRESEN, ART2's 36 becomes 6, which is 6 per presentation.
        var l_conversor = Conversor.Obtener(transaccion, "01", "ART2", TipoUnidadArticulo.PrimeraUnidad, "UNI1");
        Assert.Equal(36m, l_conversor.ConvertirVisual(36m));
        l_conversor = Conversor.Obtener(transaccion, "01", "ART2", TipoUnidadArticulo.PrimeraUnidad, "PRESEN");
        Assert.Equal(6m, l_conversor.ConvertirVisual(36m));
    }

    [Fact]
    public void ConversorDeUnidadesConvierteCualquierArticulo()
    {
        // The article is chosen on each call here. For ART1, ConvertirAVisual multiplies by 12,
        // both from UNI (10 to 120) and from the first unit (2 to 24).
        var l_conversor = Conversor.Obtener(transaccion, "01", "PRESEN");
        Assert.Equal(6m, l_conversor.ConvertirVisual("ART2", TipoUnidadArticulo.PrimeraUnidad, 36m));
        Assert.Equal(120m, l_conversor.ConvertirAVisual("ART1", "UNI", 10m));
        Assert.Equal(24m, l_conversor.ConvertirAVisual("ART1", TipoUnidadArticulo.PrimeraUnidad, 2m));
    }

    [Theory]
    [InlineData("uni1")]
    [InlineData(null)]
    public void ConversorSoloAdmiteUni1OPresen(string p_visual)
    {
        // The check is case-sensitive, so "uni1" is rejected just as null is, by both overloads.
        Assert.Throws<ArgumentException>(() => Conversor.Obtener(transaccion, "01", p_visual));
        Assert.Throws<ArgumentException>(() => Conversor.Obtener(transaccion, "01", "ART1", "UNI", p_visual));
    }

    [Theory]
    [InlineData(Pale1, "S")]
    [InlineData(Pale3, "N")]
    [InlineData("999999999999999999", "N")]
    public void ExisteCajaActiva(string p_pale, string p_esperado)
    {
        // An unknown code gives "N", not null.
        Assert.Equal(p_esperado, rf.EXISTE_CAJA_ACTIVA_SN("01", p_pale));
    }

    [Theory]
    [InlineData("A03", "UBIC")]
    [InlineData(Pale1, "CAJA")]
    [InlineData(Pale2, "CAJA_UBIC")]
    [InlineData("ZZZ", null)]
    public void IdentificaTipoDato(string p_codigo, string p_esperado)
    {
        Assert.Equal(p_esperado, rf.IDENTIFICA_TIPO_DATO("01", "ALM1", p_codigo));
    }

    [Fact]
    public void PropuestaSaltaOcupadasPropiaYRechazadas()
    {
        // A01, A02 and 000000000000000002 hold pallets; B01 is pallet 3's own location.
        Assert.Equal("A03", rf.GAUBIC_PROPONER("01", Pale1, null, "ALM1", null));
        // Rejected locations go in one comma-separated string, each with a "--" prefix.
        Assert.Equal("B01", rf.GAUBIC_PROPONER("01", Pale1, "--A03", "ALM1", null));
        Assert.Equal("MUELLE", rf.GAUBIC_PROPONER("01", Pale3, "--A03", "ALM1", null));
        // Once every free location is rejected, the result is null.
        Assert.Null(rf.GAUBIC_PROPONER("01", Pale1, "--A03,--B01,--MUELLE", "ALM1", null));
    }

    [Fact]
    public void DestinoValidoEInvalido()
    {
        Assert.Equal("S", rf.SGA_GAUBIC_DESTINO_VALIDA("01", "ALM1", "A03", Pale1, null));
        Assert.Equal("N", rf.SGA_GAUBIC_DESTINO_VALIDA("01", "ALM1", "X99", Pale1, null));
        // A code is valid only in its own store: A03 is valid in ALM1 but not in ALM2.
        Assert.Equal("N", rf.SGA_GAUBIC_DESTINO_VALIDA("01", "ALM2", "A03", Pale1, null));
    }

    [Fact]
    public void MovimientoGrabadoYPaleEnSuNuevoSitio()
    {
        var l_conversor = Conversor.Obtener(transaccion, "01", "PRESEN");
        var l_antes = rf.DATOS_CAJA(l_conversor, "01", Pale1).Single();
        // CANTIDAD1 is already in PRESEN here, because DATOS_CAJA converts it.
        Assert.Equal(new object[] { "ART1", "EUR", "ALM1", "A01", "L1", 10m }, new object[] { l_antes.GAART_COD, l_antes.GVPALLETIP_COD, l_antes.GAALMNOM_ACT, l_antes.GAUBIC_ACT, l_antes.LOTE, l_antes.CANTIDAD1 });

        string l_rowid, l_mensaje;
        // Moves pallet 1 from ALM1/A01 to the other store's location ALM2/C02.
        rf.GRABAR_MOVI_TRASP("01", Pale1, null, "001", "ALM1", "A01", "ALM2", "C02", null, null, out l_rowid, out l_mensaje);

        Assert.False(string.IsNullOrEmpty(l_rowid));
        // The message names the destination as store/location.
        Assert.Contains("ALM2/C02", l_mensaje);
        var l_despues = rf.DATOS_CAJA(l_conversor, "01", Pale1).Single();
        Assert.Equal("ALM2", l_despues.GAALMNOM_ACT);
        Assert.Equal("C02", l_despues.GAUBIC_ACT);
        using (var l_comando = conexion.CreateCommand())
        {
            l_comando.CommandText = "SELECT count(*) FROM sga.gacaja_movi";
            // count(*) comes back as a 64-bit integer, so the test compares with 1L. Only this
            // test's movement is present.
            Assert.Equal(1L, l_comando.ExecuteScalar());
        }
    }

    [Fact]
    public void AlmacenesDelUsuarioConectadoSolo()
    {
        // Only the stores of the connected user are returned, in code order.
        var l_almacenes = new Cs_accspy_pkg(transaccion).DAME_GAALMNOM_USUARIO("01");
        Assert.Equal(new[] { "ALM1", "ALM2" }, l_almacenes.Select(p_almacen => p_almacen.COD));
    }
}
