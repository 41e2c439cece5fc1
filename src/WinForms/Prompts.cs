using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Dalrazo.Bd;
using Dalrazo.Datos;

namespace Dalrazo.Windows.Forms
{
	/// <summary>
	/// The texts of a screen's controls, read from the database for the screen's format: each
	/// control registered with an item takes that item's text where the database has one.
	/// </summary>
	public class Prompts : Component
	{
		private readonly Dictionary<Control, string> items = new Dictionary<Control, string>();

		/// <summary>
		/// The screen format whose texts are read.
		/// </summary>
		public string Formato { get; set; }

		public void SetItem(Control p_control, string p_item)
		{
			items[p_control] = p_item;
		}

		public void ActualizarPrompts(IContexto p_contexto)
		{
			var l_textos = Dalrazo_pkg.PROMPTS(p_contexto.Transaccion, Formato)
				.Where(p_prompt => p_prompt.TEXTO != null)
				.ToDictionary(p_prompt => p_prompt.ITEM, p_prompt => p_prompt.TEXTO);

			string l_texto;
			foreach (var l_item in items)
				if (l_textos.TryGetValue(l_item.Value, out l_texto))
					l_item.Key.Text = l_texto;
		}
	}
}
