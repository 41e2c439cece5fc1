using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

namespace Dalrazo.Sga.CambioUbicacion.WinForms
{
	/// <summary>
	/// Componente Textbox que interpreta un texto en código GS1-128 como valores de campos.
	/// </summary>
	public class TextBoxGS1_128 : Control, ITieneSiguiente
	{
		/// <summary>
		/// Valor interno de la propiedad <see cref="CharacterCasing"/>.
		/// </summary>
		CharacterCasing characterCasing;

		/// <summary>
		/// Campos del código GS1-128 leído.
		/// </summary>
		IdentificadorAplicacion[] identificadores;

		/// <summary>
		/// Valor interno de la propiedad <see cref="Siguiente"/>.
		/// </summary>
		Control siguiente;

		/// <summary>
		/// Indica si al intentar leer la próxima vez se debe borrar lo que está escrito.
		/// </summary>
		bool borrarAlLeer;

		/// <summary>
		/// Indica si el contenido actual del control fue previamente validado.
		/// </summary>
		bool esValido = false;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Inicializa una nueva instancia de la clase <see cref="TextBoxGS1_128"/>
		/// </summary>
		public TextBoxGS1_128()
		{
			InitializeComponent();
			Inicializar();
		}

		/// <summary>
		/// Inicializa una nueva instancia de la clase <see cref="TextBoxGS1_128"/>
		/// </summary>
		/// <param name="container">Contenedor de controles de formulario Windows.</param>
		public TextBoxGS1_128(IContainer container)
		{
			container.Add(this);

			InitializeComponent();
			Inicializar();
		}

		/// <summary>
		/// Shared setup for both constructors; it must run after InitializeComponent.
		/// </summary>
		private void Inicializar()
		{
			// Selectable lets Focus() and Enter-key chaining land on this control; UserPaint and
			// double buffering let OnPaint draw everything without flicker on each keystroke.
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			BackColor = SystemColors.Window;

			// The first key typed replaces any earlier content instead of appending to it.
			borrarAlLeer = true;
		}

		/// <summary>
		/// Obtiene o establece si se permite leer en minúscula, en mayúscula o tal cual.
		/// </summary>
		public CharacterCasing CharacterCasing
		{
			get
			{
				return characterCasing;
			}
			set
			{
				characterCasing = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Obtiene o establece el color de fondo del control.
		/// </summary>
		[DefaultValue(typeof(Color), "Window")]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		/// <summary>
		/// Obtiene o establece el texto, completo, SIN interpretar los identificadores.
		/// </summary>
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// This raises OnTextChanged, which parses the text; the result is then discarded,
				// so fields appear only after validation.
				base.Text = value;
				identificadores = null;
			}
		}

		/// <summary>
		/// Limpia el contenido del campo. 
		/// </summary>
		public void Clear()
		{
			Text = "";
		}

		/// <summary>
		/// Obtiene los identificadores de la aplicación según el estándar GS1-128.
		/// </summary>
		public IdentificadorAplicacion[] Identificadores
		{
			get
			{
				if (identificadores == null)
					return null;
				else
					return (IdentificadorAplicacion[])identificadores.Clone();
			}
		}

		/// <summary>
		/// Indica si tiene el campo cuya clave es un identificador pasado como parámetro.
		/// </summary>
		/// <param name="p_clave">Clave del campo.</param>
		/// <returns>true si tiene el campo, false en caso contrario.</returns>
		public bool TieneIdentificador(string p_clave)
		{
			// Returns false until the text has been validated and parsed.
			return identificadores != null && identificadores.Any(p_identificador => p_identificador.Clave == p_clave);
		}

		/// <summary>
		/// Obtiene el valor del campo correspondiente a la clave pasada como parámetro.
		/// </summary>
		/// <param name="p_clave">Clave del campo buscado.</param>
		/// <returns>El valor del campo con la clave buscada si existe, null si no existe.</returns>
		public object ObtenerValorClave(string p_clave)
		{
			if (identificadores == null)
				return null;
			else
			{
				// SingleOrDefault throws InvalidOperationException if two fields share the same
				// key.
				IdentificadorAplicacion l_identificador = identificadores.SingleOrDefault(p_identificador => p_identificador.Clave == p_clave);
				if (l_identificador == null)
					return null;
				else
					return l_identificador.Valor;
			}
		}

