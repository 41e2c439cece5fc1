/*
 * A handheld WinForms screen that moves a pallet to a new location, and optionally to another
 * warehouse. The operator scans a pallet ID carrying GS1 identifier "00", and validation checks
 * that the pallet is active. The pallet's data is then loaded through DATOS_CAJA and bound to the
 * labels, and GAUBIC_PROPONER is asked for a destination. Rechazar excludes the current proposal
 * and asks again; Confirmar opens the destination field and the Mover button. Mover resolves the
 * scan to a location, checks it with SGA_GAUBIC_DESTINO_VALIDA and records the move with
 * GRABAR_MOVI_TRASP, after which Cancelar and Borrar return the screen to pallet scanning.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Dalrazo.Rf;
using Dalrazo.Rf.Componentes;
using Dalrazo.Rf.Componentes.WinForms;
using Dalrazo.Rf.Lov;
using Dalrazo.Sga.CambioUbicacion.WinForms;

namespace Dalrazo.Sga.CambioUbicacion {
	[ParametrosNecesarios(
		"PDA_CODIF_EQUIV_ART",
		"PDA_UNIDAD2_SN",
		"PDA_CODIF_EQUIV_ART",
		"SGA_GAUNITIP_VISUAL",
		"GACAJA_GAUBIC_DEF")]
	public class FormularioCambioUbicacion : FormularioBase {
		private Image icono;
		private string param_pda_codif_equiv_art;
		private bool mostrarSegundaUnidad;
		/// <summary>
		/// Unit type handed to ObtenerConversor each time pallet rows are loaded through
		/// DATOS_CAJA.
		/// </summary>
		private string paramSGA_GAUNITIP_VISUAL;

		/// <summary>
		/// Code taken from identifier "00" of the scanned ID. ComprobarUbicacion resets it to the
		/// first loaded pallet's Codigo.
		/// </summary>
		private string codigoCajaActual;

		/// <summary>
		/// Proposals the operator turned down, sent back so GAUBIC_PROPONER skips them. Borrar
		/// clears this list, and a new list is started after each pallet load.
		/// </summary>
		private List<string> ubicacionesRechazadas;
		/// <summary>
		/// Rows returned for the current pallet, of which only the first is used. It is null after
		/// Borrar, which is what Confirmar and Rechazar test before acting.
		/// </summary>
		private Caja[] cajas;
		private FocoInicial focoInicial;

		protected IConector Conector { get; private set; }
		protected IEmpresa Empresa { get; private set; }

		/// <summary>
		/// Only Opcion.CambioAlmacen makes the destination warehouse controls visible.
		/// </summary>
		private Opcion opcion;

		private Dalrazo.Windows.Forms.Marco panel1;
		private BindingSource cajaBindingSource;
		private Dalrazo.Windows.Forms.Boton btnRechazar;
		private Dalrazo.Windows.Forms.Boton btnBorrar;
		private Dalrazo.Windows.Forms.Boton btnConfirmar;
		private Dalrazo.Windows.Forms.Boton btnCancelar;
		private FlowLayoutPanel flowLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel1;
		private Label label6;
		private Label label1;
		private Label label5;
		private Label label4;
		private Label label2;
		private Label label3;
		private Dalrazo.Windows.Forms.EtiquetaTexto lblArticulo;
		private Dalrazo.Windows.Forms.EtiquetaTexto lblAlmacenActual;
		private Dalrazo.Windows.Forms.EtiquetaTexto lblUbicacionActual;
		private Dalrazo.Windows.Forms.EtiquetaTexto lblLoteAlmacen;
		private Dalrazo.Windows.Forms.EtiquetaTexto lblCantidad;
		private Dalrazo.Windows.Forms.MarcoTitulo marcoTitulo1;
		private Dalrazo.Windows.Forms.CuadroTexto txtUbicacionPropuesta;
		private TableLayoutPanel tableLayoutPanel2;
		private Dalrazo.Windows.Forms.Boton botonMover;
		private Dalrazo.Windows.Forms.Prompts prompts;
		private TextBoxGS1_128 txtIdCaja;
		private TextBoxGS1_128 txtUbicacionAConfirmar;
		private TableLayoutPanel tableLayoutPanel3;
		private Label label7;
		private Label etiquetaAlmacen;
		private TextBox textoAlmacen;
		private Dalrazo.Windows.Forms.BotonSeleccion botonAlmacenes;

		private IContainer components = null;

		public FormularioCambioUbicacion() {
			InitializeComponent();
		}

		/// <summary>
		/// The public constructors default to Opcion.CambioUbicacion; this one starts with no
		/// pallet loaded.
		/// </summary>
		public
		FormularioCambioUbicacion(
			IConector p_conector,
			Image p_icono,
			IEmpresa p_empresa
		) : this(p_conector, p_icono, p_empresa, Opcion.CambioUbicacion) { }

		/// <summary>
		/// Starts with the given pallet already loaded and a location proposed, as if it had been
		/// scanned.
		/// </summary>
		public
		FormularioCambioUbicacion(
			IConector p_conector,
			Image p_icono,
			IEmpresa p_empresa,
			Caja p_caja
		) : this(p_conector, p_icono, p_empresa, p_caja, Opcion.CambioUbicacion) { }

		protected internal
		FormularioCambioUbicacion(
			IConector p_conector,
			Image p_icono,
			IEmpresa p_empresa,
			Opcion p_opcion
		) : this(p_conector, p_icono, p_empresa, null, p_opcion) { }

		/// <summary>
		/// Every other typed constructor ends here; the parameterless one only builds the controls
		/// and leaves Conector and Empresa unset.
		/// </summary>
		protected internal
		FormularioCambioUbicacion(
			IConector p_conector,
			Image p_icono,
			IEmpresa p_empresa,
			Caja p_caja,
			Opcion p_opcion
		) : base(p_icono) {
			InitializeComponent();

			this.Conector = p_conector;
			this.Empresa = p_empresa;
			this.icono = p_icono;

			this.opcion = p_opcion;

			// Must exist before the context block below, which passes it (empty) to
			// ObtenerUbicacionAProponer.
			ubicacionesRechazadas = new List<string>();

			p_conector.Ejecutar(
				delegate (IContexto contexto) {
					param_pda_codif_equiv_art =
						UtilidadesParametroDalrazo.ObtenerParametroDalrazo(
							contexto,
							"PDA_CODIF_EQUIV_ART",
							p_empresa
						).Valor;

					mostrarSegundaUnidad = mostrarSegundaUnidad &&
						UtilidadesParametroDalrazo.ObtenerParametroDalrazo(contexto, "PDA_UNIDAD2_SN", p_empresa).Valor == "S";

					paramSGA_GAUNITIP_VISUAL =
						UtilidadesParametroDalrazo.ObtenerParametroDalrazo(
							contexto,
							"SGA_GAUNITIP_VISUAL",
							p_empresa,
							"UNI1"
						).Valor;

					// The "00" prefix makes the field hold the same GS1 form a scan produces, so
					// ObtenerValorClave("00") later yields p_caja.Codigo.
					if (p_caja != null) {
						txtIdCaja.Text = "00" + p_caja.Codigo;
						cajaBindingSource.DataSource = p_caja;
						txtUbicacionPropuesta.Text =
							ObtenerUbicacionAProponer(
								contexto,
								p_empresa,
								p_caja.Almacen_Actual,
								p_caja.Codigo,
								p_caja.Articulo,
								ubicacionesRechazadas.ToArray()
							);
					}
				}
			);

			this.focoInicial = UtilidadesForms.EstablecerFoco(this, txtIdCaja);

			// Unless a subclass keeps focus on the destination field, leaving that field moves
			// focus to the Mover button.
			if(!MantenerFocoEnUbicacion()) {
				txtUbicacionAConfirmar.Siguiente = botonMover;
			}

			p_conector.Ejecutar((IContexto p_contexto) => prompts.ActualizarPrompts(p_contexto));

			// Shows the warehouse label, text box and selector button together, and only for
			// warehouse changes.
			bool visibilidadControlesAlmacen = p_opcion == Opcion.CambioAlmacen;

			botonAlmacenes.Visible = etiquetaAlmacen.Visible = textoAlmacen.Visible = visibilidadControlesAlmacen;
		}

		/// <summary>
		/// Input without identifier "00" is refused and focus stays put. Otherwise
		/// EXISTE_CAJA_ACTIVA_SN must answer "S". A cancelled validation keeps Validated from
		/// running, so the pallet is only loaded after passing this check.
		/// </summary>
		private void txtIdCaja_Validating(object sender, CancelEventArgs e) {
			if (!txtIdCaja.TieneIdentificador("00")) {
				txtIdCaja.Focus();
				e.Cancel = true;
				return;
			}

			var codigoPale = (string)txtIdCaja.ObtenerValorClave("00");
			var valido = Conector.Ejecutar(
				contexto => contexto.Rf_sga_pkg.EXISTE_CAJA_ACTIVA_SN(Empresa.Grupo.Codigo, codigoPale) == "S"
			);

			if (!valido) {
				CuadroMensaje.Abrir(this, "No es un palé válido");
			}

			e.Cancel = !valido;
		}

		/// <summary>
		/// Loads the scanned pallet, binds its first row to the labels and asks for a proposed
		/// location.
		/// </summary>
		private void txtIdCaja_Validated(object sender, EventArgs e) {
			this.codigoCajaActual = (string)this.txtIdCaja.ObtenerValorClave("00");
			this.cajas = Conector.Ejecutar(
				contexto => {
					var conversor = contexto.ObtenerConversor(this.Empresa.Grupo, this.paramSGA_GAUNITIP_VISUAL);

					return contexto.Rf_sga_pkg.DATOS_CAJA(conversor, this.Empresa.Grupo.Codigo, this.codigoCajaActual)
						.Select(t => new Caja(t.COD, t.GAART_COD, t.GVPALLETIP_COD, t.GAALMNOM_ACT, t.GAUBIC_ACT, t.LOTE, t.CANTIDAD1, t.CANTIDAD2))
						.ToArray();
				});
			// No rows means the code passed validation but returned no data; the screen is reset
			// for a new scan.
			if (cajas.Length == 0) {
				CuadroMensaje.Abrir(this, "La caja no existe");
				Borrar();
			} else {
				cajaBindingSource.DataSource = cajas.First();
				
				Conector.Ejecutar(
					delegate (IContexto contexto) {
						var caja = cajas.First();
						this.txtUbicacionPropuesta.Text =
							ObtenerUbicacionAProponer(
								contexto,
								Empresa,
								caja.Almacen_Actual,
								codigoCajaActual,
								caja.Articulo,
								ubicacionesRechazadas.ToArray()
							);
					}
				);

				// Rejections start fresh for this pallet once its first proposal has been
				// computed.
				ubicacionesRechazadas = new List<string>();

				// Hook for subclasses, run after a pallet is loaded and a location proposed.
				this.ValidarPale();
			}
		}

		private void btnConfirmar_Click(object sender, EventArgs e) {
			Confirmar();
		}

		/// <summary>
		/// With a pallet loaded, the shown proposal joins the rejected list and a new one is
		/// requested. For example, rejecting "A1" and then "B2" sends "--A1,--B2". Without a
		/// pallet, focus goes back to the ID field.
		/// </summary>
		private void btnRechazar_Click(object sender, EventArgs e) {
			if (cajas != null && cajas.Any()) {
				ubicacionesRechazadas.Add(this.txtUbicacionPropuesta.Text);

				Conector.Ejecutar(
					delegate (IContexto contexto) {
						var caja = cajas.First();
						this.txtUbicacionPropuesta.Text =
							ObtenerUbicacionAProponer(
								contexto,
								Empresa,
								caja.Almacen_Actual,
								codigoCajaActual,
								caja.Articulo,
								ubicacionesRechazadas.ToArray()
							);
					}
				);
			} else
				this.txtIdCaja.Focus();
		}

		private void btnBorrar_Click(object sender, EventArgs e) {
			Borrar();
		}

		private void btnCancelar_Click(object sender, EventArgs e) {
			Cancelar();
		}

		/// <summary>
		/// The scanned destination has its spaces removed; if it is empty, the proposed location is
		/// used. The destination warehouse falls back to the pallet's current one.
		/// IDENTIFICA_TIPO_DATO classifies the code as a location, a pallet or both.
		/// </summary>
		private void CambiarUbicacion() {
			var cadena = txtUbicacionAConfirmar.Text;

			if (!string.IsNullOrEmpty(cadena))
				cadena = cadena.Replace(" ", "");
			else
				cadena = txtUbicacionPropuesta.Text;

			Caja pale = cajas.First();

			string v_almacenDestino = this.textoAlmacen.Text;

			if (string.IsNullOrEmpty(v_almacenDestino))
				v_almacenDestino = pale.Almacen_Actual;

			string codigoTipoDato = this.Conector.Ejecutar<string>(
				(IContexto contexto) => contexto.Rf_sga_pkg.IDENTIFICA_TIPO_DATO(Empresa.Grupo.Codigo, v_almacenDestino, cadena)
			);

			// A scan the first call cannot classify is tried again with its identifier "00" value,
			// so a pallet label scanned in GS1 form still resolves.
			if (string.IsNullOrEmpty(codigoTipoDato) && this.txtUbicacionAConfirmar.TieneIdentificador("00")) {
				cadena = (string)this.txtUbicacionAConfirmar.ObtenerValorClave("00");

				if (!string.IsNullOrEmpty(cadena))
					cadena = cadena.Replace(" ", "");

				codigoTipoDato = this.Conector.Ejecutar<string>(
					(IContexto contexto) => contexto.Rf_sga_pkg.IDENTIFICA_TIPO_DATO(Empresa.Grupo.Codigo, v_almacenDestino, cadena)
				);
			}

			string codigoUbicacion;

			// An ambiguous code is settled by asking the operator; closing the dialog without a
			// choice leaves without moving. Any other type than UBIC or CAJA reaches the
			// NotSupportedException below.
			if (codigoTipoDato == "CAJA_UBIC") {
				bool ubi;

				if (FormularioSolicitarUbicacion.Abrir(Conector, icono, cadena, out ubi) == DialogResult.OK)
					if (ubi)
						codigoTipoDato = "UBIC";
					else
						codigoTipoDato = "CAJA";
				else
					return;
			}

			if (string.IsNullOrEmpty(codigoTipoDato)) {
				CuadroMensaje.Abrir(this, "El código leído no es ni ubicación ni palé");
				return;
			} else {
				if (codigoTipoDato == "UBIC")
					codigoUbicacion = cadena;
				else if (codigoTipoDato == "CAJA") {
					Caja p = Conector.Ejecutar(contexto => {
						var conversor = contexto.ObtenerConversor(this.Empresa.Grupo, this.paramSGA_GAUNITIP_VISUAL);

						return contexto.Rf_sga_pkg.DATOS_CAJA(conversor, this.Empresa.Grupo.Codigo, cadena)
							.Select(t => new Caja(t.COD, t.GAART_COD, t.GVPALLETIP_COD, t.GAALMNOM_ACT, t.GAUBIC_ACT, t.LOTE, t.CANTIDAD1, t.CANTIDAD2))
							.FirstOrDefault();
					});

					if (p == null) {
						CuadroMensaje.Abrir(this, "El palé no existe");
						return;
					}

					codigoUbicacion = p.Ubicacion_Actual;
				} else
					throw new NotSupportedException();

				// The resolved location replaces the scan, so the comparison below and
				// ComprobarUbicacion both work on a location code.
				this.txtUbicacionAConfirmar.Text = codigoUbicacion;

				this.txtUbicacionAConfirmar.CausesValidation = true;

				if (!string.IsNullOrEmpty(txtUbicacionAConfirmar.Text)) {
					// A destination equal to the proposal moves straight on. Any other destination
					// needs the operator's OK, and refusing restores the pre-Confirmar layout.
					if (this.txtUbicacionAConfirmar.Text == this.txtUbicacionPropuesta.Text)
						ComprobarUbicacion();
					else {
						DialogResult msg = CuadroMensaje.Abrir(this, "La ubicación propuesta y destino no son iguales. ¿Desea continuar?", BotonCuadroMensaje.AceptarCancelar);

						if (msg == DialogResult.OK)
							ComprobarUbicacion();
						else
							Cancelar();
					}
				}
			}
		}

		/// <summary>
		/// Any answer from SGA_GAUBIC_DESTINO_VALIDA other than "N" is taken as valid. A subclass
		/// can still veto the move through PreCambioUbicacion.
		/// </summary>
		private void ComprobarUbicacion() {
			var cajaActual = cajas.First();
			codigoCajaActual = cajaActual.Codigo;
			string mensajeInfo = null;

			string v_almacenDestino = this.textoAlmacen.Text;

			if (string.IsNullOrEmpty(v_almacenDestino))
				v_almacenDestino = cajaActual.Almacen_Actual;

			string ubicacionAConfirmar = this.txtUbicacionAConfirmar.Text;

			if (!string.IsNullOrEmpty(ubicacionAConfirmar))
				ubicacionAConfirmar = ubicacionAConfirmar.Replace(" ", "");

			var validez = Conector.Ejecutar(
				contexto =>
					contexto.Rf_sga_pkg.SGA_GAUBIC_DESTINO_VALIDA(
						Empresa.Grupo.Codigo,
						v_almacenDestino,
						ubicacionAConfirmar,
						codigoCajaActual,
						null
					)
			);

			if (validez != "N") {
				if (!this.PreCambioUbicacion(cajaActual, ubicacionAConfirmar)) {
					Cancelar();
				} else {
					// The move is recorded from the pallet's current warehouse and location to the
					// chosen warehouse and location, run as a progress task inside the connector
					// context. mensajeInfo is filled from the output parameter and shown
					// afterwards if it is not empty.
					this.Conector.Ejecutar(
						contexto => {
							string rowid;

							var tarea = Tarea.CrearTarea("Moviendo...",
								(NotificadorProgreso t) => {
									contexto.Rf_sga_pkg.GRABAR_MOVI_TRASP(
										Empresa.Grupo.Codigo,
										cajaActual.Codigo,
										null,
										Empresa.Codigo,
										cajaActual.Almacen_Actual,
										cajaActual.Ubicacion_Actual,
										v_almacenDestino,
										ubicacionAConfirmar,
										null,
										null,
										out rowid,
										out mensajeInfo
									);
								}
							);
							ProgresoTarea.Ejecutar(tarea, false);
						}
					);

					if (!string.IsNullOrEmpty(mensajeInfo)) {
						CuadroMensaje.Abrir(this, mensajeInfo);
					}

					// Cancelar restores the buttons and Borrar clears the pallet, leaving the
					// screen ready for the next scan.
					Cancelar();

					Borrar();
				}
			} else {
				CuadroMensaje.Abrir(this, "La ubicación no es correcta");
				Cancelar();
			}
		}

		/// <summary>
		/// Hook that lets subclasses refuse a move; the base always allows it.
		/// </summary>
		protected virtual bool PreCambioUbicacion(Caja p_pale, string p_ubicacionDestino) {
			return true;
		}

		/// <summary>
		/// Returns to the layout used before Confirmar: the destination field is hidden, disabled
		/// and emptied, and its validation is switched off. Borrar, Confirmar and Rechazar are
		/// shown, while Mover and Cancelar are hidden.
		/// </summary>
		private void Cancelar() {
			txtUbicacionAConfirmar.CausesValidation = false;

			btnBorrar.Visible = true;
			btnConfirmar.Visible = true;

			botonMover.Visible = false;
			btnRechazar.Visible = true;

			txtUbicacionAConfirmar.Clear();
			txtUbicacionAConfirmar.Visible = false;
			txtUbicacionAConfirmar.Enabled = false;

			btnCancelar.Visible = false;
		}

		/// <summary>
		/// Drops the loaded pallet and its rejections, turns the ID field's validation back on and
		/// puts focus there for a new scan.
		/// </summary>
		private void Borrar() {
			cajas = null;
			txtIdCaja.Clear();
			this.txtIdCaja.CausesValidation = true;
			txtUbicacionAConfirmar.Clear();
			txtUbicacionPropuesta.Clear();

			cajaBindingSource.Clear();

			txtIdCaja.Focus();

			ubicacionesRechazadas.Clear();
		}

		private void botonMover_Click(object sender, EventArgs e) {
			CambiarUbicacion();
		}

		/// <summary>
		/// No rejections are sent as null. Otherwise each rejection gets a "--" prefix and they are
		/// comma-joined, so ["A1","B2"] becomes "--A1,--B2" before it reaches GAUBIC_PROPONER with
		/// the warehouse and pallet.
		/// </summary>
		protected virtual string ObtenerUbicacionAProponer(
			IContexto contexto,
			IEmpresa empresa,
			string gaalmnom_cod,
			string pale,
			string gaart_cod,
			string[] ubicacionesRechazadas
		) {

			var ubicacionesRechazadasCombinadas = (ubicacionesRechazadas.Length == 0) ? null : ubicacionesRechazadas.Select(r => string.Format("--{0}", r)).Aggregate((a, b) => a + "," + b);

			return contexto.Rf_sga_pkg.GAUBIC_PROPONER(
				empresa.Grupo.Codigo,
				pale,
				ubicacionesRechazadasCombinadas,
				gaalmnom_cod,
				null
			);
		}

		/// <summary>
		/// Empty hook called after a pallet is loaded in txtIdCaja_Validated.
		/// </summary>
		protected virtual void ValidarPale() {
		}

		/// <summary>
		/// Needs a loaded pallet. It switches to destination entry: the destination field is shown,
		/// enabled and focused, Mover replaces Confirmar and Borrar, and Rechazar gives way to
		/// Cancelar. Without a pallet it only refocuses the ID field.
		/// </summary>
		protected virtual void Confirmar() {
			if (cajas != null && cajas.Any()) {
				this.txtUbicacionAConfirmar.CausesValidation = true;

				this.txtUbicacionAConfirmar.Visible = true;
				this.txtUbicacionAConfirmar.Enabled = true;
				this.txtUbicacionAConfirmar.Focus();

				this.btnBorrar.Visible = false;
				this.btnConfirmar.Visible = false;

				this.botonMover.Visible = true;
				this.btnRechazar.Visible = false;

				this.btnCancelar.Visible = true;
			} else
				this.txtIdCaja.Focus();
		}

		/// <summary>
		/// The base returns false, so the constructor chains the destination field to the Mover
		/// button.
		/// </summary>
		protected virtual bool MantenerFocoEnUbicacion() {
			return false;
		}

		private void txtUbicacionAConfirmar_Validated(object sender, EventArgs e) {
		}

		/// <summary>
		/// Offers the warehouses returned by DAME_GAALMNOM_USUARIO for the group. Closing the list
		/// without a choice changes nothing. A choice fills the warehouse box and replaces the
		/// proposal with the GACAJA_GAUBIC_DEF parameter value.
		/// </summary>
		private void botonAlmacenes_Click(object sender, EventArgs e) {
			Cs_accspy_pkg__DAME_GAALMNOM_USUARIO_RES[] almacenes =
				Conector.Ejecutar(p_contexto => p_contexto.Cs_accspy_pkg.DAME_GAALMNOM_USUARIO(this.Empresa.Grupo.Codigo).ToArray());

			var almacen = UtilidadesListaDeValores.Mostrar(
				almacenes
					.ListaDeValores()
					.Titulo("Seleccione un almacén")
					.Columna(x => x.Selector(p_almacen => p_almacen.COD).Titulo("Código"))
					.Columna(x => x.Selector(p_almacen => p_almacen.DESCRIP).Titulo("Nombre").Estilo(EstiloColumna.Ajustar)),
				this.Conector
			);

			if (almacen == null)
				return;

			this.textoAlmacen.Text = almacen.COD;

			this.txtUbicacionPropuesta.Text =
				this.Conector.Ejecutar(
					(IContexto p_contexto) =>
						UtilidadesParametroDalrazo.ObtenerParametroDalrazo(p_contexto, "GACAJA_GAUBIC_DEF", this.Empresa)
				).Valor;
		}

		/// <summary>
		/// A warehouse typed by hand resets the proposal to the same GACAJA_GAUBIC_DEF value as a
		/// list choice.
		/// </summary>
		private void textoAlmacen_Validated(object sender, EventArgs e) {
			this.txtUbicacionPropuesta.Text =
				this.Conector.Ejecutar(
					(IContexto p_contexto) =>
						UtilidadesParametroDalrazo.ObtenerParametroDalrazo(p_contexto, "GACAJA_GAUBIC_DEF", this.Empresa)
				).Valor;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The labels bind to Caja's Articulo, Almacen_Actual, Ubicacion_Actual,
		/// Lote and Cantidad1. Mover starts hidden at Confirmar's position and Cancelar starts
		/// hidden next to Borrar. The buttons have CausesValidation off, so pressing them does not
		/// trigger the ID field's validation.
		/// </summary>
		private void InitializeComponent() {
			this.components = new Container();
			this.panel1 = new Dalrazo.Windows.Forms.Marco();
			this.flowLayoutPanel1 = new FlowLayoutPanel();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.txtIdCaja = new TextBoxGS1_128(this.components);
			this.txtUbicacionAConfirmar = new TextBoxGS1_128(this.components);
			this.label6 = new Label();
			this.label1 = new Label();
			this.label5 = new Label();
			this.label4 = new Label();
			this.label2 = new Label();
			this.label3 = new Label();
			this.lblArticulo = new Dalrazo.Windows.Forms.EtiquetaTexto();
			this.cajaBindingSource = new BindingSource(this.components);
			this.lblAlmacenActual = new Dalrazo.Windows.Forms.EtiquetaTexto();
			this.lblUbicacionActual = new Dalrazo.Windows.Forms.EtiquetaTexto();
			this.lblLoteAlmacen = new Dalrazo.Windows.Forms.EtiquetaTexto();
			this.lblCantidad = new Dalrazo.Windows.Forms.EtiquetaTexto();
			this.tableLayoutPanel2 = new TableLayoutPanel();
			this.marcoTitulo1 = new Dalrazo.Windows.Forms.MarcoTitulo();
			this.tableLayoutPanel3 = new TableLayoutPanel();
			this.txtUbicacionPropuesta = new Dalrazo.Windows.Forms.CuadroTexto();
			this.botonAlmacenes = new Dalrazo.Windows.Forms.BotonSeleccion();
			this.etiquetaAlmacen = new Label();
			this.label7 = new Label();
			this.textoAlmacen = new TextBox();
			this.botonMover = new Dalrazo.Windows.Forms.Boton();
			this.btnConfirmar = new Dalrazo.Windows.Forms.Boton();
			this.btnBorrar = new Dalrazo.Windows.Forms.Boton();
			this.btnRechazar = new Dalrazo.Windows.Forms.Boton();
			this.btnCancelar = new Dalrazo.Windows.Forms.Boton();
			this.prompts = new Dalrazo.Windows.Forms.Prompts();
			this.marco1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			((ISupportInitialize)this.cajaBindingSource).BeginInit();
			this.tableLayoutPanel2.SuspendLayout();
			this.marcoTitulo1.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// marco1
			// 
			this.marco1.CausesValidation = false;
			this.marco1.Controls.Add(this.panel1);
			this.marco1.TabIndex = 0;
			this.marco1.Text = "Cambio de ubicación";
			this.marco1.Controls.SetChildIndex(this.panel1, 0);
			// 
			// panel1
			// 
			this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panel1.CausesValidation = false;
			this.panel1.Controls.Add(this.flowLayoutPanel1);
			this.panel1.Location = new Point(7, 37);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(215, 244);
			this.panel1.TabIndex = 0;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.flowLayoutPanel1.Controls.Add(this.tableLayoutPanel1);
			this.flowLayoutPanel1.Controls.Add(this.tableLayoutPanel2);
			this.flowLayoutPanel1.Location = new Point(2, 4);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new Size(213, 237);
			this.flowLayoutPanel1.TabIndex = 0;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.txtIdCaja, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.label6, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.label5, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.label4, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.lblArticulo, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.lblAlmacenActual, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.lblUbicacionActual, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.lblLoteAlmacen, 1, 4);
			this.tableLayoutPanel1.Controls.Add(this.lblCantidad, 1, 5);
			this.tableLayoutPanel1.Location = new Point(3, 0);
			this.tableLayoutPanel1.Margin = new Padding(3, 0, 3, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 7;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new Size(207, 137);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// txtIdCaja
			// 
			this.txtIdCaja.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtIdCaja.CharacterCasing = CharacterCasing.Upper;
			this.txtIdCaja.Location = new Point(64, 1);
			this.txtIdCaja.Margin = new Padding(0, 1, 0, 1);
			this.txtIdCaja.Name = "txtIdCaja";
			this.txtIdCaja.Siguiente = this.txtUbicacionAConfirmar;
			this.txtIdCaja.Size = new Size(143, 20);
			this.txtIdCaja.TabIndex = 1;
			this.txtIdCaja.Validating += new CancelEventHandler(this.txtIdCaja_Validating);
			this.txtIdCaja.Validated += new EventHandler(this.txtIdCaja_Validated);
			// 
			// txtUbicacionAConfirmar
			// 
			this.txtUbicacionAConfirmar.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.txtUbicacionAConfirmar.CharacterCasing = CharacterCasing.Upper;
			this.tableLayoutPanel3.SetColumnSpan(this.txtUbicacionAConfirmar, 3);
			this.txtUbicacionAConfirmar.Location = new Point(0, 45);
			this.txtUbicacionAConfirmar.Margin = new Padding(0, 1, 0, 1);
			this.txtUbicacionAConfirmar.Name = "txtUbicacionAConfirmar";
			this.txtUbicacionAConfirmar.Siguiente = null;
			this.txtUbicacionAConfirmar.Size = new Size(195, 20);
			this.txtUbicacionAConfirmar.TabIndex = 1;
			this.txtUbicacionAConfirmar.Validated += new EventHandler(this.txtUbicacionAConfirmar_Validated);
			// 
			// label6
			// 
			this.label6.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.label6.AutoSize = true;
			this.prompts.SetItem(this.label6, "prompt6");
			this.label6.Location = new Point(3, 114);
			this.label6.Name = "label6";
			this.label6.Size = new Size(58, 13);
			this.label6.TabIndex = 10;
			this.label6.Text = "Cantidad:";
			// 
			// label1
			// 
			this.label1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.label1.AutoSize = true;
			this.prompts.SetItem(this.label1, "prompt1");
			this.label1.Location = new Point(3, 4);
			this.label1.Name = "label1";
			this.label1.Size = new Size(58, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Palé:";
			// 
			// label5
			// 
			this.label5.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.label5.AutoSize = true;
			this.prompts.SetItem(this.label5, "prompt5");
			this.label5.Location = new Point(3, 92);
			this.label5.Name = "label5";
			this.label5.Size = new Size(58, 13);
			this.label5.TabIndex = 8;
			this.label5.Text = "Lote:";
			// 
			// label4
			// 
			this.label4.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.label4.AutoSize = true;
			this.prompts.SetItem(this.label4, "prompt4");
			this.label4.Location = new Point(3, 70);
			this.label4.Name = "label4";
			this.label4.Size = new Size(58, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "Ubicación:";
			// 
			// label2
			// 
			this.label2.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.label2.AutoSize = true;
			this.prompts.SetItem(this.label2, "prompt2");
			this.label2.Location = new Point(3, 26);
			this.label2.Name = "label2";
			this.label2.Size = new Size(58, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Artículo:";
			// 
			// label3
			// 
			this.label3.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.label3.AutoSize = true;
			this.prompts.SetItem(this.label3, "prompt3");
			this.label3.Location = new Point(3, 48);
			this.label3.Name = "label3";
			this.label3.Size = new Size(58, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Almacén:";
			// 
			// lblArticulo
			// 
			this.lblArticulo.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.lblArticulo.AutoEllipsis = true;
			this.lblArticulo.DataBindings.Add(new Binding("Text", this.cajaBindingSource, "Articulo", true));
			this.lblArticulo.Location = new Point(64, 23);
			this.lblArticulo.Margin = new Padding(0, 1, 0, 1);
			this.lblArticulo.Name = "lblArticulo";
			this.lblArticulo.Size = new Size(143, 20);
			this.lblArticulo.TabIndex = 3;
			this.lblArticulo.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// cajaBindingSource
			// 
			this.cajaBindingSource.DataSource = typeof(Caja);
			// 
			// lblAlmacenActual
			// 
			this.lblAlmacenActual.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.lblAlmacenActual.AutoEllipsis = true;
			this.lblAlmacenActual.DataBindings.Add(new Binding("Text", this.cajaBindingSource, "Almacen_Actual", true));
			this.lblAlmacenActual.Location = new Point(64, 45);
			this.lblAlmacenActual.Margin = new Padding(0, 1, 0, 1);
			this.lblAlmacenActual.Name = "lblAlmacenActual";
			this.lblAlmacenActual.Size = new Size(143, 20);
			this.lblAlmacenActual.TabIndex = 5;
			this.lblAlmacenActual.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// lblUbicacionActual
			// 
			this.lblUbicacionActual.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.lblUbicacionActual.AutoEllipsis = true;
			this.lblUbicacionActual.DataBindings.Add(new Binding("Text", this.cajaBindingSource, "Ubicacion_Actual", true));
			this.lblUbicacionActual.Location = new Point(64, 67);
			this.lblUbicacionActual.Margin = new Padding(0, 1, 0, 1);
			this.lblUbicacionActual.Name = "lblUbicacionActual";
			this.lblUbicacionActual.Size = new Size(143, 20);
			this.lblUbicacionActual.TabIndex = 7;
			this.lblUbicacionActual.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// lblLoteAlmacen
			// 
			this.lblLoteAlmacen.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.lblLoteAlmacen.AutoEllipsis = true;
			this.lblLoteAlmacen.DataBindings.Add(new Binding("Text", this.cajaBindingSource, "Lote", true));
			this.lblLoteAlmacen.Location = new Point(64, 89);
			this.lblLoteAlmacen.Margin = new Padding(0, 1, 0, 1);
			this.lblLoteAlmacen.Name = "lblLoteAlmacen";
			this.lblLoteAlmacen.Size = new Size(143, 20);
			this.lblLoteAlmacen.TabIndex = 9;
			this.lblLoteAlmacen.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// lblCantidad
			// 
			this.lblCantidad.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.lblCantidad.AutoEllipsis = true;
			this.lblCantidad.DataBindings.Add(new Binding("Text", this.cajaBindingSource, "Cantidad1", true));
			this.lblCantidad.Location = new Point(64, 111);
			this.lblCantidad.Margin = new Padding(0, 1, 0, 1);
			this.lblCantidad.Name = "lblCantidad";
			this.lblCantidad.Size = new Size(143, 20);
			this.lblCantidad.TabIndex = 11;
			this.lblCantidad.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 1;
			this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel2.Controls.Add(this.marcoTitulo1, 0, 0);
			this.tableLayoutPanel2.Location = new Point(3, 141);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel2.Size = new Size(207, 90);
			this.tableLayoutPanel2.TabIndex = 1;
			// 
			// marcoTitulo1
			// 
			this.marcoTitulo1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.marcoTitulo1.CausesValidation = false;
			this.marcoTitulo1.Controls.Add(this.tableLayoutPanel3);
			this.prompts.SetItem(this.marcoTitulo1, "prompt7");
			this.marcoTitulo1.Location = new Point(3, 0);
			this.marcoTitulo1.Margin = new Padding(3, 0, 3, 1);
			this.marcoTitulo1.Name = "marcoTitulo1";
			this.marcoTitulo1.Size = new Size(201, 89);
			this.marcoTitulo1.TabIndex = 0;
			this.marcoTitulo1.Text = "Destino";
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.tableLayoutPanel3.ColumnCount = 3;
			this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel3.Controls.Add(this.botonAlmacenes, 2, 0);
			this.tableLayoutPanel3.Controls.Add(this.etiquetaAlmacen, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.txtUbicacionAConfirmar, 0, 2);
			this.tableLayoutPanel3.Controls.Add(this.txtUbicacionPropuesta, 1, 1);
			this.tableLayoutPanel3.Controls.Add(this.label7, 0, 1);
			this.tableLayoutPanel3.Controls.Add(this.textoAlmacen, 1, 0);
			this.tableLayoutPanel3.Location = new Point(3, 19);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 3;
			this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel3.Size = new Size(195, 67);
			this.tableLayoutPanel3.TabIndex = 2;
			// 
			// txtUbicacionPropuesta
			// 
			this.txtUbicacionPropuesta.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.tableLayoutPanel3.SetColumnSpan(this.txtUbicacionPropuesta, 2);
			this.txtUbicacionPropuesta.Location = new Point(64, 23);
			this.txtUbicacionPropuesta.Margin = new Padding(0, 1, 0, 1);
			this.txtUbicacionPropuesta.Name = "txtUbicacionPropuesta";
			this.txtUbicacionPropuesta.ReadOnly = true;
			this.txtUbicacionPropuesta.Siguiente = null;
			this.txtUbicacionPropuesta.Size = new Size(131, 20);
			this.txtUbicacionPropuesta.TabIndex = 0;
			this.txtUbicacionPropuesta.TextAlign = HorizontalAlignment.Center;
			// 
			// botonAlmacenes
			// 
			this.botonAlmacenes.Anchor = AnchorStyles.None;
			this.botonAlmacenes.CausesValidation = false;
			this.botonAlmacenes.Location = new Point(176, 2);
			this.botonAlmacenes.Margin = new Padding(0, 1, 0, 1);
			this.botonAlmacenes.Name = "botonAlmacenes";
			this.botonAlmacenes.Size = new Size(19, 18);
			this.botonAlmacenes.TabIndex = 5;
			this.botonAlmacenes.Click += new EventHandler(this.botonAlmacenes_Click);
			// 
			// etiquetaAlmacen
			// 
			this.etiquetaAlmacen.Anchor = AnchorStyles.Left;
			this.etiquetaAlmacen.AutoSize = true;
			this.prompts.SetItem(this.etiquetaAlmacen, "prompt3");
			this.etiquetaAlmacen.Location = new Point(3, 4);
			this.etiquetaAlmacen.Name = "etiquetaAlmacen";
			this.etiquetaAlmacen.Size = new Size(51, 13);
			this.etiquetaAlmacen.TabIndex = 3;
			this.etiquetaAlmacen.Text = "Almacén:";
			// 
			// label7
			// 
			this.label7.Anchor = AnchorStyles.Left;
			this.label7.AutoSize = true;
			this.prompts.SetItem(this.label7, "prompt4");
			this.label7.Location = new Point(3, 26);
			this.label7.Name = "label7";
			this.label7.Size = new Size(58, 13);
			this.label7.TabIndex = 2;
			this.label7.Text = "Ubicación:";
			// 
			// textoAlmacen
			// 
			this.textoAlmacen.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			this.textoAlmacen.Location = new Point(64, 1);
			this.textoAlmacen.Margin = new Padding(0, 1, 0, 1);
			this.textoAlmacen.Name = "textoAlmacen";
			this.textoAlmacen.Size = new Size(112, 20);
			this.textoAlmacen.TabIndex = 4;
			this.textoAlmacen.Validated += new EventHandler(this.textoAlmacen_Validated);
			// 
			// botonMover
			// 
			this.botonMover.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.botonMover.CausesValidation = false;
			this.botonMover.Location = new Point(38, 293);
			this.botonMover.Name = "botonMover";
			this.botonMover.Size = new Size(60, 23);
			this.botonMover.TabIndex = 2;
			this.botonMover.Text = "Mover";
			this.botonMover.Visible = false;
			this.botonMover.Click += new EventHandler(this.botonMover_Click);
			// 
			// btnConfirmar
			// 
			this.btnConfirmar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnConfirmar.CausesValidation = false;
			this.prompts.SetItem(this.btnConfirmar, "boton1");
			this.btnConfirmar.Location = new Point(38, 293);
			this.btnConfirmar.Name = "btnConfirmar";
			this.btnConfirmar.Size = new Size(60, 23);
			this.btnConfirmar.TabIndex = 0;
			this.btnConfirmar.Text = "&Confirmar";
			this.btnConfirmar.Click += new EventHandler(this.btnConfirmar_Click);
			// 
			// btnBorrar
			// 
			this.btnBorrar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnBorrar.CausesValidation = false;
			this.prompts.SetItem(this.btnBorrar, "boton4");
			this.btnBorrar.Location = new Point(174, 293);
			this.btnBorrar.Name = "btnBorrar";
			this.btnBorrar.Size = new Size(60, 23);
			this.btnBorrar.TabIndex = 1;
			this.btnBorrar.Text = "Borrar";
			this.btnBorrar.Click += new EventHandler(this.btnBorrar_Click);
			// 
			// btnRechazar
			// 
			this.btnRechazar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnRechazar.CausesValidation = false;
			this.prompts.SetItem(this.btnRechazar, "boton2");
			this.btnRechazar.Location = new Point(106, 293);
			this.btnRechazar.Name = "btnRechazar";
			this.btnRechazar.Size = new Size(60, 23);
			this.btnRechazar.TabIndex = 1;
			this.btnRechazar.Text = "Rechazar";
			this.btnRechazar.Click += new EventHandler(this.btnRechazar_Click);
			// 
			// btnCancelar
			// 
			this.btnCancelar.AllowDrop = true;
			this.btnCancelar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancelar.CausesValidation = false;
			this.prompts.SetItem(this.btnCancelar, "boton3");
			this.btnCancelar.Location = new Point(176, 293);
			this.btnCancelar.Name = "btnCancelar";
			this.btnCancelar.Size = new Size(60, 23);
			this.btnCancelar.TabIndex = 2;
			this.btnCancelar.Text = "Cancelar";
			this.btnCancelar.Visible = false;
			this.btnCancelar.Click += new EventHandler(this.btnCancelar_Click);
			// 
			// prompts
			// 
			this.prompts.Formato = "SGA_CAMBIO_UBIC";
			// 
			// FormularioCambioUbicacion
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(240, 320);
			this.Controls.Add(this.btnConfirmar);
			this.Controls.Add(this.btnCancelar);
			this.Controls.Add(this.btnBorrar);
			this.Controls.Add(this.btnRechazar);
			this.Controls.Add(this.botonMover);
			this.prompts.SetItem(this, "prompt90");
			this.Name = "FormularioCambioUbicacion";
			this.Text = "Cambio de ubicación";
			this.Controls.SetChildIndex(this.botonMover, 0);
			this.Controls.SetChildIndex(this.btnRechazar, 0);
			this.Controls.SetChildIndex(this.btnBorrar, 0);
			this.Controls.SetChildIndex(this.btnCancelar, 0);
			this.Controls.SetChildIndex(this.btnConfirmar, 0);
			this.Controls.SetChildIndex(this.marco1, 0);
			this.marco1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((ISupportInitialize)this.cajaBindingSource).EndInit();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.marcoTitulo1.ResumeLayout(false);
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
