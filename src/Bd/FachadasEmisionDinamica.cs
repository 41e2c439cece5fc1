/*
 * Wraps System.Reflection.Emit builders in a small object model where definitions are collected
 * first and emitted later. An Ensamblado holds Modulo instances, each Modulo holds Tipo instances,
 * and each Tipo collects constructors, properties and methods whose bodies are functions that
 * build an ISentencia tree from a This expression. Generar walks down that same chain, writing IL
 * for each body and then creating the type. Fields and type builders are defined as soon as they
 * are constructed, while member bodies wait for Generar. MetodoDinamico emits a standalone
 * DynamicMethod instead, and DescriptorTipoNumerico builds statements that configure a data
 * parameter's DbType and numeric size.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Dalrazo.Sga.CambioUbicacion.Bd
{
    using Sentencias;
    using Expresiones;
    using System.Collections;

    /// <summary>
    /// Adapts an ICustomAttributeProvider to IDecorable, so attribute lookup on reflection members
    /// works the same way as on MetodoDinamico.
    /// </summary>
    class FachadaICustomAttributeProvider : IDecorable
    {
        private ICustomAttributeProvider atributos;
        public FachadaICustomAttributeProvider(ICustomAttributeProvider p_atributos) { atributos = p_atributos; }
        public T ObtenerAtributo<T>()
        {
            // Only attributes declared directly on the member are searched, because inherit is
            // false. SingleOrDefault throws if the attribute appears more than once and returns
            // null when it is absent, so for a reference T the result is then null.
            Object l_atributo = atributos.GetCustomAttributes(typeof(T), false).SingleOrDefault();
            return (T)l_atributo;
        }
    }

    class Campo
    {
        public FieldBuilder builder;
        private Tipo tipo;
        public String Nombre { get; private set; }
        private Type tipoCampo;
        public Type Tipo { get { return tipoCampo; } }
        private FieldAttributes atributos;

        public Campo(Tipo p_tipo, string p_nombre, Type p_tipoCampo, FieldAttributes p_atributos)
        {
            // The field is defined on the owning TypeBuilder right away rather than in Generar, so
            // its FieldBuilder can be used by bodies emitted later. It must be created before that
            // type's CreateType runs.
            builder = p_tipo.builder.DefineField(p_nombre, p_tipoCampo, p_atributos);

            tipo = p_tipo;
            Nombre = p_nombre;
            tipoCampo = p_tipoCampo;
            atributos = p_atributos;
        }
    }

    class Constructor
    {
        public ConstructorBuilder builder;

        public Type Resultado { get; set; }
        public Type[] Parametros { get; private set; }

        MethodAttributes atributos;
        CallingConventions convencionLlamada;
        Func<This, Sentencias.ISentencia> cuerpo;

        public Constructor(MethodAttributes p_atributos, CallingConventions p_convencionLlamada, Type p_resultado, Type[] p_parametros, Func<This, Sentencias.ISentencia> p_cuerpo)
        {
            atributos = p_atributos;
            convencionLlamada = p_convencionLlamada;
            Resultado = p_resultado;
            Parametros = p_parametros;
            cuerpo = p_cuerpo;
        }

        /// <summary>
        /// Every call defines a new constructor with the stored attributes, calling convention and
        /// parameter types, and replaces builder with it. The body tree is then built from a This
        /// expression for p_tipo and written as IL.
        /// </summary>
        public ConstructorBuilder Generar(TypeBuilder p_tipo)
        {
            builder = p_tipo.DefineConstructor(atributos, convencionLlamada, Parametros);
            var l_generador = builder.GetILGenerator();

            var l_this = Expresion.This(p_tipo);
            cuerpo(l_this).Generar(l_generador);

            return builder;
        }
    }

    static class DescriptorTipo
    {
        /// <summary>
        /// Extension that lets descriptor code pass a reflection attribute provider where an
        /// IDecorable is expected.
        /// </summary>
        public static Sentencias.ISentencia InicializacionParametroBd(this IDescriptorTipo p_descriptor, Variable p_parametroBd, ICustomAttributeProvider p_atributos)
        {
            return p_descriptor.InicializacionParametroBd(p_parametroBd, new FachadaICustomAttributeProvider(p_atributos));
        }
    }

    class DescriptorTipoNumerico
    {
        /// <summary>
        /// Builds a statement that sets DbType through IDataParameter. When a SizeAttribute is
        /// present, it chains Precision and Scale assignments through IDbDataParameter, in that
        /// order. For example, precision 10 and scale 2 produce DbType, then Precision = 10, then
        /// Scale = 2.
        /// </summary>
        public static Sentencias.ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable, DbType p_dbType)
        {
            // The enum value is emitted as an integer constant.
            var l_sentencia = Sentencia.Asignacion(Expresion.Propiedad(p_parametroBd, "DbType", typeof(IDataParameter)), Expresion.Entero((int)p_dbType));
            var l_size = p_decorable.ObtenerAtributo<SizeAttribute>();

            // Without a SizeAttribute, only DbType is assigned.
            if (l_size != null)
            {
                l_sentencia = Sentencia.Luego(
                    Sentencia.Luego(l_sentencia, Sentencia.Asignacion(Expresion.Propiedad(p_parametroBd, "Precision", typeof(IDbDataParameter)), Expresion.Entero(l_size.NumericPrecision))),
                    Sentencia.Asignacion(Expresion.Propiedad(p_parametroBd, "Scale", typeof(IDbDataParameter)), Expresion.Entero(l_size.NumericScale)));
            }

            return l_sentencia;
        }
    }

    static class DescriptorNulable<T> where T : struct
    {
        public static IExpresion Convertir(IExpresion p_valorBd, MethodInfo p_metodoConversion)
        {
            return new ValorBdANullable<T>(p_valorBd, p_metodoConversion);
        }
        public static IExpresion ConvertirBd(IDireccionable p_valor)
        {
            return new ValorNullableABd<T>(p_valor);
        }
    }

    class Ensamblado
    {
        public AssemblyBuilder builder;
        string nombre, nombreFichero;
        private AssemblyBuilderAccess acceso;
        private List<Modulo> modulos;

        public Ensamblado(String p_nombre, AssemblyBuilderAccess p_acceso)
        {
            // The assembly is defined in the current AppDomain with version 1.0.0.0. p_acceso
            // decides whether it can be run, saved, or both.
            AppDomain l_apdominio = Thread.GetDomain();
            AssemblyName l_asmnombre = new AssemblyName();
            l_asmnombre.Name = p_nombre;
            l_asmnombre.Version = new Version(1, 0, 0, 0);

            builder = l_apdominio.DefineDynamicAssembly(l_asmnombre, p_acceso);

            nombre = p_nombre;
            acceso = p_acceso;
            modulos = new List<Modulo>();
        }

        public Modulo DefinirModulo(string p_nombre)
        {
            // The module builder is created immediately in Modulo's constructor, and the module is
            // kept in order so that Generar reaches it later.
            Modulo l_modulo = new Modulo(this, nombreFichero, p_nombre);
            modulos.Add(l_modulo);

            return l_modulo;
        }

        /// <summary>
        /// Modules are generated in definition order, and each one cascades to its types.
        /// </summary>
        public void Generar()
        {
            foreach(Modulo l_modulo in modulos)
                l_modulo.Generar();
        }
    }

    class MetodoDinamico : IDecorable
    {
        readonly MethodInfo info;
        readonly Func<This, Sentencias.ISentencia> cuerpo;

        public MetodoDinamico(MethodInfo p_info, Func<This, Sentencias.ISentencia> p_cuerpo)
        {
            info = p_info;
            cuerpo = p_cuerpo;
        }

        public T ObtenerAtributo<T>()
        {
            Object l_atributo = info.GetCustomAttributes(typeof(T), false).SingleOrDefault();
            return (T)l_atributo;
        }

        /// <summary>
        /// The DynamicMethod copies the name, return type and parameter types of info.
        /// </summary>
        public DynamicMethod Generar()
        {
            var l_tiposParametros = info.GetParameters().Select(p_info => p_info.ParameterType).ToArray();
            // The method is owned by MetodoDinamico's type with restricted visibility skipping
            // off, so the usual JIT visibility checks apply.
            var l_metodo = new DynamicMethod(info.Name, info.ReturnType, l_tiposParametros, typeof(MetodoDinamico), false);

            // Parameter positions start at 1 because position 0 refers to the return value.
            int l_posicionParametro = 1;

            foreach (var l_parametro in info.GetParameters())
            {
                l_metodo.DefineParameter(l_posicionParametro, ((l_parametro.IsIn ? ParameterAttributes.In : ParameterAttributes.None) | (l_parametro.IsOut ? ParameterAttributes.Out : ParameterAttributes.None)), l_parametro.Name);
                l_posicionParametro++;
            }

            var l_generador = l_metodo.GetILGenerator();
            // The body receives null because a DynamicMethod has no instance to bind, so bodies
            // given here must not use This.
            var l_sentencia = cuerpo(null);
            l_sentencia.Generar(l_generador);

            return l_metodo;
        }

        /// <summary>
        /// p_tipo must be a delegate type matching info's signature, otherwise CreateDelegate
        /// throws. Each call emits a new DynamicMethod.
        /// </summary>
        public Delegate GenerarDelegado(Type p_tipo)
        {
            return Generar().CreateDelegate(p_tipo);
        }
    }

    class DefinicionParametroMetodo
    {
        /// <summary>
        /// Shared empty array for methods that take no parameters.
        /// </summary>
        public static readonly DefinicionParametroMetodo[] ParametrosVacios = new DefinicionParametroMetodo[0];

        public String Nombre { get; private set; }
        public Type Tipo { get; private set; }
        public Boolean DeEntrada { get; private set; }
        public Boolean DeSalida { get; private set; }

        public DefinicionParametroMetodo(String p_nombre, Type p_tipo, Boolean p_deEntrada, Boolean p_deSalida)
        {
            Nombre = p_nombre;
            Tipo = p_tipo;
            DeEntrada = p_deEntrada;
            DeSalida = p_deSalida;
        }
    }

    class Metodo : IMetodo
    {
        String nombre;
        MethodAttributes atributos;
        public Type Resultado { get; private set; }
        public DefinicionParametroMetodo[] Parametros { get; private set; }
        Func<This, Sentencias.ISentencia> cuerpo;

        public Metodo(String p_nombre, MethodAttributes p_atributos, Type p_resultado, DefinicionParametroMetodo[] p_parametros, Func<This, Sentencias.ISentencia> p_cuerpo)
        {
            nombre = p_nombre;
            atributos = p_atributos;
            Resultado = p_resultado;
            Parametros = p_parametros;
            cuerpo = p_cuerpo;
        }

        /// <summary>
        /// Parameter types come from Parametros in order. Each parameter is then named and marked
        /// In and/or Out from its flags before the body is emitted against This for p_tipo.
        /// </summary>
        public MethodBuilder Generar(TypeBuilder p_tipo)
        {
            Type[] l_tiposParametros = Parametros.Select(p_parametro => p_parametro.Tipo).ToArray();
            var l_metodo = p_tipo.DefineMethod(nombre, atributos, Resultado, l_tiposParametros);

            int l_posicionParametro = 1;

            foreach (DefinicionParametroMetodo l_parametro in Parametros)
            {
                l_metodo.DefineParameter(l_posicionParametro, ((l_parametro.DeEntrada ? ParameterAttributes.In : ParameterAttributes.None) | (l_parametro.DeSalida ? ParameterAttributes.Out : ParameterAttributes.None)), l_parametro.Nombre);
                l_posicionParametro++;
            }

            var l_generador = l_metodo.GetILGenerator();
            var l_this = Expresion.This(p_tipo);
            var l_sentencia = cuerpo(l_this);
            l_sentencia.Generar(l_generador);

            return l_metodo;
        }

        /// <summary>
        /// Wraps this method so that generating it also records it as the implementation of p_info.
        /// </summary>
        public MetodoSobrecargado Sobrecarga(MethodInfo p_info)
        {
            return new MetodoSobrecargado(p_info, this);
        }
    }

    class MetodoSobrecargado : IMetodo
    {
        private MethodInfo methodInfo;
        private IMetodo metodo;
        public Type Resultado { get { return metodo.Resultado; } }

        public DefinicionParametroMetodo[] Parametros { get { return metodo.Parametros; } }

        public MetodoSobrecargado(MethodInfo p_info, Metodo p_metodo)
        {
            methodInfo = p_info;
            metodo = p_metodo;
        }

        public MethodBuilder Generar(TypeBuilder p_tipo)
        {
            MethodBuilder l_methodInfo = metodo.Generar(p_tipo);
            // Maps the emitted method onto p_info, the base or interface method. This makes it the
            // implementation even if its name or attributes differ.
            p_tipo.DefineMethodOverride(l_methodInfo, methodInfo);

            return l_methodInfo;
        }
    }

    class Modulo
    {
        public ModuleBuilder builder;
        private Ensamblado ensamblado;
        String nombre;
        private List<Tipo> tipos;

        public Modulo(Ensamblado p_ensamblado, string p_nombreFichero, string p_nombre)
        {
            // Without a file name the module is transient. With one, it is bound to that file, and
            // the true argument emits symbol information.
            if (String.IsNullOrEmpty(p_nombreFichero))
                builder = p_ensamblado.builder.DefineDynamicModule(p_nombre);
            else
                builder = p_ensamblado.builder.DefineDynamicModule(p_nombre, p_nombreFichero, true);

            ensamblado = p_ensamblado;
            nombre = p_nombre;
            tipos = new List<Tipo>();
        }

        public Tipo DefinirTipo(string p_nombre, TypeAttributes p_atributos, Type p_padre, Type[] p_interfaces, Action<Type> p_callback)
        {
            Tipo l_tipo = new Tipo(this, p_nombre, p_atributos, p_padre, p_interfaces, p_callback);
            tipos.Add(l_tipo);
            return l_tipo;
        }

        /// <summary>
        /// Types are generated in the order they were defined.
        /// </summary>
        public void Generar()
        {
            for(int i=0; i<tipos.Count; i++)
                tipos[i].Generar();
        }
    }

    class Propiedad
    {
        String nombre;
        System.Reflection.PropertyAttributes atributos;
        IMetodo metodoGet;

        public Propiedad(String p_nombre, System.Reflection.PropertyAttributes p_atributos, IMetodo p_metodoGet)
        {
            nombre = p_nombre;
            atributos = p_atributos;
            metodoGet = p_metodoGet;
        }

        /// <summary>
        /// The property's type and index parameters come from the getter, so a getter with
        /// parameters gives an indexed property. Only a getter is attached.
        /// </summary>
        public void Generar(TypeBuilder p_tipo)
        {
            Type[] l_tiposParametros = metodoGet.Parametros.Select(p_parametro => p_parametro.Tipo).ToArray();
            PropertyBuilder l_propiedad = p_tipo.DefineProperty(nombre, atributos, metodoGet.Resultado, l_tiposParametros);

            MethodBuilder l_metodoGet = metodoGet.Generar(p_tipo);
            l_propiedad.SetGetMethod(l_metodoGet);
        }
    }

    class Tipo
    {
        public TypeBuilder builder;
        Modulo modulo;
        String nombre;
        TypeAttributes atributos;
        Type padre;
        Type[] interfaces;
        List<Campo> campos;
        List<Constructor> constructores;
        List<Propiedad> propiedades;
        List<IMetodo> metodos;
        Action<Type> callback;

        public Tipo(Modulo p_modulo, String p_nombre, TypeAttributes p_atributos, Type p_padre, Type[] p_interfaces, Action<Type> p_callback)
        {
            // The type builder is defined immediately, so fields can be added before Generar.
            builder = p_modulo.builder.DefineType(p_nombre, p_atributos, p_padre, p_interfaces);

            modulo = p_modulo;
            nombre = p_nombre;
            atributos = p_atributos;
            padre = p_padre;
            interfaces = p_interfaces;
            campos = new List<Campo>();
            constructores = new List<Constructor>();
            propiedades = new List<Propiedad>();
            metodos = new List<IMetodo>();
            callback = p_callback;
        }

        public Campo DefinirCampo(string p_nombre, Type p_tipoCampo, FieldAttributes p_atributos)
        {
            Campo l_campo = new Campo(this, p_nombre, p_tipoCampo, p_atributos);
            campos.Add(l_campo);

            return l_campo;
        }

        /// <summary>
        /// Members are emitted in this order: constructors, properties, then methods, followed by
        /// CreateType. Everything must be inserted before this call, because the created type takes
        /// no new members.
        /// </summary>
        public void Generar()
        {
            foreach (Constructor l_constructor in constructores)
                l_constructor.Generar(builder);

            foreach (Propiedad l_propiedad in propiedades)
                l_propiedad.Generar(builder);

            foreach (IMetodo l_metodo in metodos)
                l_metodo.Generar(builder);

            // When a callback is given, it receives the runtime Type that CreateType returns.
            if (callback == null)
                builder.CreateType();
            else
                callback(builder.CreateType());
        }

        public void Insertar(Constructor p_constructor)
        {
            constructores.Add(p_constructor);
        }

        public void Insertar(Propiedad p_propiedad)
        {
            propiedades.Add(p_propiedad);
        }

        public void Insertar(IEnumerable<Propiedad> p_propiedades)
        {
            propiedades.AddRange(p_propiedades);
        }

        public void Insertar(IMetodo p_metodo) { metodos.Add(p_metodo); }
    }
}
