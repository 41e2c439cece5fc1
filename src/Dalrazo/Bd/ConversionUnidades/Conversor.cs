/*
 * Builds unit converters for article quantities. Each factory checks its arguments and that the
 * display setting is exactly "UNI1" or "PRESEN", then returns a private object that keeps the
 * given transaction for every later lookup. The per-article converter resolves its origin and
 * display units once, at creation, through Gaart_pkg.DAME_UNIDADES_ARTICULO. The general converter
 * stores only the setting and looks up an article's units through
 * Cs_accspy_pkg.DAME_ARTICULO_PRESEN on each call. Every conversion either returns the quantity
 * untouched when the two units match or passes it to Global.GAUNITIP_C_CONVER_GAART, dated with
 * the current time.
 */
using Dalrazo.Bd;
using System;
using System.Data;

namespace Dalrazo.Bd.ConversionUnidades
{
	public static class Conversor
	{
		/// <summary>
		/// The origin unit is used as given and is not validated. The display unit is the article's
		/// first unit for "UNI1" and its presentation unit for "PRESEN". Example: with "PRESEN" and
		/// p_gaunitip_ori equal to the article's presentation code, both conversions on the result
		/// return their input as is.
		/// </summary>
		public static IConversorUnidadesArticulo Obtener(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_gaart_cod, string p_gaunitip_ori, string p_paramSGA_GAUNITIP_VISUAL)
		{
			if (p_empgrupo_cod == null) throw new ArgumentNullException("p_empgrupo_cod");
			if (p_gaart_cod == null) throw new ArgumentNullException("p_gaart_cod");
			// The comparison is ordinal and runs before any database call, so a setting such as
			// "uni1" in lower case throws ArgumentException without using the transaction.
			if (p_paramSGA_GAUNITIP_VISUAL != "UNI1" && p_paramSGA_GAUNITIP_VISUAL != "PRESEN") throw new ArgumentException("Solo se permite 'UNI1' o 'PRESEN'", "p_paramSGA_GAUNITIP_VISUAL");
			string gaunitip_cod_uni1;
			string gaunitip_cod_presen;
			Gaart_pkg.DAME_UNIDADES_ARTICULO(p_transaccion, p_empgrupo_cod, p_gaart_cod, out gaunitip_cod_uni1, out gaunitip_cod_presen);
			string gaunitip_des;
			if (p_paramSGA_GAUNITIP_VISUAL == "UNI1") gaunitip_des = gaunitip_cod_uni1;
			else gaunitip_des = gaunitip_cod_presen;
			return new ConversorUnidadesArticulo(p_transaccion, p_empgrupo_cod, p_gaart_cod, p_gaunitip_ori, gaunitip_des);
		}

		/// <summary>
		/// Works like the overload above, except the origin unit comes from the article itself:
		/// PrimeraUnidad selects its first unit, and any other enum value selects its presentation
		/// unit.
		/// </summary>
		public static IConversorUnidadesArticulo Obtener(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_gaart_cod, TipoUnidadArticulo p_tipoUnidadArticulo, string p_paramSGA_GAUNITIP_VISUAL)
		{
			if (p_empgrupo_cod == null) throw new ArgumentNullException("p_empgrupo_cod");
			if (p_gaart_cod == null) throw new ArgumentNullException("p_gaart_cod");
			if (p_paramSGA_GAUNITIP_VISUAL != "UNI1" && p_paramSGA_GAUNITIP_VISUAL != "PRESEN") throw new ArgumentException("Solo se permite 'UNI1' o 'PRESEN'", "p_paramSGA_GAUNITIP_VISUAL");
			string gaunitip_cod_uni1;
			string gaunitip_cod_presen;
			Gaart_pkg.DAME_UNIDADES_ARTICULO(p_transaccion, p_empgrupo_cod, p_gaart_cod, out gaunitip_cod_uni1, out gaunitip_cod_presen);
			string gaunitip_des;
			if (p_paramSGA_GAUNITIP_VISUAL == "UNI1") gaunitip_des = gaunitip_cod_uni1;
			else gaunitip_des = gaunitip_cod_presen;
			// With setting "UNI1" and PrimeraUnidad, origin and display are the same code, so the
			// returned converter never calls the conversion function.
			if (p_tipoUnidadArticulo == TipoUnidadArticulo.PrimeraUnidad) return new ConversorUnidadesArticulo(p_transaccion, p_empgrupo_cod, p_gaart_cod, gaunitip_cod_uni1, gaunitip_des);
			else return new ConversorUnidadesArticulo(p_transaccion, p_empgrupo_cod, p_gaart_cod, gaunitip_cod_presen, gaunitip_des);
		}

