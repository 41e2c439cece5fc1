/*
 * Modal dialog asking whether a read code that exists as both a location and a pallet should be
 * treated as a location; Abrir shows it and returns the dialog result, with the choice in an out
 * parameter set by the button handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Dalrazo.Datos;
using Dalrazo.Windows.Forms;

namespace Dalrazo.Sga.CambioUbicacion
{
	internal partial class FormularioSolicitarUbicacion : Dalrazo.Rf.FormularioBase
	{

		private bool esUbicacion;

		public FormularioSolicitarUbicacion(IConector conector, Image icono, string codigoLeido)
			: base(icono)
		{
			InitializeComponent();
			
			// Designer captions hold a {0} placeholder, so code "A1" gives "A1 es una ubicación".
			botonUbicacion.Text = string.Format(botonUbicacion.Text, codigoLeido);
			botonPale.Text = string.Format(botonPale.Text, codigoLeido);
			
			conector.Ejecutar(delegate(IContexto p_contexto)
			{
				prompts.ActualizarPrompts(p_contexto);
			}
			);
		}
		
		public static DialogResult Abrir (IConector conector, Image icono, string codigoLeido, out bool esUbicacion)
		{
			using (FormularioSolicitarUbicacion f_formulario = new FormularioSolicitarUbicacion(conector, icono, codigoLeido))
			{
                DialogResult dr = f_formulario.ShowDialog();
                // Closing without either button leaves esUbicacion false, so check the result
                // first.
                esUbicacion = f_formulario.esUbicacion;
                return dr;
            }
		}

        private void botonUbicacion_Click(object sender, EventArgs e)
        {
			esUbicacion = true;
			DialogResult = DialogResult.OK;
			Close();
        }

        private void botonPale_Click(object sender, EventArgs e)
        {
			esUbicacion = false;
			DialogResult = DialogResult.OK;
			Close();
        }
		
	}
}
