/*
 * Tests the email sender against a small SMTP server that runs in the same process on the loopback
 * address and accepts one connection. The server records the MAIL FROM address, every RCPT TO
 * address and the DATA body, and answers each command with a fixed reply. Each test builds a
 * Mensaje and calls Enviar, then waits on the server's session task before reading what it
 * captured, so the assertions only see finished data. The theory checks the envelope, the headers,
 * the priority header and a base64 attachment; the other tests check that an undefined priority
 * throws and that a default Mensaje reaches port 25.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Dalrazo.Sga.CambioUbicacion.Email;
using Xunit;

public class PruebasMensaje
{
    /// <summary>Servidor SMTP de una sola sesión en 127.0.0.1 que guarda el sobre y los datos.</summary>
    sealed class ServidorSmtp : IDisposable
    {
        readonly TcpListener escucha;
        /// <summary>
        /// Background task that runs the single session; Esperar blocks on it.
        /// </summary>
        readonly Task sesion;
        /// <summary>
        /// Written by the session thread and read by the test only after Esperar has returned.
        /// </summary>
        public string Remitente, Datos;
        public readonly List<string> Destinos = new List<string>();
        /// <summary>
        /// With port 0 the system picks a free port, so the real port is read from the bound
        /// endpoint after Start.
        /// </summary>
        public int Puerto { get { return ((IPEndPoint)escucha.LocalEndpoint).Port; } }

        public ServidorSmtp(int p_puerto)
        {
            escucha = new TcpListener(IPAddress.Loopback, p_puerto);
            // The reuse option must be set before Start binds the socket, or it has no effect on
            // the bind.
            escucha.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            escucha.Start();
            // Run on a worker so the constructor returns while AcceptTcpClient blocks waiting for
            // the sender.
            sesion = Task.Run(() => Atender());
        }

        void Atender()
        {
            using (TcpClient l_cliente = escucha.AcceptTcpClient())
            {
                // A stalled client makes ReadLine throw instead of hanging, and 10 s is below the
                // 15 s that Esperar allows.
                l_cliente.ReceiveTimeout = l_cliente.SendTimeout = 10000;
                var l_lector = new StreamReader(l_cliente.GetStream(), Encoding.ASCII);
                // AutoFlush sends each reply at once, and SMTP replies must end in CRLF.
                var l_escritor = new StreamWriter(l_cliente.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                l_escritor.WriteLine("220 prueba");
                for (string l_linea; (l_linea = l_lector.ReadLine()) != null; )
                {
                    // The upper-case copy is only for matching commands; addresses are cut from
                    // the original line so their case is kept.
                    string l_orden = l_linea.ToUpperInvariant();
                    if (l_orden.StartsWith("MAIL FROM:")) Remitente = Direccion(l_linea);
                    else if (l_orden.StartsWith("RCPT TO:")) Destinos.Add(Direccion(l_linea));
                    else if (l_orden == "DATA")
                    {
                        l_escritor.WriteLine("354 adelante");
                        var l_datos = new StringBuilder();
                        // Body lines are collected until a line holding only a dot, or until the
                        // connection closes.
                        for (string l_d; (l_d = l_lector.ReadLine()) != null && l_d != "."; ) l_datos.AppendLine(l_d);
                        Datos = l_datos.ToString();
                    }
                    else if (l_orden == "QUIT") { l_escritor.WriteLine("221 adios"); return; }
                    // Every command except QUIT gets this reply, including unmatched ones such as
                    // the greeting, and it also answers the end of DATA.
                    l_escritor.WriteLine("250 vale");
                }
            }
        }

        static string Direccion(string p_linea)
        {
            int l_i = p_linea.IndexOf('<');
            return p_linea.Substring(l_i + 1, p_linea.IndexOf('>') - l_i - 1);
        }

        public void Esperar() { Assert.True(sesion.Wait(15000), "la sesión SMTP no terminó"); }

        public void Dispose() { escucha.Stop(); }
    }

    [Theory]
    [InlineData(PrioridadMensaje.Alta, "Importance: high")]
    [InlineData(PrioridadMensaje.Baja, "Importance: low")]
    public void Enviar_EntregaSobreCabecerasYAdjunto(PrioridadMensaje p_prioridad, string p_cabecera)
    {
        // A unique temporary name keeps parallel or repeated runs from sharing the attachment
        // file, which finally removes.
        string l_ruta = Path.Combine(Path.GetTempPath(), "albaran-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllText(l_ruta, "contenido del adjunto");
        try
        {
            using (var l_servidor = new ServidorSmtp(0))
            {
                new Mensaje(null, null, "127.0.0.1", l_servidor.Puerto)
                {
                    Remitente = "sga@dalrazo.test",
                    Destinatarios = new[] { "a@dalrazo.test" },
                    DestinatariosCopia = new[] { "c@dalrazo.test" },
                    DestinatariosOcultos = new[] { "o@dalrazo.test" },
                    Asunto = "Cambio de ubicacion",
                    Texto = "<p>Hecho</p>",
                    Adjuntos = new[] { new Adjunto(l_ruta, "albaran", "text/plain") },
                    Prioridad = p_prioridad,
                }.Enviar();
                l_servidor.Esperar();
                Assert.Equal("sga@dalrazo.test", l_servidor.Remitente);
                // Sorted because the test does not rely on the order in which RCPT commands
                // arrive.
                Assert.Equal(new[] { "a@dalrazo.test", "c@dalrazo.test", "o@dalrazo.test" }, l_servidor.Destinos.OrderBy(p => p));
                string l_datos = l_servidor.Datos;
                Assert.Contains("To: a@dalrazo.test", l_datos);
                Assert.Contains("Cc: c@dalrazo.test", l_datos);
                // The blind-copy address must reach the envelope, as checked above, but must not
                // appear anywhere in the transmitted headers or body.
                Assert.DoesNotContain("o@dalrazo.test", l_datos);
                Assert.Contains("Subject: Cambio de ubicacion", l_datos);
                Assert.Contains(p_cabecera, l_datos);
                Assert.Contains("filename=" + Path.GetFileName(l_ruta), l_datos);
                // The attachment is expected base64-encoded, so the test compares against the
                // encoding of the same ASCII text.
                Assert.Contains(Convert.ToBase64String(Encoding.ASCII.GetBytes("contenido del adjunto")), l_datos);
            }
        }
        finally { File.Delete(l_ruta); }
    }

    [Fact]
    public void PrioridadDesconocida_NoEnvia()
    {
        var l_mensaje = new Mensaje(null, null, "127.0.0.1", 1)
            { Remitente = "sga@dalrazo.test", Texto = "-", Prioridad = (PrioridadMensaje)9 };
        // 9 is not a named PrioridadMensaje value, and the test expects Enviar to reject it with
        // this exception.
        Assert.Throws<InvalidOperationException>(() => l_mensaje.Enviar());
    }

    [Fact]
    public void MensajePorDefecto_UsaElPuerto25DeLocalhost()
    {
        // Binding port 25 checks the defaults of the parameterless constructor, and it needs
        // permission to listen on that port.
        using (var l_servidor = new ServidorSmtp(25))
        {
            new Mensaje { Remitente = "sga@dalrazo.test", Destinatarios = new[] { "a@dalrazo.test" }, Texto = "-" }.Enviar();
            l_servidor.Esperar();
            Assert.Equal(new[] { "a@dalrazo.test" }, l_servidor.Destinos);
        }
    }
}
