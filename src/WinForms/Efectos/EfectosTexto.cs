using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace Dalrazo.Sga.CambioUbicacion.WinForms.Efectos
{
    /// <summary>
    /// Genera efectos de color en los textos de componentes gráficos personalizados.
    /// </summary>
    public static class EfectosTexto
    {
        /// <summary>
        /// Crea el halo de un texto.
        /// </summary>
        /// <param name="texto">Texto.</param>
        /// <param name="fuente">Fuente del texto.</param>
        /// <param name="color">Color del halo.</param>
        /// <param name="limites">Limites del texto.</param>
        /// <param name="formato">Formato del texto.</param>
        public static Bitmap CrearHalo(String texto, Font fuente, Color color, Rectangle limites, StringFormat formato)
        {
            // The bitmap is one fifth of the bounds in each dimension. Bounds under 5 pixels give
            // a zero size, and the Bitmap constructor throws.
            Bitmap imagen = new Bitmap(limites.Width / 5, limites.Height / 5);

            try
            {
                using (GraphicsPath rutaTexto = new GraphicsPath())
                {
                    // The path is built at full scale within limites, at 1.33 times the font size.
                    // It is not offset by limites.X or limites.Y, so it is placed at their scaled
                    // position.
                    rutaTexto.AddString(texto, fuente.FontFamily, (Int32)fuente.Style, fuente.Size * 1.33f, limites, formato);

                    using (Graphics grafico = Graphics.FromImage(imagen))
                    {
                        grafico.SmoothingMode = SmoothingMode.AntiAlias;
                        // The 0.2 scale maps the full-size path into the small bitmap. The 3-pixel
                        // outline becomes 0.6 pixels once drawn.
                        grafico.Transform = new Matrix(0.2f, 0, 0, 0.2f, -0.2f, -0.2f);

                        // The outline is drawn and then filled, so the halo extends slightly
                        // beyond the glyph shapes.
                        using (Pen pluma = new Pen(color, 3))
                        {
                            grafico.DrawPath(pluma, rutaTexto);
                        }

                        using (Brush pincel = new SolidBrush(color))
                        {
                            grafico.FillPath(pincel, rutaTexto);
                        }
                    }
                }
            }
            catch (Exception)
            {
                imagen.Dispose();

                throw;
            }

            return imagen;
        }

        /// <summary>
        /// Crea la sombra de un texto.
        /// </summary>
        /// <param name="texto">Texto.</param>
        /// <param name="fuente">Fuente del texto.</param>
        /// <param name="color">Color del texto.</param>
        /// <param name="limites">Limites del texto.</param>
        /// <param name="formato">Formato del texto.</param>
        public static Bitmap CrearSombra(String texto, Font fuente, Color color, Rectangle limites, StringFormat formato)
        {
            // The bitmap is half the bounds in each dimension. The 0.5 transform below draws
            // full-size text coordinates into it.
            Bitmap imagen = new Bitmap(limites.Width / 2, limites.Height / 2);

            try
            {
                using (Graphics grafico = Graphics.FromImage(imagen))
                {
                    grafico.TextRenderingHint = TextRenderingHint.AntiAlias;
                    grafico.Transform = new Matrix(0.5f, 0, 0, 0.5f, 0, 0);

                    using (Brush pincel = new SolidBrush(color))
                    {
                        grafico.DrawString(texto, fuente, pincel, limites, formato);
                    }
                }
            }
            catch (Exception)
            {
                // On failure the bitmap is released and the exception rethrown, so callers never
                // receive a half-drawn image.
                imagen.Dispose();

                throw;
            }

            return imagen;
        }
    }
}
