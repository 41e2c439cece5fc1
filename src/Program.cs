using System;
using System.Configuration;
using System.Windows.Forms;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;
using Npgsql;

namespace Dalrazo.Sga.CambioUbicacion
{
	static class Program
	{
		/// <summary>
		/// Opens the screen for the company of the .config, on its database; with the argument
		/// "almacen", to move pallets into another store.
		/// </summary>
		[STAThread]
		static void Main(string[] p_argumentos)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			var l_conector = new Conector(new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Dalrazo"].ConnectionString));
			var l_empresa = new Empresa(
				ConfigurationManager.AppSettings["Empresa"],
				new GrupoEmpresa(ConfigurationManager.AppSettings["GrupoEmpresa"]));
			var l_opcion = Array.IndexOf(p_argumentos, "almacen") >= 0 ? Opcion.CambioAlmacen : Opcion.CambioUbicacion;

			Application.Run(new FormularioCambioUbicacion(l_conector, null, l_empresa, l_opcion));
		}
	}
}
