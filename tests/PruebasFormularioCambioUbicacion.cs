/*
 * Opens FormularioCambioUbicacion through Abrir on a real Npgsql connection, then reads typed
 * scans with Leer and clicks buttons with Pulsar. Private designer fields are reached by name
 * through reflection. Responder queues one answer per expected modal dialog, and the vigia timer
 * applies those answers while recording into dichos what each dialog said. DondeEsta then reads
 * from the database where the pallet ended up. Each test gets a fresh instance, so Abrir, and with
 * it the Tick handler, runs at most once per instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf.Componentes.WinForms;
using Dalrazo.Sga.CambioUbicacion;
using Npgsql;
using Xunit;

/// <summary>
/// The screen as the program builds it, on the database stand-in: scans typed key by key, buttons
/// clicked, its modal dialogs answered by a timer. The screen commits its moves, so the demo data
/// is reloaded around each test (and the assembly must not run tests in parallel).
/// </summary>
public class PruebasFormularioCambioUbicacion : IDisposable
{
    /// <summary>
    /// The pallet code without its application identifier; scans prepend "00" to make it a GS1
    /// field 00.
    /// </summary>
    const string Pale1 = "000000000000000001";
    const BindingFlags Privado = BindingFlags.NonPublic | BindingFlags.Instance;
    /// <summary>
    /// The confirmation that is expected whenever the destination differs from the proposed
    /// location.
    /// </summary>
    const string Pregunta = "La ubicación propuesta y destino no son iguales. ¿Desea continuar?";

    /// <summary>The message of a recorded move of pallet 1.</summary>
    static string Movido(string p_destino)
    {
        return "Palé " + Pale1 + " movido a " + p_destino;
    }

    /// <summary>
    /// Handed to the form's Conector and disposed only after the form.
    /// </summary>
    readonly NpgsqlConnection conexion = new NpgsqlConnection(PruebasBd.CadenaConexion);
    readonly Timer vigia = new Timer { Interval = 50 };
    /// <summary>
    /// Dialogs already answered, so a dialog still open on later ticks is not answered twice.
    /// </summary>
    readonly HashSet<Form> atendidos = new HashSet<Form>();
    readonly List<string> dichos = new List<string>();
    /// <summary>
    /// Replaced by each Responder call and drained one answer per dialog.
    /// </summary>
    Queue<Action<Form>> respuestas = new Queue<Action<Form>>();
    /// <summary>
    /// Stays null if a test never calls Abrir, which is why Dispose checks it.
    /// </summary>
    FormularioCambioUbicacion formulario;

    public PruebasFormularioCambioUbicacion()
    {
        // Each test starts from the demo data, whatever the previous test committed.
        RecargarDatos();
    }

    public void Dispose()
    {
        // The form first: closing it may validate the focused field, and that may open a dialog.
        if (formulario != null)
            formulario.Dispose();
        vigia.Dispose();
        conexion.Dispose();
        RecargarDatos();
    }

    static void RecargarDatos()
    {
        // Climbs from the output directory until it reaches the folder holding stubs/datos.sql.
        var l_dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        while (!File.Exists(Path.Combine(l_dir.FullName, "stubs", "datos.sql")))
            l_dir = l_dir.Parent;
        using (var l_conexion = new NpgsqlConnection(PruebasBd.CadenaConexion))
        using (var l_comando = new NpgsqlCommand(File.ReadAllText(Path.Combine(l_dir.FullName, "stubs", "datos.sql")), l_conexion))
        {
            l_conexion.Open();
            // The whole script runs as a single command.
            l_comando.ExecuteNonQuery();
        }
    }

    void Abrir(Opcion p_opcion = Opcion.CambioUbicacion, Caja p_caja = null)
    {
        // The Empresa belongs to group "01", the same group DondeEsta filters on.
        formulario = new FormularioCambioUbicacion(new Conector(conexion), null, new Empresa("001", new GrupoEmpresa("01")), p_caja, p_opcion);
        formulario.Show();
        // Lets the shown form finish loading before any keys are sent.
        Application.DoEvents();
        // Every modal dialog is answered: with the next answer given to Responder, or aborted, so
        // an unexpected one fails the test instead of hanging it.
        vigia.Tick += (s, e) =>
        {
            var l_dialogo = Application.OpenForms.Cast<Form>().FirstOrDefault(p_form => p_form.Modal && p_form.Visible && !atendidos.Contains(p_form));
            if (l_dialogo == null)
                return;
            atendidos.Add(l_dialogo);
            // The first Label of a CuadroMensaje holds its message; for any other dialog the title
            // is recorded.
            dichos.Add(l_dialogo is CuadroMensaje ? l_dialogo.Controls.OfType<Label>().First().Text : l_dialogo.Text);
            // With no answer queued, the dialog is aborted.
            var l_respuesta = respuestas.Count > 0 ? respuestas.Dequeue() : Cerrar(DialogResult.Abort);
            // Answered after the tick: a dialog that the answer opens in turn (Mono's timer does
            // not tick again while a tick runs) is then answered too.
            l_dialogo.BeginInvoke((Action)(() => l_respuesta(l_dialogo)));
        };
        vigia.Start(); // on the thread of the test, whose message loops make it tick
    }

    T Control<T>(string p_nombre)
    {
        // A field name that does not exist makes GetField return null, and the call then fails
        // with NullReferenceException.
        return (T)typeof(FormularioCambioUbicacion).GetField(p_nombre, Privado).GetValue(formulario);
    }

    string Texto(string p_nombre)
    {
        return Control<Control>(p_nombre).Text;
    }

    bool Visible(string p_nombre)
    {
        return Control<Control>(p_nombre).Visible;
    }

    /// <summary>Types the text into the field as the scanner does, then Enter.</summary>
    void Leer(string p_campo, string p_texto)
    {
        var l_campo = Control<Control>(p_campo);
        l_campo.Focus();
        foreach (char l_caracter in p_texto)
            Invocar(l_campo, "OnKeyPress", new KeyPressEventArgs(l_caracter));
        // Enter goes first through ProcessDialogKey; only when that does not handle it is '\r'
        // sent as a key press.
        if (!(bool)Invocar(l_campo, "ProcessDialogKey", Keys.Enter))
            Invocar(l_campo, "OnKeyPress", new KeyPressEventArgs('\r'));
        // Runs whatever the Enter handling posted before the test reads the form.
        Application.DoEvents();
    }

    static object Invocar(Control p_control, string p_metodo, object p_argumento)
    {
        // The method is looked up on the runtime type of the control, among its non-public
        // instance methods.
        return p_control.GetType().GetMethod(p_metodo, Privado).Invoke(p_control, new[] { p_argumento });
    }

    void Pulsar(string p_boton)
    {
        Control<IButtonControl>(p_boton).PerformClick();
        // Processes pending messages so the click's effects are visible to the next assertion.
        Application.DoEvents();
    }

    /// <summary>
    /// Runs the action answering, in order, the modal dialogs it opens; returns what each said
    /// (a CuadroMensaje its message, any other dialog its title).
    /// </summary>
    List<string> Responder(Action p_accion, params Action<Form>[] p_respuestas)
    {
        dichos.Clear();
        respuestas = new Queue<Action<Form>>(p_respuestas);
        // Any modal dialog opened here runs its own message loop, and the timer ticks inside that
        // loop.
        p_accion();
        Application.DoEvents();
        // Returns a copy, so the next Responder call, which clears dichos, does not change it.
        return dichos.ToList();
    }

    static Action<Form> Cerrar(DialogResult p_resultado)
    {
        // Setting DialogResult on a modal form closes it with that result.
        return p_dialogo => p_dialogo.DialogResult = p_resultado;
    }

    static readonly Action<Form> Aceptar = Cerrar(DialogResult.OK);

    static Action<Form> PulsarEn(string p_boton)
    {
        // Clicks the dialog's private button field with that name.
        return p_dialogo => ((IButtonControl)p_dialogo.GetType().GetField(p_boton, Privado).GetValue(p_dialogo)).PerformClick();
    }

    static string[] DondeEsta(string p_pale)
    {
        using (var l_conexion = new NpgsqlConnection(PruebasBd.CadenaConexion))
        using (var l_comando = new NpgsqlCommand("SELECT gaalmnom_act, gaubic_act FROM sga.gacaja WHERE empgrupo_cod = '01' AND cod = @cod", l_conexion))
        {
            l_comando.Parameters.AddWithValue("cod", p_pale);
            l_conexion.Open();
            using (var l_lector = l_comando.ExecuteReader())
            {
                l_lector.Read();
                return new[] { l_lector.GetString(0), l_lector.GetString(1) };
            }
        }
    }

    string[] Etiquetas()
    {
        // The order is article, current warehouse, current location, lot, quantity, proposed
        // location.
        return new[] { "lblArticulo", "lblAlmacenActual", "lblUbicacionActual", "lblLoteAlmacen", "lblCantidad", "txtUbicacionPropuesta" }
            .Select(Texto).ToArray();
    }

    static Action<Form> Elegir(string p_codigo)
    {
        return p_dialogo =>
        {
            // Only the item whose text equals the code stays selected; Single requires the dialog
            // to hold exactly one ListView.
            foreach (ListViewItem l_elemento in Descendientes(p_dialogo).OfType<ListView>().Single().Items)
                l_elemento.Selected = l_elemento.Text == p_codigo;
            Descendientes(p_dialogo).OfType<Button>().Single(p_boton => p_boton.Text == "Aceptar").PerformClick();
        };
    }

    static IEnumerable<Control> Descendientes(Control p_control)
    {
        // Depth first: each child is followed by all of its own descendants.
        return p_control.Controls.Cast<Control>().SelectMany(p_hijo => new[] { p_hijo }.Concat(Descendientes(p_hijo)));
    }

    [Fact]
    public void EscanearPaleRellenaEtiquetasYProponeUbicacion()
    {
        Abrir();
        Leer("txtIdCaja", "00" + Pale1);
        // A03 is proposed; the warehouse button stays hidden outside Opcion.CambioAlmacen.
        Assert.Equal(new[] { "ART1", "ALM1", "A01", "L1", "10", "A03" }, Etiquetas());
        Assert.False(Visible("botonAlmacenes"));
    }

    [Theory]
    [InlineData("A01")]
    [InlineData("00000000000000000003", "No es un palé válido")]
    public void EtiquetaQueNoEsDePaleActivoSeRechazaYElFocoSigueEnElCampo(string p_etiqueta, params string[] p_mensajes)
    {
        Abrir();
        // "A01" is rejected silently, while an SSCC that is not an active pallet gets a message;
        // either way the field is emptied and keeps focus.
        Assert.Equal(p_mensajes, Responder(() => Leer("txtIdCaja", p_etiqueta), Aceptar));
        Assert.Same(Control<Control>("txtIdCaja"), formulario.ActiveControl);
        Assert.Equal("", Texto("txtIdCaja"));
        Assert.All(Etiquetas(), p_texto => Assert.Equal("", p_texto));
    }

    [Fact]
    public void RechazarProponeOtraUbicacionNuncaUnaRechazada()
    {
        Abrir();
        Leer("txtIdCaja", "00" + Pale1);
        var l_propuestas = new List<string> { Texto("txtUbicacionPropuesta") };
        for (int l_i = 0; l_i < 3; l_i++)
        {
            Pulsar("btnRechazar");
            l_propuestas.Add(Texto("txtUbicacionPropuesta"));
        }
        // Each rejection moves to the next location, and after the third there is none left to
        // propose.
        Assert.Equal(new[] { "A03", "B01", "MUELLE", "" }, l_propuestas);
    }

    [Fact]
    public void ConfirmarLeerUbicacionYMoverGrabaElMovimientoYLimpia()
    {
        Abrir();
        Leer("txtIdCaja", "00" + Pale1);
        Pulsar("btnConfirmar");
        // Confirming switches to the destination step: the destination field and the move button
        // appear, and the confirm button hides.
        Assert.True(Visible("botonMover") && Visible("txtUbicacionAConfirmar") && !Visible("btnConfirmar"));
        Leer("txtUbicacionAConfirmar", "A03");
        Assert.Equal(new[] { Movido("ALM1/A03") }, Responder(() => Pulsar("botonMover"), Aceptar));
        Assert.Equal(new[] { "ALM1", "A03" }, DondeEsta(Pale1));
        // A recorded move clears the pallet and the proposal and returns to the first step.
        Assert.Equal(new[] { "", "" }, new[] { Texto("txtIdCaja"), Texto("txtUbicacionPropuesta") });
        Assert.True(Visible("btnConfirmar") && !Visible("botonMover"));
    }

    [Fact]
    public void DestinoVacioTomaLaPropuestaMostrada()
    {
        Abrir();
        Leer("txtIdCaja", "00" + Pale1);
        // After one rejection the proposal is B01, and an empty destination takes it.
        Pulsar("btnRechazar");
        Pulsar("btnConfirmar");
        Assert.Equal(new[] { Movido("ALM1/B01") }, Responder(() => Pulsar("botonMover"), Aceptar));
        Assert.Equal(new[] { "ALM1", "B01" }, DondeEsta(Pale1));
    }

    [Fact]
    public void PaleLeidoComoDestinoLlevaASuUbicacion()
    {
        Abrir();
        Leer("txtIdCaja", "00" + Pale1);
        Pulsar("btnConfirmar");
        // Pallet 5 is scanned as the destination; the move goes to the location that pallet is in,
        // which differs from A03, so Pregunta comes first.
        Leer("txtUbicacionAConfirmar", "00000000000000000005");
        const string l_destino = "000000000000000002";
        Assert.Equal(new[] { Pregunta, Movido("ALM1/" + l_destino) }, Responder(() => Pulsar("botonMover"), Aceptar, Aceptar));
        Assert.Equal(new[] { "ALM1", l_destino }, DondeEsta(Pale1));
    }

    [Theory]
    [InlineData("botonUbicacion", "000000000000000002")]
    [InlineData("botonPale", "A02")]
    public void CodigoDeUbicacionYPaleSePreguntaComoInterpretarlo(string p_respuesta, string p_destino)
    {
        Abrir();
        Leer("txtIdCaja", "00" + Pale1);
        Pulsar("btnConfirmar");
        // This code matches both a location and pallet 2, so a dialog asks which one is meant: the
        // location has the same code, and pallet 2 sits in A02.
        Leer("txtUbicacionAConfirmar", "00000000000000000002");
        Assert.Equal(new[] { "Ubicación o palé", Pregunta, Movido("ALM1/" + p_destino) },
            Responder(() => Pulsar("botonMover"), PulsarEn(p_respuesta), Aceptar, Aceptar));
        Assert.Equal(new[] { "ALM1", p_destino }, DondeEsta(Pale1));
    }

    [Fact]
    public void CodigoDeUbicacionYPaleSinElegirNoMueve()
    {
        Abrir();
        Leer("txtIdCaja", "00" + Pale1);
        Pulsar("btnConfirmar");
        Leer("txtUbicacionAConfirmar", "00000000000000000002");
        // Cancelling the choice moves nothing and leaves the destination step open.
        Assert.Equal(new[] { "Ubicación o palé" }, Responder(() => Pulsar("botonMover"), Cerrar(DialogResult.Cancel)));
        Assert.Equal(new[] { "ALM1", "A01" }, DondeEsta(Pale1));
        Assert.True(Visible("botonMover"));
    }

    [Theory]
    [InlineData(DialogResult.OK, "B01")]
    [InlineData(DialogResult.Cancel, "A01")]
    public void DestinoDistintoDeLaPropuestaPreguntaAntesDeMover(DialogResult p_respuesta, string p_ubicacion)
    {
        Abrir();
        Leer("txtIdCaja", "00" + Pale1);
        Pulsar("btnConfirmar");
        Leer("txtUbicacionAConfirmar", "B01");
        Assert.Equal(Pregunta, Responder(() => Pulsar("botonMover"), Cerrar(p_respuesta), Aceptar).First());
        Assert.Equal(new[] { "ALM1", p_ubicacion }, DondeEsta(Pale1));
        // An accepted move clears the proposal; a declined one keeps A01 and leaves A03 proposed,
        // and either way the move button hides.
        Assert.Equal(p_respuesta == DialogResult.OK ? "" : "A03", Texto("txtUbicacionPropuesta"));
        Assert.False(Visible("botonMover"));
    }

    [Theory]
    [InlineData("X99", Pregunta, "La ubicación no es correcta")]
    [InlineData("ZZZ", "El código leído no es ni ubicación ni palé")]
    public void DestinoNoValidoSeRechazaConSuMensaje(string p_destino, params string[] p_mensajes)
    {
        Abrir();
        Leer("txtIdCaja", "00" + Pale1);
        Pulsar("btnConfirmar");
        Leer("txtUbicacionAConfirmar", p_destino);
        // X99 is first asked about because it differs from the proposal, then refused; ZZZ is
        // refused at once without the question.
        Assert.Equal(p_mensajes, Responder(() => Pulsar("botonMover"), Aceptar, Aceptar));
        Assert.Equal(new[] { "ALM1", "A01" }, DondeEsta(Pale1));
        Assert.Equal("ART1", Texto("lblArticulo"));
    }

    [Fact]
    public void CancelarVuelveALaPropuestaSinMover()
    {
        Abrir();
        Leer("txtIdCaja", "00" + Pale1);
        Pulsar("btnConfirmar");
        Leer("txtUbicacionAConfirmar", "B01");
        Pulsar("btnCancelar");
        Assert.True(Visible("btnConfirmar") && Visible("btnRechazar") && Visible("btnBorrar"));
        Assert.False(Visible("botonMover") || Visible("btnCancelar") || Visible("txtUbicacionAConfirmar"));
        // Cancelling empties the destination and goes back to the proposal step, keeping the
        // pallet's labels.
        Assert.Equal("", Texto("txtUbicacionAConfirmar"));
        Assert.Equal(new[] { "ART1", "ALM1", "A01", "L1", "10", "A03" }, Etiquetas());
        Assert.Equal(new[] { "ALM1", "A01" }, DondeEsta(Pale1));
    }

    [Fact]
    public void BorrarQuitaElPaleYConfirmarYRechazarNoHacenNada()
    {
        // The labels stay: Mono's bindings do not follow cajaBindingSource.Clear().
        Abrir();
        Leer("txtIdCaja", "00" + Pale1);
        Pulsar("btnBorrar");
        Pulsar("btnRechazar");
        Pulsar("btnConfirmar");
        // After Borrar, Confirmar and Rechazar change nothing: no move step opens and focus stays
        // on the pallet field.
        Assert.Equal(new[] { "", "" }, new[] { Texto("txtIdCaja"), Texto("txtUbicacionPropuesta") });
        Assert.False(Visible("botonMover"));
        Assert.Same(Control<Control>("txtIdCaja"), formulario.ActiveControl);
    }

    [Fact]
    public void CambioAlmacenProponeSuUbicacionPorDefectoYMueveAlli()
    {
        Abrir(Opcion.CambioAlmacen);
        Leer("txtIdCaja", "00" + Pale1);
        // The warehouse dialog is answered by selecting ALM2, whose default location MUELLE
        // becomes the proposal.
        Assert.Equal(new[] { "Seleccione un almacén" }, Responder(() => Pulsar("botonAlmacenes"), Elegir("ALM2")));
        Assert.Equal("ALM2", Texto("textoAlmacen"));
        Assert.Equal("MUELLE", Texto("txtUbicacionPropuesta"));
        Pulsar("btnConfirmar");
        Assert.Equal(new[] { Movido("ALM2/MUELLE") }, Responder(() => Pulsar("botonMover"), Aceptar));
        Assert.Equal(new[] { "ALM2", "MUELLE" }, DondeEsta(Pale1));
    }

    [Fact]
    public void AbiertaConUnaCajaLaMuestraYLaMueveALaPropuesta()
    {
        // The Caja handed in is shown, and its label waits in the pallet field to be read by Enter.
        Abrir(p_caja: new Caja(Pale1, "ART1", "EUR", "ALM1", "A01", "L1", 10m, null));
        Assert.Equal(new[] { "ART1", "ALM1", "A01", "L1", "10", "A03" }, Etiquetas());
        // Empty text only presses Enter on the label already waiting in the field.
        Leer("txtIdCaja", "");
        Pulsar("btnConfirmar");
        Assert.True(Visible("botonMover"));
        Assert.Equal(new[] { Movido("ALM1/A03") }, Responder(() => Pulsar("botonMover"), Aceptar));
        Assert.Equal(new[] { "ALM1", "A03" }, DondeEsta(Pale1));
    }

    [Fact]
    public void RotulosDeLaBaseDeDatosSustituyenLosDelDisenador()
    {
        Abrir();
        // label6 must show the caption loaded from the database, not the designer's text.
        Assert.Equal("Cant. (cajas):", Texto("label6"));
    }
}