		/// <summary>
		/// No lookup happens here. Units are resolved per article on each conversion call, so one
		/// instance can serve many articles through the same transaction.
		/// </summary>
		public static IConversorUnidades Obtener(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_paramSGA_GAUNITIP_VISUAL)
		{
			if (p_empgrupo_cod == null) throw new ArgumentNullException("p_empgrupo_cod");
			if (p_paramSGA_GAUNITIP_VISUAL != "UNI1" && p_paramSGA_GAUNITIP_VISUAL != "PRESEN") throw new ArgumentException("Solo se permite 'UNI1' o 'PRESEN'", "p_paramSGA_GAUNITIP_VISUAL");
			return new ConversorUnidades(p_transaccion, p_empgrupo_cod, p_paramSGA_GAUNITIP_VISUAL);
		}

		/// <summary>
		/// Bound to one article and one pair of units for its whole life; every call reuses the
		/// stored transaction and codes.
		/// </summary>
		private class ConversorUnidadesArticulo : IConversorUnidadesArticulo
		{
			IDbTransaction transaccion;
			string empgrupo_cod;
			string gaart_cod;
			string gaunitip_ori;
			string gaunitip_des;

			public ConversorUnidadesArticulo(
				IDbTransaction p_transaccion
				, string p_empgrupo_cod
				, string p_gaart_cod
				, string p_gaunitip_cod
				, string p_gaunitip_des)
			{
				this.transaccion = p_transaccion;
				this.empgrupo_cod = p_empgrupo_cod;
				this.gaart_cod = p_gaart_cod;
				this.gaunitip_ori = p_gaunitip_cod;
				this.gaunitip_des = p_gaunitip_des;
			}

			#region IConversorUnidadesArticulo Members

			/// <summary>
			/// Passes the stored origin unit as p_gaunitip_ori and the display unit as
			/// p_gaunitip_des; ConvertirAVisual passes the same two units in swapped roles. When
			/// the codes are equal, including both null, the quantity is returned without a
			/// database call, whether or not it is null.
			/// </summary>
			public decimal? ConvertirVisual(decimal? p_cantidadVisual)
			{
				if (this.gaunitip_ori == this.gaunitip_des) return p_cantidadVisual;
				return
					Global.GAUNITIP_C_CONVER_GAART(
						p_transaccion: this.transaccion,
						p_empgrupo_cod: this.empgrupo_cod,
						p_gaart_cod: this.gaart_cod,
						p_fecdesde: DateTime.Now,
						p_gaunitip_des: this.gaunitip_des,
						p_cantidad: p_cantidadVisual,
						p_gaunitip_ori: this.gaunitip_ori);
			}

			public decimal? ConvertirAVisual(decimal? p_cantidad)
			{
				if (this.gaunitip_ori == this.gaunitip_des) return p_cantidad;
				return
					Global.GAUNITIP_C_CONVER_GAART(
						p_transaccion: this.transaccion,
						p_empgrupo_cod: this.empgrupo_cod,
						p_gaart_cod: this.gaart_cod,
						p_fecdesde: DateTime.Now,
						p_gaunitip_des: this.gaunitip_ori,
						p_cantidad: p_cantidad,
						p_gaunitip_ori: this.gaunitip_des);
			}
			#endregion
		}

