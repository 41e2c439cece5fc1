using System;

namespace Dalrazo.Rf {
	/// <summary>
	/// Names the company parameters that a screen reads.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ParametrosNecesariosAttribute : Attribute {
		public string[] Parametros { get; private set; }

		public ParametrosNecesariosAttribute(params string[] p_parametros) {
			Parametros = p_parametros;
		}
	}
}
