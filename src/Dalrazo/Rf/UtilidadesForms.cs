using System;
using System.Windows.Forms;

namespace Dalrazo.Rf {
	/// <summary>
	/// Helpers for the RF screens.
	/// </summary>
	public static class UtilidadesForms {
		/// <summary>
		/// Puts the focus in the control when the form is shown.
		/// </summary>
		public static FocoInicial EstablecerFoco(Form p_formulario, Control p_control) {
			return new FocoInicial(p_formulario, p_control);
		}
	}

	/// <summary>
	/// The control that takes the focus when its form is shown.
	/// </summary>
	public class FocoInicial {
		private readonly Control control;

		public FocoInicial(Form p_formulario, Control p_control) {
			control = p_control;
			p_formulario.Shown += formulario_Shown;
		}

		private void formulario_Shown(object sender, EventArgs e) {
			control.Focus();
		}
	}
}
