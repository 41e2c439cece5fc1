/*
 * Builds, with Reflection.Emit, delegates that call a stored routine through the ADO.NET
 * interfaces. Crear caches one delegate per delegate type and schema; Construir reads the routine
 * name and Cuerpo turns the delegate's Invoke signature into a statement tree that is emitted into
 * a dynamic method. At run time that code creates a command on the transaction's connection, adds
 * one parameter per argument after the first, executes, copies output values back into out and ref
 * arguments and returns the result. LecturaBd holds the helpers the emitted IL calls.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace Dalrazo.Sga.CambioUbicacion.Bd
{
    using Sentencias;
    using Expresiones;

    interface IMetodo
    {
        Type Resultado { get; }
        DefinicionParametroMetodo[] Parametros { get; }
        MethodBuilder Generar(TypeBuilder p_tipo);
    }

    /// <summary>
    /// Delegates calling the routine named by their [Nombre] in the IDbTransaction of argument 0; the
    /// other arguments are parameters of their name (out: Output). They return a value, rows or nothing.
    /// </summary>
    public static class Funcion
    {
        /// <summary>
        /// Keyed by delegate type and schema; under concurrent calls GetOrAdd may run Construir
        /// more than once for a key, but only one delegate is kept and handed to every caller.
        /// </summary>
        static readonly ConcurrentDictionary<Tuple<Type, string>, Delegate> delegados = new ConcurrentDictionary<Tuple<Type, string>, Delegate>();

        /// <summary>
        /// Only these three types may be argument, out or scalar result types; any other raises
        /// NotSupportedException while the delegate is built.
        /// </summary>
        static readonly Dictionary<Type, IDescriptorTipo> descriptores = new Dictionary<Type, IDescriptorTipo>
        {
            { typeof(string), new DescriptorTipoCadena() },
            { typeof(decimal?), new DescriptorTipoDecimalNulable() },
            { typeof(DateTime), new DescriptorTipoFecha() },
        };

        /// <summary>
        /// Built once per delegate type and schema; p_esquema, when given, prefixes the routine name.
        /// The call runs on the connection of the transaction it is given.
        /// </summary>
        public static T Crear<T>(IDbConnection p_conexion, string p_esquema) where T : Delegate
        {
            // The cache holds Delegate, so the value is cast back; the key includes typeof(T), so
            // the stored delegate is always of type T.
            return (T)delegados.GetOrAdd(Tuple.Create(typeof(T), p_esquema), p_clave => Construir(p_clave.Item1, p_clave.Item2));
        }

        static Delegate Construir(Type p_tipoDelegado, string p_esquema)
        {
            var l_nombre = new FachadaICustomAttributeProvider(p_tipoDelegado).ObtenerAtributo<NombreAttribute>();
            // A delegate type without [Nombre] fails here, before any IL is generated.
            if (l_nombre == null) throw new InvalidOperationException(p_tipoDelegado.Name + " no lleva [Nombre]");

            var l_invoke = p_tipoDelegado.GetMethod("Invoke");
            // E.g. schema "S" with [Nombre("GAART_PKG.DAME_UNIDADES_ARTICULO")] gives
            // "S.GAART_PKG.DAME_UNIDADES_ARTICULO"; a null or empty schema uses the name alone.
            var l_cuerpo = Cuerpo(l_invoke, String.IsNullOrEmpty(p_esquema) ? l_nombre.Nombre : p_esquema + "." + l_nombre.Nombre);
            return new MetodoDinamico(l_invoke, p_this => l_cuerpo).GenerarDelegado(p_tipoDelegado);
        }

        static IDescriptorTipo Descriptor(Type p_tipo)
        {
            IDescriptorTipo l_descriptor;
            if (!descriptores.TryGetValue(p_tipo, out l_descriptor)) throw new NotSupportedException("Tipo no admitido: " + p_tipo);
            return l_descriptor;
        }

        static ISentencia Cuerpo(MethodInfo p_invoke, string p_rutina)
        {
            var l_parametros = p_invoke.GetParameters();
            // The first argument is reserved for the transaction and never becomes a database
            // parameter.
            if (l_parametros.Length == 0 || l_parametros[0].ParameterType != typeof(IDbTransaction))
                throw new InvalidOperationException(p_invoke.DeclaringType.Name + " debe recibir primero la IDbTransaction");

            var l_transaccion = Expresion.Argumento(0, typeof(IDbTransaction));
            var l_comando = new Variable(typeof(IDbCommand));
            // Command members are resolved on IDbCommand, so the IL calls them through the
            // interface whatever provider made the command.
            Func<string, IAsignable> l_propiedad = p_nombre => Expresion.Propiedad(l_comando, p_nombre, typeof(IDbCommand));
            Func<string, IExpresion> l_llamada = p_metodo => Expresion.Llamada(l_comando, typeof(IDbCommand).GetMethod(p_metodo));

            var l_sentencias = new List<ISentencia>
            {
                Sentencia.Asignacion(l_propiedad("Transaction"), l_transaccion),
                Sentencia.Asignacion(l_propiedad("CommandType"), Expresion.Entero((int)CommandType.StoredProcedure)),
                Sentencia.Asignacion(l_propiedad("CommandText"), Expresion.Cadena(p_rutina)),
            };
            var l_salidas = new List<ISentencia>();

            foreach (var l_parametro in l_parametros.Skip(1))
            {
                var l_tipo = l_parametro.ParameterType;
                // A plain argument is Input, an out argument Output and a ref argument
                // InputOutput.
                var l_direccion = !l_tipo.IsByRef ? ParameterDirection.Input : l_parametro.IsOut ? ParameterDirection.Output : ParameterDirection.InputOutput;
                // The descriptor is chosen by the element type, so out string and string share
                // DescriptorTipoCadena.
                var l_descriptor = Descriptor(l_tipo.IsByRef ? l_tipo.GetElementType() : l_tipo);
                var l_argumento = Expresion.Argumento(l_parametro.Position, l_tipo);
                var l_parametroBd = new Variable(typeof(IDbDataParameter));
                Func<string, IAsignable> l_propiedadBd = p_nombre => Expresion.Propiedad(l_parametroBd, p_nombre, typeof(IDataParameter));

                l_sentencias.Add(Sentencia.Asignacion(l_parametroBd, l_llamada("CreateParameter")));
                l_sentencias.Add(Sentencia.Asignacion(l_propiedadBd("ParameterName"), Expresion.Cadena(l_parametro.Name)));
                // The descriptor reads the SizeAttribute from the delegate parameter itself, e.g.
                // Size 6 for [VARCHAR2(6)] out string.
                l_sentencias.Add(l_descriptor.InicializacionParametroBd(l_parametroBd, l_parametro));
                l_sentencias.Add(Sentencia.Asignacion(l_propiedadBd("Direction"), Expresion.Entero((int)l_direccion)));
                // An Output parameter gets no Value, since an out argument carries nothing in.
                if (l_direccion != ParameterDirection.Output)
                    l_sentencias.Add(Sentencia.Asignacion(l_propiedadBd("Value"), l_descriptor.ConvertirBd(l_argumento)));
                // Parameters is an IDataParameterCollection, whose Add comes from IList; the
                // returned index is popped by Evaluacion.
                l_sentencias.Add(Sentencia.Evaluacion(Expresion.Llamada(l_propiedad("Parameters"), typeof(IList).GetMethod("Add"), l_parametroBd)));
                if (l_direccion != ParameterDirection.Input)
                    l_salidas.Add(Sentencia.Asignacion(l_argumento, l_descriptor.Convertir(l_propiedadBd("Value"))));
            }

            // Scalars are the single value of the single row; arrays are read row by row.
            var l_tipoResultado = p_invoke.ReturnType;
            // The result lives in a local so it survives the finally block that disposes the
            // command.
            var l_resultado = l_tipoResultado == typeof(void) ? null : new Variable(l_tipoResultado);
            if (l_resultado == null)
                l_sentencias.Add(Sentencia.Evaluacion(l_llamada("ExecuteNonQuery")));
            else if (l_tipoResultado.IsArray)
                l_sentencias.Add(Sentencia.Asignacion(l_resultado, Expresion.Llamada(null, typeof(LecturaBd).GetMethod("Filas").MakeGenericMethod(l_tipoResultado.GetElementType()), l_comando)));
            else
                l_sentencias.Add(Sentencia.Asignacion(l_resultado, Descriptor(l_tipoResultado).Convertir(l_llamada("ExecuteScalar"))));
            l_sentencias.AddRange(l_salidas);

            // The command is made on the transaction's connection and disposed even on failure.
            var l_creacion = Sentencia.Asignacion(l_comando, Expresion.Llamada(Expresion.Propiedad(l_transaccion, "Connection", typeof(IDbTransaction)), typeof(IDbConnection).GetMethod("CreateCommand")));
            // Creation sits outside the protected block, so a failing CreateCommand reaches no
            // Dispose; the return comes after the block because IL does not allow ret inside a
            // try.
            return Sentencia.Luego(Sentencia.Luego(l_creacion, Sentencia.Usando(l_comando, l_sentencias.Aggregate(Sentencia.Luego))), Sentencia.Retorno(l_resultado));
        }
    }

    /// <summary>
    /// Reading of database values, called by the generated IL.
    /// </summary>
    public static class LecturaBd
    {
        /// <summary>
        /// null for null or DBNull, else the value as text.
        /// </summary>
        public static string Cadena(object p_valorBd)
        {
            // Invariant culture keeps the text independent of the thread's culture, e.g. 1.5m
            // becomes "1.5".
            return p_valorBd == null || p_valorBd is DBNull ? null : Convert.ToString(p_valorBd, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Each row into a new T, each column into the public settable property of its name (any case).
        /// </summary>
        public static T[] Filas<T>(IDbCommand p_comando) where T : new()
        {
            var l_filas = new List<T>();
            using (var l_lector = p_comando.ExecuteReader())
            {
                // Columns are matched to properties once per reader; a missing or read-only
                // property leaves a null entry and its column is skipped.
                var l_propiedades = Enumerable.Range(0, l_lector.FieldCount)
                    .Select(i => typeof(T).GetProperty(l_lector.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase))
                    .Select(p_propiedad => p_propiedad != null && p_propiedad.GetSetMethod() != null ? p_propiedad : null).ToArray();

                while (l_lector.Read())
                {
                    var l_fila = new T();
                    for (int i = 0; i < l_propiedades.Length; i++)
                        if (l_propiedades[i] != null && !l_lector.IsDBNull(i))
                            l_propiedades[i].SetValue(l_fila, Valor(l_lector.GetValue(i), l_propiedades[i].PropertyType));
                    l_filas.Add(l_fila);
                }
            }
            return l_filas.ToArray();
        }

        static object Valor(object p_valor, Type p_tipo)
        {
            var l_tipo = Nullable.GetUnderlyingType(p_tipo) ?? p_tipo;
            // Nullable targets convert to their underlying type; e.g. a decimal 4 read for an int?
            // property becomes int 4, which SetValue accepts for int?.
            return l_tipo.IsInstanceOfType(p_valor) ? p_valor : Convert.ChangeType(p_valor, l_tipo, CultureInfo.InvariantCulture);
        }
    }
}
