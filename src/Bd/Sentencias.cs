/*
 * Builds statements that emit IL from expressions, so a generated method body is composed as a
 * tree and written in one pass. Assignments, discarded evaluations, returns and a try/finally that
 * disposes a local are chained with Luego. Each keeps the stack balanced, which lets Luego join
 * any two of them.
 */
using System;
using System.Reflection.Emit;

namespace Dalrazo.Sga.CambioUbicacion.Bd.Sentencias
{
    using Expresiones;

    /// <summary>
    /// Emits IL that leaves the stack as it found it.
    /// </summary>
    interface ISentencia
    {
        void Generar(ILGenerator p_generador);
    }

    static class Sentencia
    {
        class Accion : ISentencia
        {
            readonly Action<ILGenerator> generar;
            public Accion(Action<ILGenerator> p_generar) { generar = p_generar; }
            public void Generar(ILGenerator p_generador) { generar(p_generador); }
        }

        public static ISentencia Asignacion(IExpresion p_destino, IExpresion p_valor)
        {
            // The target is checked when the statement is built, so a non-assignable expression
            // fails before any IL is emitted.
            var l_destino = p_destino as IAsignable ?? throw new ArgumentException("La expresión no admite asignación", "p_destino");
            return new Accion(p_g => l_destino.GenerarAsignacion(p_g, p_valor));
        }

        public static ISentencia Luego(ISentencia p_primera, ISentencia p_segunda)
        {
            return new Accion(p_g => { p_primera.Generar(p_g); p_segunda.Generar(p_g); });
        }

        /// <summary>
        /// p_expresion, its value (if any) discarded.
        /// </summary>
        public static ISentencia Evaluacion(IExpresion p_expresion)
        {
            return new Accion(p_g =>
            {
                p_expresion.Generar(p_g);
                // A non-void value is popped to keep the stack balanced, e.g. the int index
                // returned by IList.Add.
                if (p_expresion.Tipo != typeof(void))
                    p_g.Emit(OpCodes.Pop);
            });
        }

        /// <summary>
        /// Returns p_valor, or nothing when it is null.
        /// </summary>
        public static ISentencia Retorno(IExpresion p_valor)
        {
            return new Accion(p_g =>
            {
                // Null means a void method, so only ret is emitted.
                if (p_valor != null)
                    p_valor.Generar(p_g);
                p_g.Emit(OpCodes.Ret);
            });
        }

        /// <summary>
        /// p_cuerpo, then (even on failure) p_recurso.Dispose() unless it is null.
        /// </summary>
        public static ISentencia Usando(Variable p_recurso, ISentencia p_cuerpo)
        {
            return new Accion(p_g =>
            {
                var l_fin = p_g.DefineLabel();
                // ILGenerator emits the leave and endfinally instructions itself; p_cuerpo must
                // not contain ret.
                p_g.BeginExceptionBlock();
                p_cuerpo.Generar(p_g);
                p_g.BeginFinallyBlock();
                p_recurso.Generar(p_g);
                // A null resource skips Dispose.
                p_g.Emit(OpCodes.Brfalse, l_fin);
                p_recurso.Generar(p_g);
                p_g.Emit(OpCodes.Callvirt, typeof(IDisposable).GetMethod("Dispose"));
                p_g.MarkLabel(l_fin);
                p_g.EndExceptionBlock();
            });
        }
    }
}
