using System.Drawing;
using System.Windows.Forms;
using Dalrazo.Windows.Forms;

namespace Dalrazo.Rf {
	/// <summary>
	/// Base of the RF screens: a form of the PDA's size with a titled frame, marco1, that the
	/// screens fill, clear of the buttons at the bottom. The icon, when given, is shown in it.
	/// </summary>
	public class FormularioBase : Form {
		protected MarcoTitulo marco1;
		private PictureBox imagenIcono;

		public FormularioBase() : this(null) { }

		public FormularioBase(Image p_icono) {
			marco1 = new MarcoTitulo();
			imagenIcono = new PictureBox();
			marco1.SuspendLayout();
			SuspendLayout();

			imagenIcono.Image = p_icono;
			imagenIcono.Visible = p_icono != null;
			imagenIcono.Location = new Point(7, 15);
			imagenIcono.Size = new Size(20, 20);
			imagenIcono.SizeMode = PictureBoxSizeMode.Zoom;

			marco1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			marco1.Controls.Add(imagenIcono);
			marco1.Location = new Point(3, 0);
			marco1.Name = "marco1";
			marco1.Size = new Size(234, 287);

			ClientSize = new Size(240, 320);
			Controls.Add(marco1);
			StartPosition = FormStartPosition.CenterScreen;

			marco1.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
