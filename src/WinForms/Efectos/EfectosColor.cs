using System;
using System.Drawing;

namespace Dalrazo.Sga.CambioUbicacion.WinForms.Efectos
{
    /// <summary>
    /// Genera efectos de color para componentes gráficos personalizados.
    /// </summary>
    public static class EfectosColor
    {
        /// <summary>
        /// Oscurece un color.
        /// </summary>
        /// <param name="color">Color a modificar.</param>
        /// <param name="percent">Porcentaje de oscurecimiento (100% = negro, 0% = sin cambios).</param>
        public static Color Oscurecer(this Color color, double percent)
        {
            // Percent is a fraction from 0 to 1, not 0 to 100.
            if (percent < 0.0 || percent > 1.0)
                throw new ArgumentOutOfRangeException("percent", percent, "The percentage must be greater than or equal to zero and less than or equal to 1.");

            ColorHls currentColor = new ColorHls(color);
            // Lightness is scaled by (1 - percent): 0.8 darkened by 0.25 becomes 0.6. Alpha is
            // lost because ToColor returns an opaque colour.
            currentColor.Lightness -= (currentColor.Lightness * percent);

            return currentColor.ToColor();
        }

        /// <summary>
        /// Aclara un color.
        /// </summary>
        /// <param name="color">Color a modificar.</param>
        /// <param name="percent">Porcentaje de aclaración (100% = blanco, 0% = sin cambios).</param>
        public static Color Aclarar(this Color color, double percent)
        {
            if (percent < 0.0 || percent > 1.0)
                throw new ArgumentOutOfRangeException("percent", percent, "The percentage must be greater than or equal to zero and less than or equal to 1.");

            ColorHls currentColor = new ColorHls(color);
            // Lightness moves toward 1 by the given fraction of the remaining gap: 0.6 lightened
            // by 0.5 becomes 0.8.
            currentColor.Lightness += ((1.0 - currentColor.Lightness) * percent);

            return currentColor.ToColor();
        }

        /// <summary>
        /// Mezcla dos colores.
        /// </summary>
        /// <param name="firstColor">Primer color.</param>
        /// <param name="firstColorWeight">Peso del primer color (de 0.0 a 1.0).</param>
        /// <param name="secondColor">Segundo color.</param>
        public static Color Mezclar(this Color firstColor, double firstColorWeight, Color secondColor)
        {            
            // The weight is not checked. Outside 0 to 1 a channel can fall outside 0 to 255, and
            // Color.FromArgb then throws ArgumentException. Example: weight 0.25 with R 200 and R
            // 100 gives 50 + 75 = 125.
            Int32 alphaChannel     = (Int32)Math.Round((firstColor.A * firstColorWeight) + (secondColor.A * (1.0 - firstColorWeight)));
            Int32 redChannel       = (Int32)Math.Round((firstColor.R * firstColorWeight) + (secondColor.R * (1.0 - firstColorWeight)));
            Int32 greenChannel     = (Int32)Math.Round((firstColor.G * firstColorWeight) + (secondColor.G * (1.0 - firstColorWeight)));
            Int32 blueChannel      = (Int32)Math.Round((firstColor.B * firstColorWeight) + (secondColor.B * (1.0 - firstColorWeight)));
            
            return Color.FromArgb(alphaChannel, redChannel, greenChannel, blueChannel);
        }
    }
}
