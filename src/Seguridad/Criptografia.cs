/*
 * Reversibly transforms text with a key. The key is hashed with the chosen algorithm, and the
 * lowercase hexadecimal digest, taken as UTF-8 bytes, is XORed in a repeating cycle over the UTF-8
 * bytes of the text. Encriptar Base64-encodes the result. Desencriptar decodes the Base64 and
 * applies the same XOR, which undoes it, so both calls need the same key and algorithm.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Dalrazo.Sga.CambioUbicacion.Seguridad
{
    /// <summary>
    /// Criptografía.
    /// </summary>
    internal static class Criptografia
    {
        /// <summary>
        /// Holds a factory per algorithm so each call gets a fresh hash instance, which ObtenerHash
        /// disposes. An algorithm value with no entry makes the dictionary indexer in Encriptar or
        /// Desencriptar throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Algoritmo, Func<HashAlgorithm>> algoritmos = new Dictionary<Algoritmo, Func<HashAlgorithm>>
        {
            { Algoritmo.SHA256, () => new SHA256Managed() },
            { Algoritmo.SHA512, () => new SHA512Managed  () }
        };

        /// <summary>
        /// Encripta un texto.
        /// </summary>
        /// <param name="p_llave">Llave de encriptación.</param>
        /// <param name="p_texto">Texto a encriptar.</param>
        public static String Encriptar(String p_llave, String p_texto, Algoritmo p_algoritmo = Algoritmo.SHA256)
        {
            Func<HashAlgorithm> algoritmo = algoritmos[p_algoritmo];

            String hash = ObtenerHash(p_llave, algoritmo);
            Byte[] bytesHash = Encoding.UTF8.GetBytes(hash);
            Byte[] bytesTexto = Encoding.UTF8.GetBytes(p_texto);
            // The key stream is the 64-character SHA256 hex digest (128 for SHA512), so with
            // SHA256 text byte 64 is combined with digest character 0 again.
            Byte[] bytesEncriptados = Combinar(bytesTexto, bytesHash, (Byte p_byteTexto, Byte p_byteHash) => (Byte)(p_byteTexto ^ p_byteHash));
            return Convert.ToBase64String(bytesEncriptados);
        }

        /// <summary>
        /// Desencripta un texto cifrado.
        /// </summary>
        /// <param name="p_llave">Llave de encriptación.</param>
        /// <param name="p_encriptado">Texto a desencriptar.</param>
        public static String Desencriptar(String p_llave, String p_encriptado, Algoritmo p_algoritmo = Algoritmo.SHA256)
        {
            Func<HashAlgorithm> algoritmo = algoritmos[p_algoritmo];

            String hash = ObtenerHash(p_llave, algoritmo);
            Byte[] bytesEncriptados = Convert.FromBase64String(p_encriptado);
            Byte[] bytesHash = Encoding.UTF8.GetBytes(hash);
            Byte[] bytesTexto = Combinar(bytesEncriptados, bytesHash, (Byte p_byteCombinado, Byte p_byteHash) => (Byte)(p_byteCombinado ^ p_byteHash));
            // The bytes decode to the original string only when the key and algorithm match those
            // used to produce the input.
            return Encoding.UTF8.GetString(bytesTexto);
        }

        /// <summary>
        /// Combina la información.
        /// </summary>
        /// <param name="p_bytes">Bytes</param>
        /// <param name="p_bytesLlave">Bytes de llave</param>
        /// <param name="p_selector">Seleccinador de la función de combinación entre el byte del texto y de la llave.</param>
        private static Byte[] Combinar(Byte[] p_bytes, Byte[] p_bytesLlave, Selector p_selector)
        {
            // The result has the input's length, and empty input gives an empty array. The key
            // array must not be empty, since its length is the modulo divisor; the digests passed
            // here have 64 or 128 characters.
            Byte[] resultado = new Byte[p_bytes.Length];

            for (int i = 0; i < p_bytes.Length; i++)
            {
                Byte byteActual = p_bytes[i];
                Byte byteLlaveActual = p_bytesLlave[i % p_bytesLlave.Length];
                resultado[i] = p_selector(byteActual, byteLlaveActual);
            }

            return resultado;
        }

        private static String ObtenerHash(String p_texto, Func<HashAlgorithm> p_algoritmo)
        {
            Byte[] bytes = Encoding.UTF8.GetBytes(p_texto);
            Byte[] bytesHash;

            using (HashAlgorithm algoritmo = p_algoritmo())
            {
                bytesHash = algoritmo.ComputeHash(bytes);
            }

            String resultado = "";

            foreach (Byte byteActual in bytesHash)
            {
                // Two lowercase hex digits per byte, so byte 10 gives "0a" and a 32-byte SHA256
                // digest becomes 64 characters.
                resultado += String.Format("{0:x2}", byteActual);
            }

            return resultado;
        }

        private delegate Byte Selector(Byte p_byte, Byte p_byteLlave);
    }
}
