/*
 * Describes, per .NET type, how a value moves between a delegate argument and a database
 * parameter. For each type it gives statements that set the parameter's DbType and size, an
 * expression that turns a raw database value into the type, and one that turns the type into an
 * object for the parameter's Value. These pieces are built here and emitted later into the
 * generated method body.
 */
using System;
using System.Data;

namespace Dalrazo.Sga.CambioUbicacion.Bd
{
    using Sentencias;
    using Expresiones;

    /// <summary>
    /// Gives access to attributes of whatever is being described; the descriptors read
    /// SizeAttribute through it and treat a null result as no size given.
    /// </summary>
    interface IDecorable
    {
        T ObtenerAtributo<T>();
    }

    /// <summary>
    /// How a .NET type travels: set-up of its parameter, database value to the type and back.
    /// </summary>
    interface IDescriptorTipo
    {
        ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable);
        IExpresion Convertir(IExpresion p_valorBd);
        IExpresion ConvertirBd(IDireccionable p_valor);
    }

    /// <summary>
    /// string: DbType.String with Size from the SizeAttribute (VARCHAR2); null and DBNull match.
    /// </summary>
    class DescriptorTipoCadena : IDescriptorTipo
    {
        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            // DbType is set through IDataParameter and Size through IDbDataParameter, the
            // interface that declares it; e.g. [VARCHAR2(20)] yields DbType = String then Size =
            // 20, and with no attribute only DbType is set.
            var l_sentencia = Sentencia.Asignacion(Expresion.Propiedad(p_parametroBd, "DbType", typeof(IDataParameter)), Expresion.Entero((int)DbType.String));
            var l_size = p_decorable.ObtenerAtributo<SizeAttribute>();
            if (l_size != null)
                l_sentencia = Sentencia.Luego(l_sentencia, Sentencia.Asignacion(Expresion.Propiedad(p_parametroBd, "Size", typeof(IDbDataParameter)), Expresion.Entero(l_size.Size)));

            return l_sentencia;
        }

        public IExpresion Convertir(IExpresion p_valorBd)
        {
            // Goes through LecturaBd.Cadena, so null and DBNull become a null string instead of
            // failing.
            return Expresion.Llamada(null, typeof(LecturaBd).GetMethod("Cadena"), p_valorBd);
        }

        public IExpresion ConvertirBd(IDireccionable p_valor)
        {
            // A null string puts DBNull.Value in Value; any other string is kept as it is, typed
            // as object.
            return Expresion.SiNulo(p_valor, Expresion.CampoEstatico(typeof(DBNull).GetField("Value")));
        }
    }

    /// <summary>
    /// decimal?: DbType.Decimal with precision and scale from the SizeAttribute; null and DBNull match.
    /// </summary>
    class DescriptorTipoDecimalNulable : IDescriptorTipo
    {
        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            return DescriptorTipoNumerico.InicializacionParametroBd(p_parametroBd, p_decorable, DbType.Decimal);
        }

        public IExpresion Convertir(IExpresion p_valorBd)
        {
            return DescriptorNulable<decimal>.Convertir(p_valorBd, typeof(Convert).GetMethod("ToDecimal", new[] { typeof(object) }));
        }

        public IExpresion ConvertirBd(IDireccionable p_valor)
        {
            return DescriptorNulable<decimal>.ConvertirBd(p_valor);
        }
    }

    /// <summary>
    /// DateTime: DbType.DateTime; DBNull cannot be converted and fails.
    /// </summary>
    class DescriptorTipoFecha : IDescriptorTipo
    {
        public ISentencia InicializacionParametroBd(Variable p_parametroBd, IDecorable p_decorable)
        {
            // No size or precision is read, so a SizeAttribute on a DateTime parameter has no
            // effect.
            return Sentencia.Asignacion(Expresion.Propiedad(p_parametroBd, "DbType", typeof(IDataParameter)), Expresion.Entero((int)DbType.DateTime));
        }

        public IExpresion Convertir(IExpresion p_valorBd)
        {
            return Expresion.Llamada(null, typeof(Convert).GetMethod("ToDateTime", new[] { typeof(object) }), p_valorBd);
        }

        public IExpresion ConvertirBd(IDireccionable p_valor)
        {
            // DateTime is a value type, so it is boxed to be stored as an object; it has no null
            // case to map.
            return Expresion.Caja(p_valor);
        }
    }
}
