/*
 * Draws a custom-painted push button that can also act as a form's accept or cancel button. Mouse,
 * Space and mnemonic input set the pressed and hover flags and end in OnClick, which validates the
 * form, passes the button's DialogResult to the form and resets the visual state. Hovering runs a
 * timer that steps transicion between 0 and 8, and OnPaint mixes each fill colour by transicion /
 * transiciones, so the fill fades between its two colour sets. The three outline builders return
 * paths that the caller must dispose, and the notched outline also sets the control's Region on
 * every resize.
 */
#region Using Directives

using System;

using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Dalrazo.Sga.CambioUbicacion.WinForms.Efectos;

#endregion

namespace Dalrazo.Windows.Forms
{
	#region Boton

	public class Boton : Control, IButtonControl
	{
		#region Class-Level Declarations

		/// <summary>
		/// Set through NotifyDefault; while it is true and the button is enabled, OnPaint draws the
		/// thicker inner ring and the default-coloured outer border.
		/// </summary>
		public bool predeterminado;

		private DialogResult resultado;

		private Image imagen;

		/// <summary>
		/// When false, iniciarEfectoTransicion jumps straight to the target step instead of
		/// starting the timer.
		/// </summary>
		private bool efectoTransicionHabilitado;

		/// <summary>
		/// Non-null only while a fade is running; iniciarTemporizador creates it and
		/// terminarTemporizador stops, disposes and clears it.
		/// </summary>
		private Timer temporizador;
		/// <summary>
		/// Current fade step, from 0 (idle colours) to transiciones (hover colours); tope is the
		/// step being faded to and incremento is +1 or -1 per tick.
		/// </summary>
		private int transicion;
		private int tope;
		private int incremento;
		private const int transiciones = 8;
		private const int factorIncremento = 1;
		/// <summary>
		/// encima records whether the pointer is inside the client area; pulsado records whether
		/// the mouse button or Space is held.
		/// </summary>
		private bool encima;
		private bool pulsado;

		#endregion

		#region Constructors

		public Boton()
		{
			// UserPaint with AllPaintingInWmPaint and double buffering keeps all drawing in
			// OnPaint on an off-screen buffer, and Selectable lets the button take keyboard focus.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Selectable, true);

			// In a remote session transitions start disabled, so hover changes are drawn in a
			// single step.
			efectoTransicionHabilitado = !SystemInformation.TerminalServerSession;

			// The text colour and both borders depend on Enabled, so a change must repaint.
			EnabledChanged += new EventHandler(boton_EnabledChanged);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Hidden from the property grid; the attribute's default does not set the value, which the
		/// constructor takes from the session type.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(true)]
		public bool TransicionesHabilitadas
		{
			get { return efectoTransicionHabilitado; }
			set { efectoTransicionHabilitado = value; }
		}

		public Image Imagen
		{
			get { return imagen; }
			set { imagen = value; Invalidate(); }
		}
		/// <summary>
		/// ShouldSerializeImagen and ResetImagen follow the designer pattern for Imagen: the image
		/// is saved only when set, and resetting disposes the current image before clearing it.
		/// </summary>
		private bool ShouldSerializeImagen()
		{
			return imagen != null;
		}
		private void ResetImagen()
		{
			if (imagen != null)
				imagen.Dispose();

			imagen = null;
			Invalidate();
		}

		/// <summary>
		/// Overridden so that a new caption repaints the button.
		/// </summary>
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; Invalidate(); }
		}

		[Browsable(false)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		#endregion

		#region Members

		/// <summary>
		/// The Region is rebuilt after every size change so the notched corners follow the new
		/// size.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			crearRegion();
		}

