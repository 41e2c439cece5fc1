using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalrazo.Datos;

namespace Dalrazo.Rf.Lov {
	/// <summary>
	/// How a column of a list of values takes its width.
	/// </summary>
	public enum EstiloColumna {
		Normal,
		/// <summary>
		/// The column takes the width left over by the others.
		/// </summary>
		Ajustar
	}

	/// <summary>
	/// A list of items to choose one from, with its title and columns.
	/// </summary>
	public class ListaDeValores<T> {
		internal readonly IEnumerable<T> elementos;
		internal readonly List<ColumnaListaDeValores<T>> columnas = new List<ColumnaListaDeValores<T>>();
		internal string titulo;

		public ListaDeValores(IEnumerable<T> p_elementos) {
			elementos = p_elementos;
		}

		public ListaDeValores<T> Titulo(string p_titulo) {
			titulo = p_titulo;
			return this;
		}

		public ListaDeValores<T> Columna(Func<ColumnaListaDeValores<T>, ColumnaListaDeValores<T>> p_definicion) {
			columnas.Add(p_definicion(new ColumnaListaDeValores<T>()));
			return this;
		}
	}

	/// <summary>
	/// A column of a list of values: what it shows of each item, its title and width style.
	/// </summary>
	public class ColumnaListaDeValores<T> {
		internal Func<T, object> selector;
		internal string titulo;
		internal EstiloColumna estilo;

		public ColumnaListaDeValores<T> Selector(Func<T, object> p_selector) {
			selector = p_selector;
			return this;
		}

		public ColumnaListaDeValores<T> Titulo(string p_titulo) {
			titulo = p_titulo;
			return this;
		}

		public ColumnaListaDeValores<T> Estilo(EstiloColumna p_estilo) {
			estilo = p_estilo;
			return this;
		}
	}

	public static class UtilidadesListaDeValores {
		public static ListaDeValores<T> ListaDeValores<T>(this IEnumerable<T> p_elementos) {
			return new ListaDeValores<T>(p_elementos);
		}

		/// <summary>
		/// Shows the list as a modal form and returns the item chosen (double click, Enter or
		/// Aceptar), or null when it is closed without one.
		/// </summary>
		public static T Mostrar<T>(ListaDeValores<T> p_lista, IConector p_conector) where T : class {
			using (var l_formulario = new FormularioListaDeValores<T>(p_lista))
				return l_formulario.ShowDialog() == DialogResult.OK ? l_formulario.Seleccionado : null;
		}
	}

	/// <summary>
	/// The form of a list of values.
	/// </summary>
	public class FormularioListaDeValores<T> : FormularioBase where T : class {
		private readonly ListView lista;

		public FormularioListaDeValores(ListaDeValores<T> p_lista) {
			marco1.Text = p_lista.titulo;
			Text = p_lista.titulo;

			lista = new ListView {
				View = View.Details,
				FullRowSelect = true,
				HideSelection = false,
				MultiSelect = false,
				Location = new Point(7, 37),
				Size = new Size(220, 243),
				Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
			};
			foreach (var l_columna in p_lista.columnas)
				lista.Columns.Add(l_columna.titulo, 60);
			foreach (T l_elemento in p_lista.elementos)
				lista.Items.Add(new ListViewItem(p_lista.columnas.Select(p_columna => Convert.ToString(p_columna.selector(l_elemento))).ToArray()) { Tag = l_elemento });
			if (lista.Items.Count > 0)
				lista.Items[0].Selected = true;

			// The columns to fit share what the others leave of the list's width.
			var l_ajustadas = p_lista.columnas.Where(p_columna => p_columna.estilo == EstiloColumna.Ajustar).Count();
			int l_sobrante = lista.ClientSize.Width - 60 * (p_lista.columnas.Count - l_ajustadas) - 4;
			for (int i = 0; i < p_lista.columnas.Count; i++)
				if (p_lista.columnas[i].estilo == EstiloColumna.Ajustar)
					lista.Columns[i].Width = Math.Max(60, l_sobrante / l_ajustadas);

			lista.DoubleClick += (s, e) => Aceptar();
			lista.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Aceptar(); };
			marco1.Controls.Add(lista);

			var l_aceptar = new Button { Text = "Aceptar", Location = new Point(38, 293), Size = new Size(80, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			var l_cancelar = new Button { Text = "Cancelar", DialogResult = DialogResult.Cancel, Location = new Point(126, 293), Size = new Size(80, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			l_aceptar.Click += (s, e) => Aceptar();
			Controls.Add(l_aceptar);
			Controls.Add(l_cancelar);
			CancelButton = l_cancelar;
		}

		/// <summary>
		/// The item selected in the list; null when none is.
		/// </summary>
		public T Seleccionado {
			get { return lista.SelectedItems.Count == 0 ? null : (T)lista.SelectedItems[0].Tag; }
		}

		private void Aceptar() {
			if (Seleccionado != null)
				DialogResult = DialogResult.OK;
		}
	}
}
