using System;

namespace Dalrazo
{
    /// <summary>
    /// Failure of a database routine: keeps the original message and names the routine.
    /// </summary>
    public class DalrazoException : Exception
    {
        public string Rutina { get; private set; }

        public DalrazoException(string p_mensaje, string p_rutina) : base(p_mensaje)
        {
            Rutina = p_rutina;
        }
    }
}
