using System;

namespace Dalrazo.Sga.CambioUbicacion.Bd
{
    /// <summary>
    /// Size of a database value: length for text, precision and scale for numbers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false)]
    public class SizeAttribute : Attribute
    {
        public int Size { get; private set; }
        public byte NumericPrecision { get; set; }
        public byte NumericScale { get; set; }

        public SizeAttribute(int p_size)
        {
            Size = p_size;
        }
    }

    /// <summary>
    /// A VARCHAR2 of at most p_longitud characters.
    /// </summary>
    public class VARCHAR2Attribute : SizeAttribute
    {
        public VARCHAR2Attribute(int p_longitud) : base(p_longitud) { }
    }

    /// <summary>
    /// Name of the stored routine a delegate calls.
    /// </summary>
    [AttributeUsage(AttributeTargets.Delegate, AllowMultiple = false)]
    public sealed class NombreAttribute : Attribute
    {
        public string Nombre { get; private set; }

        public NombreAttribute(string p_nombre)
        {
            Nombre = p_nombre;
        }
    }
}
