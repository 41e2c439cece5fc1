/*
 * Parses the text of a GS1-128 label into its application identifiers (IAs) and their converted
 * values. A static constructor turns two tables, fixed-length IAs and variable-length IAs, into
 * one anchored regular expression and a map from IA code to converter. ObtenerIdentificadores
 * matches a label against that expression and reads each named IA group that captured text. It
 * runs that group's converter and wraps the result in an IdentificadorAplicacion; any failure
 * gives null, never a partial array. The extension methods in UtilidadesIdentificadorAplicacion
 * then look fields up by IA code in that array.
 */
namespace Dalrazo.Sga.CambioUbicacion.WinForms
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Text.RegularExpressions;

    public class FormatoGS1_128
    {
        /// <summary>
        /// One regex for the whole label. Each IA adds a named group called IA plus its code, such
        /// as IA01 or IA3920, and ObtenerIdentificadores finds the fields by those names.
        /// </summary>
        private static readonly Regex ReglasGS1_128;
        /// <summary>
        /// Maps an IA code without the IA prefix, such as "17", to the function that turns the
        /// captured text into the value stored in IdentificadorAplicacion.Valor.
        /// </summary>
        private static readonly IDictionary<string, Func<string, object>> Conversores;

        /// <summary>
        /// Runs once, before the class is first used. If it throws, for example because
        /// ToDictionary rejects an IA code listed twice, every later use of the class throws
        /// TypeInitializationException.
        /// </summary>
        static FormatoGS1_128()
        {
            // Fixed-length IAs: the pattern gives the exact digit count, so no separator is
            // matched after these fields. A \x1d right after a fixed field is not accepted by the
            // built pattern, so such a label does not match. IAs 11, 12, 13, 15 and 17 become
            // DateTime through ConvertirAFecha. Every other fixed IA keeps its digits as a string,
            // so leading zeros are kept.
            var l_identificadoresDeLongitudFija = new[] {
                new { IA = "00", Regla = @"[0-9]{18}", Conversor = new Func<string, object>(s => s) },
                new { IA = "01", Regla = @"[0-9]{14}", Conversor = new Func<string, object>(s => s) },
                new { IA = "02", Regla = @"[0-9]{14}", Conversor = new Func<string, object>(s => s) },
                new { IA = "11", Regla = @"[0-9]{6}", Conversor = new Func<string, object>(s => ConvertirAFecha(s)) },
                new { IA = "12", Regla = @"[0-9]{6}", Conversor = new Func<string, object>(s => ConvertirAFecha(s)) },
                new { IA = "13", Regla = @"[0-9]{6}", Conversor = new Func<string, object>(s => ConvertirAFecha(s)) },
                new { IA = "15", Regla = @"[0-9]{6}", Conversor = new Func<string, object>(s => ConvertirAFecha(s)) },
                new { IA = "17", Regla = @"[0-9]{6}", Conversor = new Func<string, object>(s => ConvertirAFecha(s)) },
                new { IA = "20", Regla = @"[0-9]{2}", Conversor = new Func<string, object>(s => s) },
                new { IA = "402", Regla = @"[0-9]{17}", Conversor = new Func<string, object>(s => s) },
                new { IA = "410", Regla = @"[0-9]{13}", Conversor = new Func<string, object>(s => s) },
                new { IA = "411", Regla = @"[0-9]{13}", Conversor = new Func<string, object>(s => s) },
                new { IA = "412", Regla = @"[0-9]{13}", Conversor = new Func<string, object>(s => s) },
                new { IA = "413", Regla = @"[0-9]{13}", Conversor = new Func<string, object>(s => s) },
                new { IA = "414", Regla = @"[0-9]{13}", Conversor = new Func<string, object>(s => s) },
                new { IA = "415", Regla = @"[0-9]{13}", Conversor = new Func<string, object>(s => s) },
                new { IA = "422", Regla = @"[0-9]{3}", Conversor = new Func<string, object>(s => s) },
                new { IA = "424", Regla = @"[0-9]{3}", Conversor = new Func<string, object>(s => s) },
                new { IA = "425", Regla = @"[0-9]{3}", Conversor = new Func<string, object>(s => s) },
                new { IA = "426", Regla = @"[0-9]{3}", Conversor = new Func<string, object>(s => s) },
                new { IA = "7001", Regla = @"[0-9]{13}", Conversor = new Func<string, object>(s => s) },
                new { IA = "8001", Regla = @"[0-9]{14}", Conversor = new Func<string, object>(s => s) },
                new { IA = "8005", Regla = @"[0-9]{6}", Conversor = new Func<string, object>(s => s) },
                new { IA = "8006", Regla = @"[0-9]{14}[0-9]{2}[0-9]{2}", Conversor = new Func<string, object>(s => s) },
                new { IA = "8018", Regla = @"[0-9]{18}", Conversor = new Func<string, object>(s => s) },
                new { IA = "8100", Regla = @"[0-9]{1}[0-9]{5}", Conversor = new Func<string, object>(s => s) },
                new { IA = "8101", Regla = @"[0-9]{1}[0-9]{5}[0-9]{4}", Conversor = new Func<string, object>(s => s) },
                new { IA = "8102", Regla = @"[0-9]{1}[0-9]{1}", Conversor = new Func<string, object>(s => s) },
            };
            // Variable-length IAs: the pattern gives a maximum length, and the field ends at a
            // \x1d or at the end of the label. IA 37 becomes an int, and 3900 to 3909 and 3920 to
            // 3929 become long; their longest values, 8 and 15 digits, fit those types. Entries
            // whose pattern starts with [0-9]{3}, such as 3910 or 7030, keep those three digits
            // and the rest together in one string.
            var l_identificadoresDeLongitudVariable = new[] {
                new { IA = "10", Regla = @".{1,20}", Conversor = new Func<string, object>(s => s) },
                new { IA = "21", Regla = @".{1,20}", Conversor = new Func<string, object>(s => s) },
                new { IA = "22", Regla = @".{1,29}", Conversor = new Func<string, object>(s => s) },
                new { IA = "240", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "241", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "250", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "251", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "37", Regla = @"[0-9]{1,8}", Conversor = new Func<string, object>(s => int.Parse(s)) },
                new { IA = "3900", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3901", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3902", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3903", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3904", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3905", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3906", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3907", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3908", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3909", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3910", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3911", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3912", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3913", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3914", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3915", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3916", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3917", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3918", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3919", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3920", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3921", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3922", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3923", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3924", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3925", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3926", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3927", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3928", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3929", Regla = @"[0-9]{1,15}", Conversor = new Func<string, object>(s => long.Parse(s)) },
                new { IA = "3930", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3931", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3932", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3933", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3934", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3935", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3936", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3937", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3938", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "3939", Regla = @"[0-9]{3}[0-9]{1,15}", Conversor = new Func<string, object>(s => s) },
                new { IA = "400", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "401", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "403", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "420", Regla = @"[0-9]{1,20}", Conversor = new Func<string, object>(s => s) },
                new { IA = "421", Regla = @"[0-9]{3}.{1,9}", Conversor = new Func<string, object>(s => s) },
                new { IA = "423", Regla = @"[0-9]{3}[0-9]{1,12}", Conversor = new Func<string, object>(s => s) },
                new { IA = "7002", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "7030", Regla = @"[0-9]{3}.{1,27}", Conversor = new Func<string, object>(s => s) },
                new { IA = "7031", Regla = @"[0-9]{3}.{1,27}", Conversor = new Func<string, object>(s => s) },
                new { IA = "7032", Regla = @"[0-9]{3}.{1,27}", Conversor = new Func<string, object>(s => s) },
                new { IA = "7033", Regla = @"[0-9]{3}.{1,27}", Conversor = new Func<string, object>(s => s) },
                new { IA = "7034", Regla = @"[0-9]{3}.{1,27}", Conversor = new Func<string, object>(s => s) },
                new { IA = "7035", Regla = @"[0-9]{3}.{1,27}", Conversor = new Func<string, object>(s => s) },
                new { IA = "7036", Regla = @"[0-9]{3}.{1,27}", Conversor = new Func<string, object>(s => s) },
                new { IA = "7037", Regla = @"[0-9]{3}.{1,27}", Conversor = new Func<string, object>(s => s) },
                new { IA = "7038", Regla = @"[0-9]{3}.{1,27}", Conversor = new Func<string, object>(s => s) },
                new { IA = "7039", Regla = @"[0-9]{3}.{1,27}", Conversor = new Func<string, object>(s => s) },
                new { IA = "8002", Regla = @"[0-9]{1,20}", Conversor = new Func<string, object>(s => s) },
                new { IA = "8003", Regla = @"[0-9]{14}.{1,16}", Conversor = new Func<string, object>(s => s) },
                new { IA = "8004", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "8007", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "8008", Regla = @"[0-9]{8}[0-9]{1,4}", Conversor = new Func<string, object>(s => s) },
                new { IA = "8020", Regla = @".{1,25}", Conversor = new Func<string, object>(s => s) },
                new { IA = "90", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "91", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "92", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "93", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "94", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "95", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "96", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "97", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "98", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
                new { IA = "99", Regla = @".{1,30}", Conversor = new Func<string, object>(s => s) },
            };

            // Builds ^\x1d?(alt1|alt2|...)+$. Fixed IAs come first, then variable IAs that end in
            // \x1d, then the same variable IAs without it. Alternation is tried in that order, so
            // a variable field prefers to stop at a separator. The form without a separator lets
            // the last field run to the end of the label. Backtracking picks the split that
            // consumes the whole string. Example: "\x1d0112345678901234" + "10ABC" + "\x1d" +
            // "17250131" gives IA01, IA10 = "ABC" and IA17. The optional leading \x1d is the FNC1
            // character some scanners emit. A variable field's "." becomes [^\x1d], so its data
            // never runs over a separator into the next field.
            string l_regla_gs1_128 = string.Format(@"^\x1d?({0})+$", string.Join("|", l_identificadoresDeLongitudFija.Select(p_descriptor => string.Format(@"({0}(?<IA{0}>{1}))", p_descriptor.IA, p_descriptor.Regla))
                .Concat(l_identificadoresDeLongitudVariable.Select(p_descriptor => string.Format(@"({0}(?<IA{0}>{1})\x1d)", p_descriptor.IA, p_descriptor.Regla.Replace(".", @"[^\x1d]"))))
                .Concat(l_identificadoresDeLongitudVariable.Select(p_descriptor => string.Format(@"({0}(?<IA{0}>{1}))", p_descriptor.IA, p_descriptor.Regla.Replace(".", @"[^\x1d]"))))));

            // Built without RegexOptions; this one instance is reused by every call to
            // ObtenerIdentificadores.
            ReglasGS1_128 = new Regex(l_regla_gs1_128);
            // Both tables are merged into one dictionary keyed by IA code, so a code that appears
            // in both tables, or twice in one, makes ToDictionary throw. The keys are the same
            // codes used in the group names.
            Conversores = l_identificadoresDeLongitudFija.Concat(l_identificadoresDeLongitudVariable).ToDictionary(p_descriptor => p_descriptor.IA, p_descriptor => p_descriptor.Conversor);
        }

        /// <summary>
        /// Returns the fields of a label, or null when the label does not match or any converter
        /// throws. The array follows the order in which the IA groups first appear in the pattern,
        /// fixed table first, not the order of the fields in the label. Example: "0112345678901234"
        /// + "3724" gives IA01 = "12345678901234" as a string and IA37 = 24 as an int, and the last
        /// field ends at the end of the label.
        /// </summary>
        public static IdentificadorAplicacion[] ObtenerIdentificadores(string p_etiqueta)
        {
            // The label must not be null, because Regex.Match throws ArgumentNullException for a
            // null input.
            Match l_coincidencia = ReglasGS1_128.Match(p_etiqueta);
            // Only a successful match has captures, so any label the pattern rejects goes to the
            // null branch.
            if (l_coincidencia.Captures.Count > 0)
            {
                // GetGroupNames also returns the numbered groups ("0", "1", ...), so only names
                // starting with IA are kept, and Substring(2) cuts the prefix to leave the IA
                // code. Groups that captured nothing are skipped, which leaves one entry for each
                // IA found. If an IA appears twice in the label, it still gives one entry, and
                // Group.Value holds its last capture.
                IdentificadorAplicacion[] l_identificadores = ReglasGS1_128.GetGroupNames().Where(p_nombre => p_nombre.StartsWith("IA"))
                    .Select(p_nombre => new {
                        Nombre = p_nombre.Substring(2),
                        Grupo = l_coincidencia.Groups[p_nombre]
                    }).Where(p => p.Grupo.Captures.Count > 0).Select(p =>
                    {
                        // This lookup finds a converter for every group, because group names and
                        // dictionary keys come from the same two tables.
                        Func<string, object> l_conversor = Conversores[p.Nombre];
                        object l_valorConvertido;
                        // A converter that throws, such as ConvertirAFecha given month 13, yields
                        // a null element instead of ending the query.
                        try { l_valorConvertido = l_conversor(p.Grupo.Value); }
                        catch { return null; }
                        return new IdentificadorAplicacion(p.Nombre, l_valorConvertido);
                    }).ToArray();
                // One failed field throws away all the fields, so the caller gets null, the same
                // result as a label that does not match.
                if (l_identificadores.Any(p_identificador => p_identificador == null)) l_identificadores = null;
                // Logs the label and each "IA - value" pair through Trace. DefaultIfEmpty stops
                // Aggregate from throwing on an empty sequence. With a null array, string.Format
                // prints nothing after "Identificadores:".
                Trace.WriteLine(string.Format("Etiqueta: {0}, Identificadores: {1}", p_etiqueta, l_identificadores != null ?
                    l_identificadores.Select(p_identificador => string.Format("{0} - {1}", p_identificador.Clave, p_identificador.Valor)).DefaultIfEmpty("").Aggregate((a, b) => a + ", " + b) : null));
                return l_identificadores;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reads YYMMDD with the century fixed at 2000. For example, "250131" becomes 2025-01-31. A
        /// day of 00 is the last day of the month. Any invalid date makes the DateTime constructor
        /// throw, and ObtenerIdentificadores turns that into a null result.
        /// </summary>
        private static DateTime ConvertirAFecha(string s)
        {
            // The two-digit year always falls between 2000 and 2099, so "991231" gives 2099-12-31.
            int l_ano = 2000 + int.Parse(s.Substring(0, 2));
            int l_mes = int.Parse(s.Substring(2, 2));
            int l_dia = int.Parse(s.Substring(4, 2));
            // Example: "250200" has day 0, so DaysInMonth(2025, 2) returns 28 and the date is
            // 2025-02-28. Month 00 throws either here or in DaysInMonth.
            return new DateTime(l_ano, l_mes, l_dia == 0 ? DateTime.DaysInMonth(l_ano, l_mes) : l_dia);
        }
    }

    /// <summary>
    /// One parsed field. Clave is the IA and Valor is the converted value: a string, an int, a long or
    /// a DateTime, depending on the converter.
    /// </summary>
    [DebuggerDisplay("{Clave}: {Valor}")]
    public class IdentificadorAplicacion
    {
        public string Clave { get; private set; }
        /// <summary>
        /// The runtime type of Valor depends on the converter. The private setters mean neither
        /// property can be changed from outside the class after construction.
        /// </summary>
        public object Valor { get; private set; }
        /// <summary>
        /// Stores both arguments as given, with no checks, so a null value is accepted.
        /// </summary>
        public IdentificadorAplicacion(string p_clave, object p_valor)
        {
            this.Clave = p_clave;
            this.Valor = p_valor;
        }
    }

    /// <summary>
    /// Lookups by IA code on the array from ObtenerIdentificadores. Calling them on a null array,
    /// which ObtenerIdentificadores returns on failure, makes the LINQ call throw
    /// ArgumentNullException, so check for null first.
    /// </summary>
    public static class UtilidadesIdentificadorAplicacion
    {
        /// <summary>
        /// Returns the field with the given code, or null when none has it. SingleOrDefault throws
        /// InvalidOperationException if two fields share the code; arrays from
        /// ObtenerIdentificadores hold each code only once.
        /// </summary>
        public static IdentificadorAplicacion Obtener(this IdentificadorAplicacion[] p_identificadores, string p_clave)
        {
            return p_identificadores.SingleOrDefault(p_identificador => p_identificador.Clave == p_clave);
        }

        /// <summary>
        /// Does the same lookup as Obtener but returns Valor; null comes back both for a missing
        /// field and for a field whose value is null.
        /// </summary>
        public static object ObtenerValor(this IdentificadorAplicacion[] identificadores, string clave)
        {
            var identificador = identificadores.SingleOrDefault(p_identificador => p_identificador.Clave == clave);
            if (identificador == null) return null;
            else return identificador.Valor;
        }

        /// <summary>
        /// Returns the value converted with Convert.ChangeType, or default(T) when the code is
        /// absent. For T = int, a missing field and a value of 0 therefore look the same, and Leido
        /// tells them apart. Example: IA37 stored as int 24 and read with T = long gives 24L. A
        /// non-numeric string read as int makes ChangeType throw FormatException.
        /// </summary>
        public static T ObtenerValor<T>(this IdentificadorAplicacion[] p_identificadores, string p_clave)
        {
            IdentificadorAplicacion l_identificador = p_identificadores.SingleOrDefault(p_identificador => p_identificador.Clave == p_clave);
            if (l_identificador == null) return default(T);
            else return (T)Convert.ChangeType(l_identificador.Valor, typeof(T));
        }

        /// <summary>
        /// True when any field has the code. It uses Any rather than SingleOrDefault, so a repeated
        /// code does not throw.
        /// </summary>
        public static bool Leido(this IdentificadorAplicacion[] p_identificadores, string p_clave)
        {
            return p_identificadores.Any(p_identificador => p_identificador.Clave == p_clave);
        }
    }
}
