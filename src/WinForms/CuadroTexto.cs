/*
 * Moves focus along a chain of linked controls when Enter is pressed, first raising Validating and
 * Validated unless the current text has already passed them. esValido records that the text
 * passed, text changes clear it, and validando stops both events from running again while a
 * handler is still inside them. Separately, the obsolete Validar event fires on an Enter key press
 * once per text change.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.ComponentModel;
using Dalrazo.Sga.CambioUbicacion.WinForms;
using System.Windows.Forms;

#endregion

namespace Dalrazo.Windows.Forms
{
	/// <summary>
	/// Clase CuadroTexto.
	/// </summary>
	public class CuadroTexto : TextBox, ITieneSiguiente
	{
		#region Class-Level Declarations

		[Obsolete("Usa los eventos Validating y Validated en lugar de el evento Validar")]
		public event EventHandler Validar;

		/// <summary>
		/// Next control in the Enter chain; may be null.
		/// </summary>
		private Control siguiente;

		/// <summary>
		/// Whether Validar has fired for the current text; it starts true, so Enter before any edit
		/// does not fire it.
		/// </summary>
		private bool validado = true;

		private bool esValido = false;
		private bool validando = false;

		#endregion

		#region Contructors

		public CuadroTexto()
		{
			InitializeComponent();
		}

		#endregion

		#region Members

		/// <summary>
		/// Clears both flags so the next Enter or focus change runs the validation handlers again.
		/// </summary>
		public void ForzarValidacion()
		{
			esValido = false;
			validando = false;
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Return)
			{
				// A cancelled Validating keeps focus here and leaves the key to the base handler;
				// Validated runs only when not cancelled.
				if (!esValido)
				{
					CancelEventArgs cancel = new CancelEventArgs();
					OnValidating(cancel);
					if (cancel.Cancel)
						return base.ProcessDialogKey(keyData);

					OnValidated(EventArgs.Empty);
				}

				// Skips hidden or disabled controls by following their own Siguiente links; for A
				// to B (hidden) to C, focus goes to C. The walk stops at a control without the
				// interface even if it is hidden or disabled, and a null end falls back to the
				// base handler.
				Control control = siguiente;
				while (control != null
					&& control is ITieneSiguiente
					&& (!control.Visible || !control.Enabled))
				{
					control = ((ITieneSiguiente)control).Siguiente;
				}
				if (control != null)
				{
					control.Focus();
					return false;
				}
				else
					return base.ProcessDialogKey(keyData);
			}
			else
				return base.ProcessDialogKey(keyData);
		}

		#endregion
		#region ITieneSiguiente Members

		public Control Siguiente
		{
			get { return siguiente; }
			set { siguiente = value; }
		}

		#endregion
		#region Eventos

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);

			if (!string.IsNullOrEmpty(Text))
				SelectAll();
		}
		/// <summary>
		/// Handlers run once per text: calls during a running handler or after the text has passed
		/// are ignored, including Validating raised when focus leaves.
		/// </summary>
		protected override void OnValidating(CancelEventArgs e)
		{
			if (validando)
				return;

			if (!esValido)
			{
				validando = true;
				Trace.WriteLine(string.Format("=> {0}.OnValidating()", Name));
				base.OnValidating(e);
				Trace.WriteLine(string.Format("<= {0}.OnValidating(e) -> {0}.Text = \"{1}\", e.Cancel = {2}", Name, Text, e.Cancel));
				validando = false;
			}
		}
		protected override void OnValidated(EventArgs e)
		{
			if (validando)
				return;

			if (!esValido)
			{
				validando = true;
				Trace.WriteLine(string.Format("=> {0}.OnValidated()", Name));
				base.OnValidated(e);
				Trace.WriteLine(string.Format("<= {0}.OnValidated() -> {0}.Text = \"{1}\"", Name, Text));
				// Marked valid only after the Validated handlers have returned.
				esValido = true;
				validando = false;
			}
		}
		protected override void OnGotFocus(EventArgs e)
		{
			Trace.WriteLine(string.Format("== {0}.OnGotFocus()", Name));
			base.OnGotFocus(e);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CuadroTexto
			// 
			this.TextChanged += new System.EventHandler(this.CuadroTexto_TextChanged);
			this.KeyPress += new KeyPressEventHandler(CuadroTexto_KeyPress);
			this.ResumeLayout(false);
		}

		private void CuadroTexto_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Both carriage return and line feed count as Enter here.
			if ((e.KeyChar == '\r' || e.KeyChar == '\n') && !validado && Validar != null)
			{
				Validar(this, EventArgs.Empty);
				validado = true;
			}
		}

		private void CuadroTexto_TextChanged(object sender, EventArgs e)
		{
			// A new input is validated again by the next Enter.
			validado = false;
		}

		protected override void OnModifiedChanged(EventArgs e)
		{
			base.OnModifiedChanged(e);
			esValido = Modified;
		}

		/// <summary>
		/// Any text change requires the handlers to run again.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			esValido = false;
		}

		#endregion
	}
}
