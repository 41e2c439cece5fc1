/*
 * Holds a colour as a hue in degrees plus lightness and saturation between 0 and 1. It converts
 * from RGB on construction and back to RGB on demand. Both constructors assign through the
 * validating properties, so every stored value has passed the range checks. HLSToRGB calls
 * GetColorValue once per channel, each at the hue shifted by 120 degrees.
 */
using System;
using System.Linq;
using System.Drawing;

namespace Dalrazo.Sga.CambioUbicacion.WinForms.Efectos
{
    /// <summary>
    /// Representa un color definido por sus valores de tono, saturación y luminosidad.
    /// </summary>
    internal class ColorHls
    {
        private double hue;
        private double lightness;
        private double saturation;

        /// <summary>
        /// Crea una nueva instancia de color.
        /// </summary>
        /// <param name="color">Representación RGB del color.</param>
        public ColorHls(Color color)
        {
            this.RGBToHLS(color);
        }

        /// <summary>
        /// Crea una nueva instancia de color.
        /// </summary>
        /// <param name="hue">Tono.</param>
        /// <param name="lightness">Luminosidad.</param>
        /// <param name="saturation">Saturación.</param>
        public ColorHls(double hue, double lightness, double saturation)
        {
            this.Hue = hue;
            this.Lightness = lightness;
            this.Saturation = saturation;
        }

        /// <summary>
        /// Gives a channel's intensity for a shifted hue. The hue rises linearly from n1 to n2 over
        /// 0–60, holds n2 up to 180, falls back to n1 over 180–240 and stays at n1 above that.
        /// </summary>
        private double GetColorValue(double n1, double n2, double hue)
        {
            // A single wrap is enough because callers pass a 0–360 hue shifted by at most 120
            // degrees.
            if (hue > 360)
                hue -= 360;
            else if (hue < 0)
                hue += 360;

            double result = n1;

            if (hue < 60)
            {
                return n1 + (n2 - n1) * hue / 60;
            }
            else if (hue < 180)
            {
                return n2;
            }
            else
            {
                if (hue < 240)
                {
                    result = n1 + (n2 - n1) * (240 - hue) / 60;
                }

                return result;
            }
        }

        private Color HLSToRGB()
        {
            double m2 = 0;
            // m2 is the upper channel bound and m1 the lower one, mirrored around the lightness.
            // For example, lightness 0.5 with saturation 1 gives m2 = 1 and m1 = 0.
            if (this.lightness <= 0.5)
            {
                m2 = this.lightness * (1.0 + this.saturation);
            }
            else
            {
                m2 = this.lightness + this.saturation - this.lightness * this.saturation;
            }

            double m1 = 2.0 * this.lightness - m2;

            double blue;
            double green;
            double red;

            // Zero saturation is grey: all three channels equal the lightness and the hue is
            // ignored.
            if (this.saturation == 0)
            {
                green = this.lightness;
                red = green;
                blue = green;
            }
            else
            {
                // Pure red (hue 0, lightness 0.5, saturation 1) works like this. Red uses hue 120
                // and gets m2 = 1. Green uses hue 0 and gets m1 = 0. Blue uses -120, wrapped to
                // 240, and gets m1 = 0. The result is (255, 0, 0).
                red = this.GetColorValue(m1, m2, this.hue + 120.0);
                green = this.GetColorValue(m1, m2, this.hue);
                blue = this.GetColorValue(m1, m2, this.hue - 120.0);
            }

            // The casts truncate rather than round, so a channel of 0.999 becomes 254.
            return Color.FromArgb((Int32)(red * 255), (Int32)(green * 255), (Int32)(blue * 255));
        }

        private void RGBToHLS(Color color)
        {
            double r = color.R / 255.0;
            double g = color.G / 255.0;
            double b = color.B / 255.0;
            double max = Math.Max(Math.Max(r, g), b);
            double min = Math.Min(Math.Min(r, g), b);
            
            double hue = 0;
            double lightness = (max + min) / 2.0;
            double saturation = 0;

            // Equal extremes mean grey. Handling that case here also avoids dividing by zero
            // below, for example for black, where max + min is 0.
            if (max == min)
            {
                saturation = 0;
                hue = 0;
            }
            else
            {
                if (lightness <= 0.5)
                {
                    saturation = (max - min) / (max + min);
                }
                else
                {
                    saturation = (max - min) / (2.0 - max - min);
                }

                // The sector is chosen by the largest channel, giving -1 to 5 in sixths of a turn.
                // Red is tested first, so ties go to red and then to green.
                double d = max - min;
                if (r == max)
                {
                    hue = (g - b) / d;
                }
                else if (g == max)
                {
                    hue = 2.0 + (b - r) / d;
                }
                else if (b == max)
                {
                    hue = 4.0 + (r - g) / d;
                }

                // Converts sixths of a turn to degrees. A negative value, which occurs when red is
                // largest and blue exceeds green, is moved into 0–360.
                hue *= 60.0;
                if (hue < 0)
                {
                    hue += 360;
                }
            }

            this.Hue = hue;
            this.Saturation = saturation;
            this.Lightness = lightness;
        }

        /// <summary>
        /// Recupera una representación de color RGB.
        /// </summary>
        public Color ToColor()
        {
            return this.HLSToRGB();
        }

        /// <summary>
        /// Recupera o establece un valor numérico que representa el color.
        /// </summary>
        public double Hue
        {
            get { return this.hue; }
            set
            {
                if (value < 0.0 || value > 360.0)
                    throw new ArgumentOutOfRangeException("Hue", value, "The hue must be a between 0 and 360.");

                // 360 is stored as 0, so both ends of the circle read back the same.
                this.hue = (value != 360.0 ? value : 0);
            }
        }

        /// <summary>
        /// Recupera o establece un valor numérico que representa la luminosidad.
        /// </summary>
        public double Lightness
        {
            get { return this.lightness; }
            set
            {
                if (value < 0.0 || value > 1.0)
                    throw new ArgumentOutOfRangeException("Lightness", value, "The lightness must be a between 0 and 1.");

                this.lightness = value;
            }
        }

        /// <summary>
        /// Recupera o establece un valor numérico que representa la saturación.
        /// </summary>
        public double Saturation
        {
            get { return this.saturation; }
            set
            {
                if (value < 0.0 || value > 1.0)
                    throw new ArgumentOutOfRangeException("Saturation", value, "The saturation must be a between 0 and 1.");

                this.saturation = value;
            }
        }
    }
}