		/// <summary>
		/// Holds only the transaction, group and display setting. Each call looks up the article's
		/// units again, so every conversion makes at least one package call.
		/// </summary>
		private class ConversorUnidades : IConversorUnidades
		{
			IDbTransaction transaccion;
			string empgrupo_cod;
			string paramSGA_GAUNITIP_VISUAL;
			
			public ConversorUnidades(
				IDbTransaction p_transaccion
				, string p_empgrupo_cod
				, string p_paramSGA_GAUNITIP_VISUAL)
			{
				this.transaccion = p_transaccion;
				this.empgrupo_cod = p_empgrupo_cod;
				this.paramSGA_GAUNITIP_VISUAL = p_paramSGA_GAUNITIP_VISUAL;
			}

			#region IConversorUnidades Members

			/// <summary>
			/// Resolves the article's two unit codes through Gaart_pkg and picks one by the enum as
			/// the origin. It then delegates to the string overload, which does its own
			/// Cs_accspy_pkg lookup, so each call makes two lookups before any conversion.
			/// </summary>
			public decimal? ConvertirVisual(string p_gaart_cod, TipoUnidadArticulo p_tipoUnidadArticulo, decimal? p_cantidadVisual)
			{
				string gaunitip_cod_uni1;
				string gaunitip_cod_presen;
				Gaart_pkg.DAME_UNIDADES_ARTICULO(this.transaccion, this.empgrupo_cod, p_gaart_cod, out gaunitip_cod_uni1, out gaunitip_cod_presen);
				if (p_tipoUnidadArticulo == TipoUnidadArticulo.PrimeraUnidad) return this.ConvertirVisual(p_gaart_cod, gaunitip_cod_uni1, p_cantidadVisual);
				else return this.ConvertirVisual(p_gaart_cod, gaunitip_cod_presen, p_cantidadVisual);
			}

			public decimal? ConvertirAVisual(string p_gaart_cod, TipoUnidadArticulo p_tipoUnidadArticulo, decimal? p_cantidad)
			{
				string gaunitip_cod_uni1;
				string gaunitip_des_uni1;
				string gaunitip_cod_presen;
				string gaunitip_des_presen;
				string gaunitip_cod_org;
				string gaunitip_cod_1u, gaunitip_cod_presen_elegida;
				string gaunitip_cod_vis;
				
				Cs_accspy_pkg.DAME_ARTICULO_PRESEN(
					this.transaccion, this.empgrupo_cod, p_gaart_cod,
					out gaunitip_cod_uni1, out gaunitip_des_uni1,
					out gaunitip_cod_presen, out gaunitip_cod_1u,
					out gaunitip_cod_presen_elegida, out gaunitip_des_presen);

				// The origin comes from the chosen first-unit or chosen presentation output. For
				// "PRESEN", the display unit is read from gaunitip_des_presen. Only an exact code
				// match, including both null, returns the quantity unchanged here.
				if (p_tipoUnidadArticulo == TipoUnidadArticulo.PrimeraUnidad) gaunitip_cod_org = gaunitip_cod_1u;
				else gaunitip_cod_org = gaunitip_cod_presen_elegida;

				if (this.paramSGA_GAUNITIP_VISUAL == "UNI1") gaunitip_cod_vis = gaunitip_cod_1u;
				else gaunitip_cod_vis = gaunitip_des_presen;

				if (gaunitip_cod_org == gaunitip_cod_vis) return p_cantidad;
				// The display unit goes in as p_gaunitip_ori and the chosen article unit as
				// p_gaunitip_des, the same roles the string overload of ConvertirAVisual uses.
				return
						Global.GAUNITIP_C_CONVER_GAART(
							p_transaccion: this.transaccion,
							p_empgrupo_cod: this.empgrupo_cod,
							p_gaart_cod: p_gaart_cod,
							p_fecdesde: DateTime.Now,
							p_gaunitip_des: gaunitip_cod_org,
							p_cantidad: p_cantidad,
							p_gaunitip_ori: gaunitip_cod_vis);
			}