		/// <summary>
		/// Se produce cuando el puntero del mouse se encuentra sobre el control y se presiona un botón del mouse.
		/// </summary>
		/// <param name="e"><see cref="MouseEventArgs"/> que contiene datos del evento.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// A tap makes this the scan target, and OnEnter then arms the clear-on-first-key rule.
			Focus();
		}

		/// <summary>
		/// Se produce cuando el control tiene el foco y se presiona y se suelta una tecla de carácter.
		/// </summary>
		/// <param name="e">Un objeto <see cref="KeyPressEventArgs"/> que contiene datos del evento.</param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			char c = e.KeyChar;
			switch (c)
			{
				case (char)ConsoleKey.Backspace:
					// The first key after gaining focus wipes the previous label, even when that
					// key is Backspace.
					if (borrarAlLeer)
					{
						Text = null;
						identificadores = null;
						borrarAlLeer = false;
					}
					// A parsed label is deleted as a whole; raw text loses one character at a
					// time.
					if (identificadores != null)
						Clear();
					else if (Text.Length > 0)
						Text = Text.Substring(0, Text.Length - 1);
					break;
				case (char)ConsoleKey.Enter:
					Control l_siguiente = siguiente;
					// Hidden or disabled successors are skipped only if they also implement
					// ITieneSiguiente; any other control ends the search as it is.
					while (l_siguiente != null && l_siguiente is ITieneSiguiente && (!l_siguiente.Visible || !l_siguiente.Enabled))
						l_siguiente = ((ITieneSiguiente)l_siguiente).Siguiente;
					if (l_siguiente != null)
						l_siguiente.Focus();
					// Returns early, so no repaint happens for Enter.
					return;
				default:
					// Character 29 is the ASCII group separator, which GS1-128 uses between
					// variable-length fields, so it is kept although it is a control character.
					if (c >= 32 || c == (char)29)
					{
						if (borrarAlLeer)
						{
							Text = null;
							identificadores = null;
							borrarAlLeer = false;
						}

						switch (characterCasing)
						{
							case CharacterCasing.Lower:
								c = Char.ToLower(c);
								break;
							case CharacterCasing.Upper:
								c = Char.ToUpper(c);
								break;
							case CharacterCasing.Normal:
								break;
						}
						// After validation, any new character starts a new label.
						if (identificadores != null)
							Clear();
						Text += c.ToString();
					}
					break;
			}
			Invalidate();
		}

		/// <summary>
		/// Se produce cuando un control se vuelve a pintar.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Key and value are drawn centred vertically: with Height 20 and text height 13, y =
			// (int)(7 / 2) = 3.
			e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

			e.Graphics.Clear(BackColor);
			if (Focused)
				e.Graphics.DrawRectangle(Pens.Red, new Rectangle(0, 0, Width - 1, Height - 1));
			else
				e.Graphics.DrawRectangle(SystemPens.ActiveBorder, new Rectangle(0, 0, Width - 1, Height - 1));

			using (SolidBrush l_brush = new SolidBrush(ForeColor))
			{
				if (identificadores != null)
				{
					float l_left = 2;
					// Keys use a bold font at 80% of the control font, in a grey box; the next
					// value starts right after the key, and 5 pixels of space follow each value.
					using (Font l_fontClaves = new Font(Font.FontFamily, Font.Size * 0.8f, FontStyle.Bold))
						foreach (var l_identificador in identificadores)
						{
							SizeF l_size = e.Graphics.MeasureString(l_identificador.Clave, l_fontClaves);
							e.Graphics.DrawString(l_identificador.Clave, l_fontClaves, l_brush, new PointF(l_left, (int)((Height - l_size.Height) / 2)));
							e.Graphics.DrawRectangle(Pens.DarkGray, new Rectangle((int)l_left, (int)((Height - l_size.Height) / 2), (int)l_size.Width + 1, (int)l_size.Height));
							l_left += l_size.Width;
							var l_valor = l_identificador.Valor;
							string l_textoValor;
							if (l_valor is DateTime)
							{
								// Dates show as two-digit day, month and year.
								l_textoValor = ((DateTime)l_valor).ToString("dd/MM/yy");
							}
							else
								l_textoValor = l_valor.ToString();

							l_size = e.Graphics.MeasureString(l_textoValor, Font);
							e.Graphics.DrawString(l_textoValor, Font, SystemBrushes.ControlText, new PointF(l_left, (int)((Height - l_size.Height) / 2)));
							l_left += l_size.Width + 5;
						}
				}
				else if (!String.IsNullOrEmpty(Text))
				{
					SizeF l_size = e.Graphics.MeasureString(Text, Font);
					e.Graphics.DrawString(Text, Font, l_brush, new PointF(0, (int)((Height - l_size.Height) / 2)));
				}
				else
				{
					if (Focused)
						using (Font l_font = new Font(Font, FontStyle.Italic))
						{
							String l_textoVacio = "Lea etiqueta";
							SizeF l_size = e.Graphics.MeasureString(l_textoVacio, l_font);
							e.Graphics.DrawString(l_textoVacio, l_font, SystemBrushes.GrayText, new PointF(0, (int)((Height - l_size.Height) / 2)));
						}
					else
						using (Font l_font = new Font(Font, FontStyle.Italic))
						{
							String l_textoVacio = "Seleccione para leer etiqueta";
							SizeF l_size = e.Graphics.MeasureString(l_textoVacio, l_font);
							e.Graphics.DrawString(l_textoVacio, l_font, SystemBrushes.GrayText, new PointF(0, (int)((Height - l_size.Height) / 2)));
						}
				}
			}
		}

		/// <summary>
		/// Se produce cuando se advierte que aparecerá el foco.
		/// </summary>
		/// <param name="e">Un objeto <see cref="EventArgs"/> que contiene datos del evento.</param>
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			// Each new entry makes the next scan replace the current content.
			borrarAlLeer = true;
			Invalidate();
		}

		/// <summary>
		/// Se produce cuando se advierte que abandonará el foco.
		/// </summary>
		/// <param name="e">Un objeto <see cref="EventArgs"/> que contiene datos del evento.</param>
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
		}

		/// <summary>
		/// Se produce cuando el control se está validando.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnValidating(CancelEventArgs e)
		{
			Trace.WriteLine(String.Format("=> {0}.OnValidating()", Name));
			// Fields are parsed before base.OnValidating, so Validating handlers can already read
			// Identificadores and ObtenerValorClave.
			if (!String.IsNullOrEmpty(Text))
				identificadores = FormatoGS1_128.ObtenerIdentificadores(Text);
			else
				identificadores = null;
			Invalidate();
			base.OnValidating(e);
			Trace.WriteLine(String.Format("<= {0}.OnValidating(e) -> {0}.Text = \"{1}\", e.Cancel = {2}", Name, Text, e.Cancel));
			// Enter only re-runs validation while this is false.
			esValido = !e.Cancel;
		}

		/// <summary>
		/// Se produce cuando el control se registra que fue validado.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnValidated(EventArgs e)
		{
			Trace.WriteLine(String.Format("=> {0}.OnValidated()", Name));
			base.OnValidated(e);
			Trace.WriteLine(String.Format("<= {0}.OnValidated() -> {0}.Text = \"{1}\"", Name, Text));
			esValido = true;
		}

		/// <summary>
		/// Procesa una combinación de teclas y determina si la combinación representa o no una tecla de acceso.
		/// </summary>
		/// <param name="keyData">Un <see cref="Keys"/> ques representa la tecla que se presionó.</param>
		/// <returns>true si el carácter representa una tecla de acceso; en caso contrario, false.</returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Enter)
			{
				// Enter reaches this method before OnKeyPress, so validation runs here first when
				// the text has changed.
				if (!esValido)
				{
					CancelEventArgs l_cancel = new CancelEventArgs();
					OnValidating(l_cancel);
					if (l_cancel.Cancel)
					{
						// The label was rejected, so it is cleared. Returning true consumes Enter,
						// so focus stays here.
						Clear();
						return true;
					}
					OnValidated(EventArgs.Empty);
				}
				// Returning false lets Enter reach OnKeyPress, which moves focus to the next
				// control.
				return false;
			}
			else
				return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Obtiene o establece el siguiente control del formulario. 
		/// Se utiliza para simular el movimiento al siguiente control cuando se presiona ENTER dentro del textbox.
		/// </summary>
		public Control Siguiente
		{
			get
			{
				return siguiente;
			}
			set
			{
				siguiente = value;
			}
		}

		/// <summary>
		/// Se produce cuando la propiedad <see cref="Text"/> cambia de valor.
		/// </summary>
		/// <param name="e">Un objeto <see cref="EventArgs"/> que contiene datos del evento.</param>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// Any text change requires validation again before Enter can move on.
			esValido = false;
			identificadores = FormatoGS1_128.ObtenerIdentificadores(Text);
			Invalidate();
		}

		/// <summary>
		/// Limpia los recursos que está usando.
		/// </summary>
		/// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Código generado por el Diseñador de componentes

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion
	}
}
