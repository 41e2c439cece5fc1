/*
 * Builds a small modal box with a text and either an Aceptar button alone or Aceptar and Cancelar,
 * and shows it over an owner window. The static Abrir overloads create the box, show it with
 * ShowDialog, dispose it, and return the DialogResult of the button pressed. The two-argument
 * overload shows only Aceptar.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Dalrazo.Rf.Componentes.WinForms {
	/// <summary>
	/// The buttons a message box shows.
	/// </summary>
	public enum BotonCuadroMensaje {
		Aceptar,
		AceptarCancelar
	}

	/// <summary>
	/// Modal message box of the PDA's width.
	/// </summary>
	public class CuadroMensaje : Form {
		private CuadroMensaje(string p_texto, BotonCuadroMensaje p_botones) {
			var l_etiqueta = new Label { Text = p_texto, Location = new Point(8, 8), Size = new Size(204, 90) };
			// Each button ends the dialog through its DialogResult, so no click handlers are
			// needed.
			var l_aceptar = new Button { Text = "Aceptar", DialogResult = DialogResult.OK, Location = new Point(8, 104), Size = new Size(98, 25) };
			// Cancelar is always built but only added to the box in the AceptarCancelar case.
			var l_cancelar = new Button { Text = "Cancelar", DialogResult = DialogResult.Cancel, Location = new Point(114, 104), Size = new Size(98, 25) };

			Controls.Add(l_etiqueta);
			Controls.Add(l_aceptar);
			// Enter presses Aceptar and returns OK.
			AcceptButton = l_aceptar;
			if (p_botones == BotonCuadroMensaje.AceptarCancelar) {
				Controls.Add(l_cancelar);
				// Escape returns Cancel only when Cancelar is shown.
				CancelButton = l_cancelar;
			}

			// The width of 220 leaves an 8 px margin on each side: the label runs from 8 to 212,
			// and the buttons run from 8 to 106 and from 114 to 212. The height is 104 plus 25
			// plus 8, which gives 137.
			ClientSize = new Size(220, 137);
			ControlBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
		}

		public static DialogResult Abrir(IWin32Window p_propietario, string p_texto) {
			return Abrir(p_propietario, p_texto, BotonCuadroMensaje.Aceptar);
		}

		/// <summary>
		/// Shows the text over the owner and returns the button chosen.
		/// </summary>
		public static DialogResult Abrir(IWin32Window p_propietario, string p_texto, BotonCuadroMensaje p_botones) {
			// ShowDialog does not dispose the form when it closes, so the using block does it.
			using (var l_cuadro = new CuadroMensaje(p_texto, p_botones))
				return l_cuadro.ShowDialog(p_propietario);
		}
	}
}