			/// <summary>
			/// p_gaunitip_cod is the unit the quantity is currently given in. The display unit
			/// follows the setting exactly as in ConvertirAVisual.
			/// </summary>
			public decimal? ConvertirVisual(string p_gaart_cod, string p_gaunitip_cod, decimal? p_cantidadVisual)
			{
				string gaunitip_cod_uni1;
				string gaunitip_des_uni1;
				string gaunitip_cod_presen;
				string gaunitip_des_presen;
				string gaunitip_cod_1u, gaunitip_cod_presen_elegida;
				string gaunitip_cod_vis;

				Cs_accspy_pkg.DAME_ARTICULO_PRESEN(
					this.transaccion, this.empgrupo_cod, p_gaart_cod,
					out gaunitip_cod_uni1, out gaunitip_des_uni1,
					out gaunitip_cod_presen, out gaunitip_cod_1u,
					out gaunitip_cod_presen_elegida, out gaunitip_des_presen);

				if (this.paramSGA_GAUNITIP_VISUAL == "UNI1") gaunitip_cod_vis = gaunitip_cod_1u;
				else gaunitip_cod_vis = gaunitip_des_presen;

				// Returns the quantity unconverted when the units match, or when either code is
				// null or empty, so a missing unit never reaches the conversion function. Example:
				// with setting "UNI1" and p_gaunitip_cod equal to the article's gaunitip_cod_1u,
				// the input is returned as is.
				if (p_gaunitip_cod == gaunitip_cod_vis || string.IsNullOrEmpty(p_gaunitip_cod) || string.IsNullOrEmpty(gaunitip_cod_vis)) return p_cantidadVisual;
				return
					Global.GAUNITIP_C_CONVER_GAART(
						p_transaccion: this.transaccion,
						p_empgrupo_cod: this.empgrupo_cod,
						p_gaart_cod: p_gaart_cod,
						p_fecdesde: DateTime.Now,
						p_gaunitip_des: gaunitip_cod_vis,
						p_cantidad: p_cantidadVisual,
						p_gaunitip_ori: p_gaunitip_cod);
			}

			/// <summary>
			/// Mirrors ConvertirVisual, with the same lookup and the same shortcut. The difference
			/// is that the display unit is sent as p_gaunitip_ori and p_gaunitip_cod as
			/// p_gaunitip_des.
			/// </summary>
			public decimal? ConvertirAVisual(string p_gaart_cod, string p_gaunitip_cod, decimal? p_cantidad)
			{
				string gaunitip_cod_uni1;
				string gaunitip_des_uni1;
				string gaunitip_cod_presen;
				string gaunitip_des_presen;
				string gaunitip_cod_1u, gaunitip_cod_presen_elegida;
				string gaunitip_cod_vis;

				Cs_accspy_pkg.DAME_ARTICULO_PRESEN(
					this.transaccion, this.empgrupo_cod, p_gaart_cod,
					out gaunitip_cod_uni1, out gaunitip_des_uni1,
					out gaunitip_cod_presen, out gaunitip_cod_1u,
					out gaunitip_cod_presen_elegida, out gaunitip_des_presen);

				if (this.paramSGA_GAUNITIP_VISUAL == "UNI1") gaunitip_cod_vis = gaunitip_cod_1u;
				else gaunitip_cod_vis = gaunitip_des_presen;

				// The same null, empty or matching-unit checks as in ConvertirVisual let an
				// article with no configured display unit pass its quantity through unchanged.
				if (p_gaunitip_cod == gaunitip_cod_vis || string.IsNullOrEmpty(p_gaunitip_cod) || string.IsNullOrEmpty(gaunitip_cod_vis)) return p_cantidad;
				return
					Global.GAUNITIP_C_CONVER_GAART(
						p_transaccion: this.transaccion,
						p_empgrupo_cod: this.empgrupo_cod,
						p_gaart_cod: p_gaart_cod,
						p_fecdesde: DateTime.Now,
						p_gaunitip_des: p_gaunitip_cod,
						p_cantidad: p_cantidad,
						p_gaunitip_ori: gaunitip_cod_vis);
			}
			#endregion
		}

    }
}
