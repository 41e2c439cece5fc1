using System.Windows.Forms;

namespace Dalrazo.Windows.Forms
{
	/// <summary>
	/// Panel that groups the controls of a screen.
	/// </summary>
	public class Marco : Panel
	{
	}

	/// <summary>
	/// Frame with a title.
	/// </summary>
	public class MarcoTitulo : GroupBox
	{
	}

	/// <summary>
	/// Label that shows a value read.
	/// </summary>
	public class EtiquetaTexto : Label
	{
	}

	/// <summary>
	/// Small button that opens a list to choose from.
	/// </summary>
	public class BotonSeleccion : Button
	{
		public BotonSeleccion()
		{
			Text = "...";
		}
	}
}