		private void crearRegion()
		{
			// The outline is traced one pixel wider and taller than the control because the region
			// excludes the right and bottom edges of its path.
			// The path and the region it replaces are released once the new region is set.
			GraphicsPath path = contorno(0, 0, Size.Width + 1, Size.Height + 1);
			try
			{
				Region anterior = Region;
				Region = new Region(path);
				if (anterior != null)
					anterior.Dispose();
			}
			catch (Exception)
			{
			}
			finally
			{
				path.Dispose();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Each fill colour below is mixed from a pair by transicion / transiciones; at step 4
			// of 8, for example, the weight is 0.5, halfway through the fade.
			int ancho = Width;
			int alto = Height;

			// Primero, pintar el interior del botón.
			Color colorArribaIzq = EfectosColor.Mezclar(
				Color.FromArgb(198, 234, 147),
				(float)transicion / transiciones,
				Color.FromArgb(242, 242, 242));
			Color colorArribaDer = EfectosColor.Mezclar(
				Color.FromArgb(179, 209, 131),
				(float)transicion / transiciones,
				Color.FromArgb(220, 220, 220));
			Color colorCentroIzq = EfectosColor.Mezclar(
				Color.FromArgb(159, 189, 119),
				(float)transicion / transiciones,
				Color.FromArgb(195, 195, 195));
			Color colorCentroDer = EfectosColor.Mezclar(
				Color.FromArgb(139, 163, 102),
				(float)transicion / transiciones,
				Color.FromArgb(219, 219, 219));

			// Darkening applies only while the button is held and the pointer is still over it, so
			// dragging off a pressed button shows it unpressed.
			if (encima && pulsado)
			{
				colorArribaIzq = EfectosColor.Oscurecer(colorArribaIzq, 0.15f);
				colorArribaDer = EfectosColor.Oscurecer(colorArribaDer, 0.15f);
				colorCentroIzq = EfectosColor.Oscurecer(colorCentroIzq, 0.15f);
				colorCentroDer = EfectosColor.Oscurecer(colorCentroDer, 0.15f);
			}

			// The gradient runs down the height; positions 0, 0.5, 0.5, 1 repeat the midpoint, so
			// the top half fades between the first two colours and the bottom half starts abruptly
			// at the third.
			using (LinearGradientBrush pincelInterior = new LinearGradientBrush(
				new Point(0, 0), new Point(0, alto - 2),
				colorArribaIzq,
				colorCentroDer))
			{
				ColorBlend mezcla = new ColorBlend();
				mezcla.Colors = new Color[]
					{
						colorArribaIzq,
						colorArribaDer,
						colorCentroIzq,
						colorCentroDer
					};
				mezcla.Positions = new float[] {0.0f, 0.5f, 0.5f, 1.0f};

				pincelInterior.InterpolationColors = mezcla;

				e.Graphics.FillRectangle(pincelInterior, 2, 2, ancho - 4, alto - 4);
			}

			// Círculo de brillo en el 2/3 inferior del botón.
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			// The lower glow is a half-ellipse rising from the bottom edge, brightest near the
			// bottom centre; for a 30 pixel high button its box starts at y 10 with height 19 and
			// the arc is shifted down by 10.
			using (GraphicsPath path = contornoBrilloInferior(2, alto / 3, ancho - 4, alto * 2 / 3 - 1))
			{
				using (PathGradientBrush pincelCircular = new PathGradientBrush(path))
				{
					pincelCircular.CenterColor = EfectosColor.Mezclar(
						Color.FromArgb(177, 206, 130),
						(float)transicion / transiciones,
						Color.FromArgb(230, 230, 230));

					pincelCircular.CenterPoint = new PointF(ancho / 2, alto - 4);

					pincelCircular.SurroundColors = new Color[] { Color.Transparent };
					e.Graphics.FillPath(pincelCircular, path);
				}
			}

			// Círculo de brillo en el 1/2 superior del botón.
			using (GraphicsPath path = contornoBrilloSuperior(2, 2, ancho - 4, (alto - 4) / 2))
			{
				// The upper glow is a half-ellipse hanging from the top edge, brightest at the top
				// centre and fading to transparent along its arc.
				using (PathGradientBrush pincelCircular = new PathGradientBrush(path))
				{
					pincelCircular.CenterColor = EfectosColor.Mezclar(
						Color.FromArgb(217, 255, 160),
						(float)transicion / transiciones,
						Color.FromArgb(247, 247, 247));

					pincelCircular.CenterPoint = new PointF(ancho / 2, 2);

					pincelCircular.SurroundColors = new Color[] { Color.Transparent };
					e.Graphics.FillPath(pincelCircular, path);
				}
			}

			// Calcula la posición de la imagen y del texto en el botón.
			Rectangle imagenRect = Rectangle.Empty;
			Rectangle textoRect = Rectangle.Empty;
			if (imagen != null && !string.IsNullOrEmpty(Text))
			{
				// The image sits 4 pixels from the left, centred vertically inside the 2 pixel
				// inset; for a height of 30 and a 16 pixel image, centrado is 2 + (26 - 16) / 2 =
				// 7. A taller image starts at 0 and is scaled to the inner height.
				int centrado = Math.Max(0, 2 + (alto - 4 - imagen.Height) / 2);
				imagenRect = new Rectangle(
					4, centrado,
					imagen.Width, Math.Min(imagen.Height, alto - 4));
				// The text takes the inner width left after the image and a 2 pixel gap; with a 16
				// pixel image on a 100 pixel button it starts at x 22 and is 74 wide.
				textoRect = new Rectangle(
					4 + imagen.Width + 2, 2,
					ancho - 4 - (4 + imagen.Width + 2), alto - 4);
			}
			else if (imagen != null)
			{
				// With only an image, it is centred in the button with the same vertical rule.
				imagenRect = new Rectangle(
					Math.Max(0, 2 + (ancho - 4 - imagen.Width) / 2), Math.Max(0, 2 + (alto - 4 - imagen.Height) / 2),
					imagen.Width, Math.Min(imagen.Height, alto - 4));
			}
			else if (!string.IsNullOrEmpty(Text))
			{
				textoRect = new Rectangle(2, 2, ancho - 4, alto - 4);
			}

			// Ahora dibuja la imagen.
			if (imagen != null)
				e.Graphics.DrawImage(imagen, imagenRect);

			// Ahora dibuja el texto.
			if (!string.IsNullOrEmpty(Text))
			{
				Color colorTexto;
				if (Enabled)
					colorTexto = ForeColor;
				else
					colorTexto = SystemColors.GrayText;

				TextFormatFlags flags = TextFormatFlags.HorizontalCenter
					| TextFormatFlags.SingleLine
					| TextFormatFlags.VerticalCenter;
				// When keyboard cues are off, the mnemonic underline is hidden.
				if (!ShowKeyboardCues)
					flags |= TextFormatFlags.HidePrefix;
				TextRenderer.DrawText(e.Graphics, Text, Font, textoRect, colorTexto, flags);
			}

			// Destaca el foco del teclado ahora.
			if (Enabled && Focused && ShowFocusCues)
				ControlPaint.DrawFocusRectangle(e.Graphics, new Rectangle(3, 3, ancho - 6, alto - 6));

			// Ahora, dibuja los detalles exteriores del botón: Resalta ("realza") lo más oscuro de la izquierda superior.
			if (Enabled && (predeterminado || pulsado))
			{
				// A 2 pixel pen on the outline inset by one pixel draws a diagonal light-to-dark
				// ring, with one colour when pressed and another when default.
				using (GraphicsPath path = contorno(1, 1, ancho - 2, alto - 2))
				{
					Color color;
					if (pulsado)
						color = Color.FromArgb(255, 192, 128);
					else
						color = Color.FromArgb(140, 188, 101);

					colorArribaIzq = EfectosColor.Aclarar(color, 0.6f);
					using (Brush pincel = new LinearGradientBrush(ClientRectangle, colorArribaIzq, color,
						LinearGradientMode.ForwardDiagonal))
					{
						using (Pen pluma = new Pen(pincel, 2))
						{
							e.Graphics.DrawPath(pluma, path);
						}
					}
				}
			}

			// Ahora, modifica el borde exterior derecha inferior del botón.
			using (GraphicsPath path = contorno(0, 0, ancho, alto))
			{
				// The 1 pixel outer outline uses one colour for the default button, another for
				// other enabled buttons, and gray when disabled.
				Color borde;
				if (Enabled)
				{
					if (predeterminado)
						borde = Color.FromArgb(129, 174, 93);
					else
						borde = Color.FromArgb(83, 83, 83);
				}
				else
					borde = Color.Gray;

				using (Pen pluma = new Pen(borde))
				{
					e.Graphics.DrawPath(pluma, path);
				}
			}
		}

		/// <summary>
		/// Traces a rectangle whose four corners are cut back by a one pixel step; for (0, 0, 10,
		/// 6) the top edge runs from x 1 to 8 at y 0 and the right edge from y 1 to 4 at x 9. On
		/// failure the path is disposed before the exception propagates; on success the caller owns
		/// it.
		/// </summary>
		private static GraphicsPath contorno(int x, int y, int ancho, int alto)
		{
			GraphicsPath path = new GraphicsPath();
			try
			{
				path.AddPolygon(new Point[]
					{
						new Point(x + 1, y),
						new Point(x + ancho - 2, y),
						new Point(x + ancho - 2, y + 1),
						new Point(x + ancho - 1, y + 1),
						new Point(x + ancho - 1, y + alto - 2),
						new Point(x + ancho - 2, y + alto - 2),
						new Point(x + ancho - 2, y + alto - 1),
						new Point(x + 1, y + alto - 1),
						new Point(x + 1, y + alto - 2),
						new Point(x, y + alto - 2),
						new Point(x, y + 1),
						new Point(x + 1, y + 1)
					});
				path.CloseFigure();
			}
			catch (Exception)
			{
				path.Dispose();
				throw;
			}
			return path;
		}

		/// <summary>
		/// Sweeping 180 degrees from 0 traces the lower half of the ellipse box, and shifting it up
		/// by alto / 2 + 1 puts its flat side just above y.
		/// </summary>
		private static GraphicsPath contornoBrilloSuperior(int x, int y, int ancho, int alto)
		{
			GraphicsPath path = new GraphicsPath();
			try
			{
				path.AddArc(x, y, ancho, alto, 0, 180);
				using (Matrix matriz = new Matrix())
				{
					matriz.Translate(0, -(alto / 2 + 1));
					path.Transform(matriz);
				}
			}
			catch (Exception)
			{
				path.Dispose();
				throw;
			}
			return path;
		}

		/// <summary>
		/// Sweeping 180 degrees from 180 traces the upper half of the ellipse box, and shifting it
		/// down by alto / 2 + 1 puts its flat side just below the box's bottom edge.
		/// </summary>
		private static GraphicsPath contornoBrilloInferior(int x, int y, int ancho, int alto)
		{
			GraphicsPath path = new GraphicsPath();
			try
			{
				path.AddArc(x, y, ancho, alto, 180, 180);
				using (Matrix matriz = new Matrix())
				{
					matriz.Translate(0, alto / 2 + 1);
					path.Transform(matriz);
				}
			}
			catch (Exception)
			{
				path.Dispose();
				throw;
			}
			return path;
		}

		/// <summary>
		/// Entering and leaving repaint so the focus rectangle appears and disappears.
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			Invalidate();
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			Invalidate();
		}

