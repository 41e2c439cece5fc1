using System.Windows.Forms;

namespace Dalrazo.Sga.CambioUbicacion.WinForms
{
	/// <summary>
	/// Control que indica a qué control pasa el foco al pulsar ENTER.
	/// </summary>
	public interface ITieneSiguiente
	{
		Control Siguiente { get; set; }
	}
}
