using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalrazo.Rf.Componentes {
	/// <summary>
	/// A titled piece of work, run by ProgresoTarea.
	/// </summary>
	public class Tarea {
		public string Titulo { get; private set; }
		private readonly Action<NotificadorProgreso> accion;

		private Tarea(string p_titulo, Action<NotificadorProgreso> p_accion) {
			Titulo = p_titulo;
			accion = p_accion;
		}

		public static Tarea CrearTarea(string p_titulo, Action<NotificadorProgreso> p_accion) {
			return new Tarea(p_titulo, p_accion);
		}

		internal void Ejecutar(NotificadorProgreso p_notificador) {
			accion(p_notificador);
		}
	}

	/// <summary>
	/// Handed to a task's body while it runs.
	/// </summary>
	public class NotificadorProgreso {
	}

	/// <summary>
	/// Runs tasks.
	/// </summary>
	public static class ProgresoTarea {
		/// <summary>
		/// Runs the task and waits for it; with p_mostrarProgreso a notice with the task's title is
		/// shown meanwhile. Its exceptions reach the caller.
		/// </summary>
		public static void Ejecutar(Tarea p_tarea, bool p_mostrarProgreso) {
			Form l_aviso = null;
			if (p_mostrarProgreso) {
				l_aviso = new Form {
					Text = p_tarea.Titulo,
					ClientSize = new Size(200, 40),
					ControlBox = false,
					FormBorderStyle = FormBorderStyle.FixedDialog,
					StartPosition = FormStartPosition.CenterScreen
				};
				l_aviso.Controls.Add(new Label { Text = p_tarea.Titulo, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
				l_aviso.Show();
				l_aviso.Refresh();
			}
			try {
				p_tarea.Ejecutar(new NotificadorProgreso());
			} finally {
				if (l_aviso != null)
					l_aviso.Dispose();
			}
		}
	}
}
