/*
 * Builds a tree of expression objects that each emit IL for one value, so a generated method body
 * can be composed before any IL is written. Leaves are locals, arguments, this, constants and
 * static fields; nodes combine them into property reads and writes, method calls, boxing,
 * null-coalescing and conversions between Nullable values and database objects. Generar pushes a
 * value, GenerarAsignacion stores into a target and GenerarDireccion pushes an address; nodes emit
 * their children in evaluation order, so the IL matches a left-to-right stack evaluation.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Dalrazo.Sga.CambioUbicacion.Bd.Expresiones
{
    /// <summary>
    /// Emits IL leaving a value of type Tipo on the stack (none for void).
    /// </summary>
    interface IExpresion
    {
        Type Tipo { get; }
        void Generar(ILGenerator p_generador);
    }

    /// <summary>
    /// An expression that can be the target of an assignment.
    /// </summary>
    interface IAsignable : IExpresion
    {
        void GenerarAsignacion(ILGenerator p_generador, IExpresion p_valor);
    }

    /// <summary>
    /// A local or argument: assignable, and its address can be loaded.
    /// </summary>
    interface IDireccionable : IAsignable
    {
        void GenerarDireccion(ILGenerator p_generador);
    }

    /// <summary>
    /// A local of one generated method, declared there the first time it is emitted.
    /// </summary>
    class Variable : IDireccionable
    {
        /// <summary>
        /// Cached on first emission, so every later load, store or address of this Variable refers
        /// to the same local slot.
        /// </summary>
        LocalBuilder local;
        public Type Tipo { get; private set; }

        public Variable(Type p_tipo) { Tipo = p_tipo; }

        LocalBuilder Local(ILGenerator p_generador) { return local = local ?? p_generador.DeclareLocal(Tipo); }

        public void Generar(ILGenerator p_generador) { p_generador.Emit(OpCodes.Ldloc, Local(p_generador)); }
        public void GenerarDireccion(ILGenerator p_generador) { p_generador.Emit(OpCodes.Ldloca, Local(p_generador)); }

        public void GenerarAsignacion(ILGenerator p_generador, IExpresion p_valor)
        {
            p_valor.Generar(p_generador);
            p_generador.Emit(OpCodes.Stloc, Local(p_generador));
        }
    }

    /// <summary>
    /// The instance (argument 0) of a generated type.
    /// </summary>
    class This : IExpresion
    {
        public Type Tipo { get; private set; }
        public This(TypeBuilder p_tipo) { Tipo = p_tipo; }
        public void Generar(ILGenerator p_generador) { p_generador.Emit(OpCodes.Ldarg_0); }
    }

    /// <summary>
    /// A database value (object, maybe null or DBNull) as T?, through a static object-to-T method.
    /// </summary>
    class ValorBdANullable<T> : IExpresion where T : struct
    {
        readonly IExpresion valorBd;
        readonly MethodInfo conversion;
        public Type Tipo { get { return typeof(T?); } }

        public ValorBdANullable(IExpresion p_valorBd, MethodInfo p_metodoConversion)
        {
            valorBd = p_valorBd;
            conversion = p_metodoConversion;
        }

        public void Generar(ILGenerator p_generador)
        {
            // New locals on each emission, so every place this expression is used gets its own
            // scratch slots.
            Variable l_valor = new Variable(typeof(object)), l_resultado = new Variable(typeof(T?));
            var l_fin = p_generador.DefineLabel();
            // The result starts as a Nullable with no value; both early branches below jump to the
            // end and return it unchanged.
            l_resultado.GenerarDireccion(p_generador);
            p_generador.Emit(OpCodes.Initobj, typeof(T?));
            l_valor.GenerarAsignacion(p_generador, valorBd);
            l_valor.Generar(p_generador);
            // A null reference ends here with no value.
            p_generador.Emit(OpCodes.Brfalse, l_fin);
            l_valor.Generar(p_generador);
            // isinst leaves a non-null reference only for DBNull, so brtrue also skips the
            // conversion for DBNull.
            p_generador.Emit(OpCodes.Isinst, typeof(DBNull));
            p_generador.Emit(OpCodes.Brtrue, l_fin);
            // Address first, then the converted T, so the Nullable constructor call initialises
            // the result local in place; e.g. a boxed 3.5m becomes new decimal?(3.5m).
            l_resultado.GenerarDireccion(p_generador);
            l_valor.Generar(p_generador);
            p_generador.Emit(OpCodes.Call, conversion);
            p_generador.Emit(OpCodes.Call, typeof(T?).GetConstructor(new[] { typeof(T) }));
            p_generador.MarkLabel(l_fin);
            l_resultado.Generar(p_generador);
        }
    }

    /// <summary>
    /// A T? value as a database value: the boxed T, or DBNull.Value when it has none.
    /// </summary>
    class ValorNullableABd<T> : IExpresion where T : struct
    {
        readonly IDireccionable valor;
        public Type Tipo { get { return typeof(object); } }

        public ValorNullableABd(IDireccionable p_valor) { valor = p_valor; }

        public void Generar(ILGenerator p_generador)
        {
            Label l_nulo = p_generador.DefineLabel(), l_fin = p_generador.DefineLabel();
            // HasValue is called through the address because Nullable is a struct, which is why
            // the operand must be IDireccionable.
            valor.GenerarDireccion(p_generador);
            p_generador.Emit(OpCodes.Call, typeof(T?).GetProperty("HasValue").GetGetMethod());
            p_generador.Emit(OpCodes.Brfalse, l_nulo);
            valor.GenerarDireccion(p_generador);
            // Reading the raw value is correct here because HasValue was just checked; it is boxed
            // as T, not as T?.
            p_generador.Emit(OpCodes.Call, typeof(T?).GetMethod("GetValueOrDefault", Type.EmptyTypes));
            p_generador.Emit(OpCodes.Box, typeof(T));
            p_generador.Emit(OpCodes.Br, l_fin);
            p_generador.MarkLabel(l_nulo);
            // Both branches leave exactly one object on the stack, matching Tipo.
            p_generador.Emit(OpCodes.Ldsfld, typeof(DBNull).GetField("Value"));
            p_generador.MarkLabel(l_fin);
        }
    }

    static class Expresion
    {
        /// <summary>
        /// Expression whose IL is supplied as a delegate; most factories below return one that
        /// captures their operands.
        /// </summary>
        class Calculo : IExpresion
        {
            readonly Action<ILGenerator> generar;
            public Type Tipo { get; private set; }
            public Calculo(Type p_tipo, Action<ILGenerator> p_generar) { Tipo = p_tipo; generar = p_generar; }
            public void Generar(ILGenerator p_generador) { generar(p_generador); }
        }

        class ArgumentoMetodo : IDireccionable
        {
            readonly short posicion;
            readonly bool porReferencia;
            public Type Tipo { get; private set; }

            public ArgumentoMetodo(int p_posicion, Type p_tipo)
            {
                posicion = (short)p_posicion;
                porReferencia = p_tipo.IsByRef;
                // For a ref or out parameter the expression stands for the pointed-to value, not
                // the pointer.
                Tipo = porReferencia ? p_tipo.GetElementType() : p_tipo;
            }

            public void Generar(ILGenerator p_generador)
            {
                // Loading always goes through the address: for a by-reference argument ldarg
                // already yields the pointer, for a by-value one ldarga takes its address, and
                // ldobj reads the value either way.
                GenerarDireccion(p_generador);
                p_generador.Emit(OpCodes.Ldobj, Tipo);
            }

            public void GenerarDireccion(ILGenerator p_generador) { p_generador.Emit(porReferencia ? OpCodes.Ldarg : OpCodes.Ldarga, posicion); }

            public void GenerarAsignacion(ILGenerator p_generador, IExpresion p_valor)
            {
                GenerarDireccion(p_generador);
                p_valor.Generar(p_generador);
                // Address, value, then stobj writes through the pointer, which is how out and ref
                // arguments reach the caller.
                p_generador.Emit(OpCodes.Stobj, Tipo);
            }
        }

        class AccesoPropiedad : IAsignable
        {
            readonly IExpresion objeto;
            readonly PropertyInfo propiedad;
            public Type Tipo { get { return propiedad.PropertyType; } }
            public AccesoPropiedad(IExpresion p_objeto, PropertyInfo p_propiedad) { objeto = p_objeto; propiedad = p_propiedad; }

            public void Generar(ILGenerator p_generador)
            {
                objeto.Generar(p_generador);
                Llamar(p_generador, propiedad.GetGetMethod());
            }

            public void GenerarAsignacion(ILGenerator p_generador, IExpresion p_valor)
            {
                objeto.Generar(p_generador);
                p_valor.Generar(p_generador);
                Llamar(p_generador, propiedad.GetSetMethod());
            }
        }

        static void Llamar(ILGenerator p_generador, MethodInfo p_metodo)
        {
            // callvirt for instance methods on reference types, including interface members such
            // as IDbCommand.CreateParameter; call for static methods and methods declared on value
            // types.
            p_generador.Emit(p_metodo.IsStatic || p_metodo.DeclaringType.IsValueType ? OpCodes.Call : OpCodes.Callvirt, p_metodo);
        }

        public static This This(TypeBuilder p_tipo) { return new This(p_tipo); }

        /// <summary>
        /// Argument p_posicion (from 0); when p_tipo is by reference, the value it points to.
        /// </summary>
        public static IDireccionable Argumento(int p_posicion, Type p_tipo) { return new ArgumentoMetodo(p_posicion, p_tipo); }

        public static IAsignable Propiedad(IExpresion p_objeto, string p_nombre, Type p_tipoDeclarante)
        {
            // Looked up on the declaring type given, not on the expression's type: Size lives on
            // IDbDataParameter and DbType on IDataParameter, so the caller must name the interface
            // that declares the property.
            var l_propiedad = p_tipoDeclarante.GetProperty(p_nombre) ?? throw new ArgumentException(p_tipoDeclarante.Name + " no tiene " + p_nombre, "p_nombre");
            return new AccesoPropiedad(p_objeto, l_propiedad);
        }

        public static IExpresion Entero(int p_valor) { return new Calculo(typeof(int), p_g => p_g.Emit(OpCodes.Ldc_I4, p_valor)); }

        public static IExpresion Cadena(string p_valor) { return new Calculo(typeof(string), p_g => p_g.Emit(OpCodes.Ldstr, p_valor)); }

        public static IExpresion CampoEstatico(FieldInfo p_campo) { return new Calculo(p_campo.FieldType, p_g => p_g.Emit(OpCodes.Ldsfld, p_campo)); }

        /// <summary>
        /// Call of p_metodo over p_objeto, or static when p_objeto is null.
        /// </summary>
        public static IExpresion Llamada(IExpresion p_objeto, MethodInfo p_metodo, params IExpresion[] p_argumentos)
        {
            // The result type is the method's return type, so a void method yields an expression
            // that leaves nothing on the stack.
            return new Calculo(p_metodo.ReturnType, p_g =>
            {
                if (p_objeto != null)
                    p_objeto.Generar(p_g);
                // Arguments follow the receiver in order, matching the stack layout the call
                // expects; their count and types must fit p_metodo.
                foreach (var l_argumento in p_argumentos)
                    l_argumento.Generar(p_g);
                Llamar(p_g, p_metodo);
            });
        }

        /// <summary>
        /// p_valor, of a value type, boxed.
        /// </summary>
        public static IExpresion Caja(IExpresion p_valor)
        {
            // Boxes with p_valor.Tipo, so a DateTime value becomes an object holding a DateTime.
            return new Calculo(typeof(object), p_g => { p_valor.Generar(p_g); p_g.Emit(OpCodes.Box, p_valor.Tipo); });
        }

        /// <summary>
        /// p_valor ?? p_alternativa.
        /// </summary>
        public static IExpresion SiNulo(IExpresion p_valor, IExpresion p_alternativa)
        {
            return new Calculo(typeof(object), p_g =>
            {
                var l_fin = p_g.DefineLabel();
                p_valor.Generar(p_g);
                // dup keeps a copy: if it is non-null the branch consumes one and the other is the
                // result; otherwise the null copy is popped and the alternative takes its place.
                // E.g. a null string gives DBNull.Value, "A" gives "A".
                p_g.Emit(OpCodes.Dup);
                p_g.Emit(OpCodes.Brtrue, l_fin);
                p_g.Emit(OpCodes.Pop);
                p_alternativa.Generar(p_g);
                p_g.MarkLabel(l_fin);
            });
        }
    }
}