		/// <summary>
		/// Space presses the button on key down and clicks it on key up; other keys go to the base
		/// handler.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space)
			{
				pulsado = true;
				Invalidate();
			}
			else
				base.OnKeyDown(e);
		}

		/// <summary>
		/// The click runs before pulsado is cleared here; OnClick clears it as well.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space)
			{
				PerformClick();

				pulsado = false;
				Invalidate();
			}
			else
				base.OnKeyUp(e);
		}

		/// <summary>
		/// The pressed look follows the mouse button.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			pulsado = true;
			Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			pulsado = false;
			Invalidate();
			base.OnMouseUp(e);
		}

		/// <summary>
		/// While the pointer is inside, the fade heads to step 8; once it is outside, even while
		/// dragging with the button held, it heads back to 0.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			encima = ClientRectangle.Contains(e.Location);
			if (encima)
				iniciarEfectoTransicion(transiciones, factorIncremento);
			else
				iniciarEfectoTransicion(0, -factorIncremento);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			iniciarEfectoTransicion(0, -factorIncremento);
		}

		protected override void OnClick(EventArgs e)
		{
			// Activa el evento winform click proc..
			Form form = FindForm();
			// If validation fails, the method returns before base.OnClick, so Click subscribers
			// are not notified and the form's DialogResult is unchanged.
			if (form != null)
			{
				if (CausesValidation && !form.Validate())
					// No termines de hacer clic si no pasa la validación y la validación es permitida.
					return;

				// The form's DialogResult is assigned on every click, including None.
				form.DialogResult = resultado;
			}

			// Devolución de tildes y transición.
			pulsado = false;
			// Clearing the flags and fading out returns the button to its idle look after each
			// click.
			encima = false;
			Focus();
			iniciarEfectoTransicion(0, -factorIncremento);
			base.OnClick(e);
		}

		/// <summary>
		/// Alt with the ampersand-marked letter in Text clicks the button, but only while it can be
		/// selected.
		/// </summary>
		protected override bool ProcessMnemonic(char charCode)
		{
			if (CanSelect && IsMnemonic(charCode, Text))
			{
				PerformClick();
				return true;
			}
			return base.ProcessMnemonic(charCode);
		}

		/// <summary>
		/// With transitions off, transicion jumps to destino and repaints; otherwise only the
		/// target and direction change, so a running timer reverses course and no second timer is
		/// created.
		/// </summary>
		private void iniciarEfectoTransicion(int destino, int factor)
		{
			if (!efectoTransicionHabilitado)
			{
				transicion = destino;
				Invalidate();
			}
			else
			{
				tope = destino;
				incremento = factor;

				// Inicia el efecto de transición ahora.
				if (temporizador == null)
					iniciarTemporizador();
			}
		}

		private void iniciarTemporizador()
		{
			temporizador = new Timer();
			// Ticks every 20 ms; a fade from 0 to 8 takes nine ticks, about 180 ms, because it
			// stops only after overshooting.
			temporizador.Interval = 20;
			temporizador.Tick += new EventHandler(temporizador_Tick);
			temporizador.Start();
		}

		private void temporizador_Tick(object sender, EventArgs e)
		{
			transicion += incremento;
			Invalidate();
			// The step passes tope by one before stopping and terminarTemporizador snaps it back;
			// from 0 with incremento 1 the ticks reach 1 through 8, then 9, which ends the fade at
			// 8. If transicion already equals tope, one tick overshoots and the fade ends at once.
			if ((incremento < 0 && transicion < tope)
				|| (incremento > 0 && transicion > tope))
				terminarTemporizador();
		}

		private void terminarTemporizador()
		{
			if (temporizador != null)
			{
				transicion = tope;
				temporizador.Stop();
				temporizador.Dispose();
				temporizador = null;
			}
		}

		private void boton_EnabledChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		#endregion

		#region IButtonControl Members

		[DefaultValue(DialogResult.None)]
		public DialogResult DialogResult
		{
			get { return resultado; }
			set
			{
				// Values outside the DialogResult enum are ignored and the previous value stays.
				if (Enum.IsDefined(typeof(DialogResult), value))
					resultado = value;
			}
		}

		public void PerformClick()
		{
			OnClick(EventArgs.Empty);
		}

		/// <summary>
		/// Called through IButtonControl when the form makes this its default button or stops doing
		/// so; the flag changes both borders.
		/// </summary>
		public void NotifyDefault(bool value)
		{
			predeterminado = value;
			Invalidate();
		}

		#endregion
	}

	#endregion
}
