/*
 * Image helpers for custom controls: fitting a size into a frame, building a mirrored reflection
 * that fades downward, and building a blurred shadow. CrearReflejoInferior chains three steps.
 * InvertirImagen scales and mirrors the image, CrearDegradado builds an alpha mask of the same
 * size, and TransferirCanalAlfa multiplies the mirror's alpha by the mask's. The pixel routines
 * write into locked 32-bit ARGB memory through pointers, so they need that format and unlock in
 * finally blocks. Bitmaps returned to callers are theirs to dispose.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Dalrazo.Sga.CambioUbicacion.WinForms.Efectos
{
    /// <summary>
    /// Genera efectos de color para componentes gráficos personalizados.
    /// </summary>
    public static class EfectosImagen
    {
        /// <summary>
        /// Builds a white mask whose alpha is 255 at the top, falls to 0 at half height and stays 0
        /// below. Only its alpha is read later.
        /// </summary>
        private static Bitmap CrearDegradado(Size tamanyo)
        {
            Bitmap tabla = new Bitmap(tamanyo.Width, tamanyo.Height, PixelFormat.Format32bppArgb);

            try
            {
                using (Graphics grafico = Graphics.FromImage(tabla))
                {
                    grafico.SmoothingMode = SmoothingMode.AntiAlias;
                    Rectangle rectangulo = new Rectangle(0, 0, tamanyo.Width, tamanyo.Height);
                    Color colorSuperior = Color.FromArgb(255, Color.White);
                    Color colorInferior = Color.FromArgb(0, Color.White);

                    using (LinearGradientBrush lgb = new LinearGradientBrush(rectangulo, colorSuperior, colorInferior, LinearGradientMode.Vertical))
                    {
                        // Factors give the fraction of the way from the top colour to the bottom
                        // colour: 0 at the start, 1 at the middle and 1 at the end. The fade
                        // therefore ends halfway down instead of spanning the full height.
                        Blend mezcla = new Blend();
                        mezcla.Positions = new float[]
                        {
                            0.00F,0.50F,1.00F
                        };
                        mezcla.Factors = new float[]
                        {
                            0.00F,1.00F,1F 
                        };
                        lgb.Blend = mezcla;
                        grafico.FillRectangle(lgb, rectangulo);
                    }
                }
            }
            catch (Exception)
            {
                tabla.Dispose();
            }

            return tabla;
        }

        /// <summary>
        /// Calcula el mejor encaje de una imagen en un rectángulo.
        /// </summary>
        /// <param name="marco">Marco donde insertar la imagen</param>
        /// <param name="objeto">Imagen a encajar</param>
        public static Rectangle CalcularMejorEncaje(Rectangle marco, Size objeto)
        {
            float newWidth  = objeto.Width;
            float newHeight = objeto.Height;

            // The larger shrink ratio keeps both sides inside the frame at the same aspect ratio,
            // and a ratio below 1 enlarges. For example, a 200×200 object in a 100×50 frame gives
            // ratios 2 and 4, so it becomes 50×50.
            float ratio = Math.Max(newWidth / marco.Width, newHeight / marco.Height);

            newWidth /= ratio;
            newHeight /= ratio;

            // Centres the scaled size. In the example above the rectangle starts 25 pixels in from
            // the frame's left edge. The casts truncate, so the result can be a pixel short of the
            // exact fit.
            float left = marco.X + ((marco.Width - newWidth) / 2);
            float top = marco.Y + ((marco.Height - newHeight) / 2);

            return new Rectangle((int)left, (int)top, (int)newWidth, (int)newHeight);
        }

        /// <summary>
        /// Crea el reflejo inferior del objeto pasado por parámetros.
        /// </summary>
        /// <param name="imagen">Imagen</param>
        /// <param name="tamanyo">Tamaño del control.</param>
        public static Bitmap CrearReflejoInferior(Image imagen, Size tamanyo)
        {
            Bitmap imagenInvertida = InvertirImagen(imagen, tamanyo);

            try
            {
                // The mask is needed only during the alpha transfer, so the using block disposes
                // it. The mirrored bitmap is returned.
                using (Bitmap degradado = CrearDegradado(imagenInvertida.Size))
                {
                    TransferirCanalAlfa(imagenInvertida, degradado);
                }
            }
            catch (Exception)
            {
                imagenInvertida.Dispose();
            }

            return imagenInvertida;
        }

        private static Bitmap InvertirImagen(Image imagen, Size tamanyo)
        {
            // The bitmap uses 32-bit ARGB because TransferirCanalAlfa rejects other formats. The
            // image is drawn stretched to the requested size.
            Bitmap imagenInvertida = new Bitmap(tamanyo.Width, tamanyo.Height, PixelFormat.Format32bppArgb);

            try
            {
                using (Graphics grafico = Graphics.FromImage(imagenInvertida))
                {
                    grafico.SmoothingMode = SmoothingMode.AntiAlias;
                    grafico.InterpolationMode = InterpolationMode.HighQualityBilinear;

                    grafico.DrawImage(imagen, 0, 0, tamanyo.Width, tamanyo.Height);
                }

                // Rotating 180 degrees and then flipping horizontally is a vertical mirror: the
                // drawn image's bottom row becomes the top row.
                imagenInvertida.RotateFlip(RotateFlipType.Rotate180FlipX);
            }
            catch (Exception)
            {
                imagenInvertida.Dispose();
            }

            return imagenInvertida;
        }

        /// <summary>
        /// Multiplies each pixel's alpha by the mask's alpha at the same position and leaves the
        /// colour bytes untouched. The size check lets one row and column index address both
        /// bitmaps.
        /// </summary>
        private static unsafe void TransferirCanalAlfa(Bitmap imagen, Bitmap degradado)
        {
            if (imagen.PixelFormat != PixelFormat.Format32bppArgb)
                throw new ArgumentException("imagen.PixelFormat != PixelFormat.Format32bppArgb", "imagen");

            if (degradado.PixelFormat != PixelFormat.Format32bppArgb)
                throw new ArgumentException("degradado.PixelFormat != PixelFormat.Format32bppArgb", "degradado");

            if (imagen.Size != degradado.Size)
                throw new ArgumentException("imagen.Size != degradado.Size", "degradado");

            BitmapData datosImagen = imagen.LockBits(new Rectangle(0, 0, imagen.Width, imagen.Height), ImageLockMode.ReadWrite, imagen.PixelFormat);

            try
            {
                BitmapData datosDegradado = degradado.LockBits(new Rectangle(0, 0, degradado.Width, degradado.Height), ImageLockMode.ReadOnly, degradado.PixelFormat);

                try
                {
                    for (Int32 indiceFila = 0; indiceFila < datosImagen.Height; indiceFila++)
                    {
                        // Each row is located from Scan0 through Stride instead of assuming Width
                        // × 4 bytes per row.
                        Byte* punteroImagen = (Byte*)datosImagen.Scan0 + indiceFila * datosImagen.Stride;
                        Byte* punteroDegradado = (Byte*)datosDegradado.Scan0 + indiceFila * datosDegradado.Stride;

                        // A 32-bit ARGB pixel is stored in memory as blue, green, red, alpha, so
                        // offset 3 is alpha. Dividing the product by 255 keeps the result within a
                        // byte. For example, alpha 200 under mask alpha 128 becomes 25600 / 255 =
                        // 100 with integer division.
                        for (Int32 indiceColumna = 0; indiceColumna < datosImagen.Width; indiceColumna++)
                            punteroImagen[indiceColumna * 4 + 3] = (Byte)((punteroImagen[indiceColumna * 4 + 3] * punteroDegradado[indiceColumna * 4 + 3]) / 255);
                    }
                }
                finally
                {
                    degradado.UnlockBits(datosDegradado);
                }
            }
            finally
            {
                // The finally blocks unlock in reverse order, so an exception inside the loop
                // never leaves a bitmap locked.
                imagen.UnlockBits(datosImagen);
            }
        }

        /// <summary>
        /// Crea una sombra de una imagen.
        /// </summary>
        /// <param name="imagen">Objeto base para la creación de la sombra.</param>
        /// <param name="radioDesenfoque">Radio de desenfoque [ 0, 24 ].</param>
        /// <param name="pasoOpacidad">Paso de incremento del valor alfa [ 0, 255 ].</param>
        /// <param name="opacidadMaxima">Valor alfa máximo [ 0, 255 ].</param>
        /// <param name="colorSombra">Color de la sombra.</param>
        public static unsafe Bitmap CrearSombra(Bitmap imagen, Int32 radioDesenfoque, Byte pasoOpacidad, Byte opacidadMaxima, Color colorSombra)
        {
            if (imagen.PixelFormat != PixelFormat.Format32bppArgb)
                throw new ArgumentException("imagen.PixelFormat != PixelFormat.Format32bppArgb", "imagen");

            if (radioDesenfoque < 1)
                throw new ArgumentException("radioDesenfoque < 1", "radioDesenfoque");

            // pasoOpacidad divides opacidadMaxima when each pixel's share is computed, so zero is
            // rejected here.
            if (pasoOpacidad == 0)
                throw new ArgumentException("pasoOpacidad < 1", "pasoOpacidad");

            // Lowers the maximum so that maximum plus step fits in a byte. For example, a maximum
            // of 250 with a step of 10 becomes 245.
            if (opacidadMaxima + pasoOpacidad > 255)
                opacidadMaxima = (Byte)(255 - pasoOpacidad);

            Int32 incrementoTamanyo = radioDesenfoque * 2;
            // The output is 2 × radius larger in each dimension. That makes every source pixel's
            // square, which is 2 × radius pixels starting at the pixel's own coordinates, fit
            // inside it.
            Bitmap imagenSombreada = new Bitmap(imagen.Width + incrementoTamanyo, imagen.Height + incrementoTamanyo, PixelFormat.Format32bppArgb);

            try
            {
                BitmapData datosTablaSombreada = imagenSombreada.LockBits(new Rectangle(0, 0, imagenSombreada.Width, imagenSombreada.Height), ImageLockMode.ReadWrite, imagenSombreada.PixelFormat);

                try
                {
                    BitmapData datosImagen = imagen.LockBits(new Rectangle(0, 0, imagen.Width, imagen.Height), ImageLockMode.ReadWrite, imagen.PixelFormat);

                    try
                    {
                        for (Int32 indiceFilaImagen = 0; indiceFilaImagen < datosImagen.Height; indiceFilaImagen++)
                        {
                            // These are the output rows y to y + 2 × radius − 1 that the current
                            // source row y spreads into.
                            Byte*[] filasTablaSombreada = new Byte*[incrementoTamanyo];

                            for (Int32 indiceFila = 0; indiceFila < incrementoTamanyo; indiceFila++)
                                filasTablaSombreada[indiceFila] = (Byte*)datosTablaSombreada.Scan0 + (indiceFilaImagen + indiceFila) * datosTablaSombreada.Stride;
                            
                            Byte* filaImagenOriginal = (Byte*)datosImagen.Scan0 + indiceFilaImagen * datosImagen.Stride;
                            
                            // Each source pixel adds a share of its own alpha. With maximum 200
                            // and step 10 the divisor is 20, so an opaque pixel adds 12 and a
                            // transparent one adds 0.
                            for (Int32 indiceColumnaImagen = 0; indiceColumnaImagen < datosImagen.Width; indiceColumnaImagen++)
                            {
                                // A maximum below the step counts as one step.
                                Int32 incrementoAlfa = filaImagenOriginal[indiceColumnaImagen * 4 + 3] / Math.Max(1, opacidadMaxima / pasoOpacidad);

                                // Overlapping squares of neighbouring pixels accumulate their
                                // shares, which produces a box blur that ends up capped at
                                // opacidadMaxima.
                                for (Int32 indiceFila = 0; indiceFila < incrementoTamanyo; indiceFila++)
                                {
                                    Byte* filaTablaSombreada = filasTablaSombreada[indiceFila];

                                    // Every pixel that takes alpha takes the shadow's colour; the sum is
                                    // clamped before it is cast, so it never wraps.
                                    for (Int32 indiceColumna = indiceColumnaImagen; indiceColumna < indiceColumnaImagen + incrementoTamanyo; indiceColumna++)
                                    {
                                        filaTablaSombreada[(indiceColumna * 4)]     = colorSombra.B;
                                        filaTablaSombreada[(indiceColumna * 4) + 1] = colorSombra.G;
                                        filaTablaSombreada[(indiceColumna * 4) + 2] = colorSombra.R;
                                        filaTablaSombreada[(indiceColumna * 4) + 3] = (Byte)Math.Min(filaTablaSombreada[(indiceColumna * 4) + 3] + incrementoAlfa, opacidadMaxima);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        imagen.UnlockBits(datosImagen);
                    }
                }
                finally
                {
                    imagenSombreada.UnlockBits(datosTablaSombreada);
                }
            }
            catch (Exception)
            {
                // On failure the new bitmap is disposed and the exception rethrown, so the caller
                // never receives a partly built shadow.
                imagenSombreada.Dispose();
                throw;
            }

            return imagenSombreada;
        }
    }
}
