// Stand-in for the outside SMTP server that Infra.Email.EmailSender sends through (the e-mail account's ServidorSMTP/Porta point at this machine); each message received is written as an .eml file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
    /// <summary>
    /// A small SMTP server on localhost: EHLO/HELO, AUTH PLAIN and LOGIN (any credentials),
    /// MAIL FROM, RCPT TO, DATA, RSET, NOOP and QUIT. It offers no TLS, so the account must have
    /// IsSslHabilitado off. Every message is saved in the folder as an .eml file, with the envelope
    /// sender and recipients in X-Envelope-From / X-Envelope-To lines before the message.
    /// </summary>
    public class SmtpServidor : IDisposable
    {
        private readonly TcpListener ouvinte;
        private readonly string pasta;
        private Thread laco;
        private volatile bool ativo;
        private int contador;

        /// <summary>
        /// Port 0 takes a free port; Porta tells which one after Inicia.
        /// </summary>
        public SmtpServidor(int porta, string pasta)
        {
            this.pasta = pasta;
            ouvinte = new TcpListener(IPAddress.Loopback, porta);
        }

        public int Porta => ((IPEndPoint)ouvinte.LocalEndpoint).Port;

        public void Inicia()
        {
            Directory.CreateDirectory(pasta);
            ouvinte.Start();
            ativo = true;
            laco = new Thread(Aceita) { IsBackground = true, Name = "SmtpServidor" };
            laco.Start();
        }

        public void Para()
        {
            ativo = false;
            ouvinte.Stop();
        }

        public void Dispose() => Para();

        private void Aceita()
        {
            while (ativo)
            {
                TcpClient cliente;
                try { cliente = ouvinte.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                new Thread(() => Atende(cliente)) { IsBackground = true }.Start();
            }
        }

        private void Atende(TcpClient cliente)
        {
            using (cliente)
            using (var fluxo = cliente.GetStream())
            {
                // This reader decodes any byte above 127 as '?', so an 8-bit message body is saved
                // changed even though EHLO offers 8BITMIME; a standard SMTP server that offers
                // 8BITMIME keeps those bytes as sent.
                var leitor = new StreamReader(fluxo, Encoding.ASCII);
                var escritor = new StreamWriter(fluxo, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                string remetente = null;
                var destinatarios = new List<string>();
                escritor.WriteLine("220 localhost SMTP stand-in");
                string linha;
                while ((linha = leitor.ReadLine()) != null)
                {
                    string comando = linha.Length >= 4 ? linha.Substring(0, 4).ToUpperInvariant() : linha.ToUpperInvariant();
                    switch (comando)
                    {
                        case "EHLO":
                            escritor.WriteLine("250-localhost");
                            escritor.WriteLine("250-AUTH PLAIN LOGIN");
                            escritor.WriteLine("250 8BITMIME");
                            break;
                        case "HELO":
                            escritor.WriteLine("250 localhost");
                            break;
                        case "AUTH":
                            var partes = linha.Split(' ');
                            if (partes.Length > 1 && partes[1].ToUpperInvariant() == "LOGIN")
                            {
                                if (partes.Length < 3) { escritor.WriteLine("334 VXNlcm5hbWU6"); leitor.ReadLine(); }
                                escritor.WriteLine("334 UGFzc3dvcmQ6");
                                leitor.ReadLine();
                            }
                            else if (partes.Length == 2)
                            {
                                // Any mechanism other than LOGIN either reaches this prompt or
                                // goes straight to 235, so an unknown one such as "AUTH CRAM-MD5"
                                // also succeeds here; a standard server answers 504 for a
                                // mechanism it does not support.
                                escritor.WriteLine("334 ");
                                leitor.ReadLine();
                            }
                            escritor.WriteLine("235 2.7.0 Authentication successful");
                            break;
                        case "MAIL":
                            remetente = Endereco(linha);
                            destinatarios.Clear();
                            escritor.WriteLine("250 OK");
                            break;
                        case "RCPT":
                            // RCPT is accepted even before MAIL, where a standard server answers
                            // 503 for the bad order; such a recipient is dropped by the next MAIL,
                            // which clears the list.
                            destinatarios.Add(Endereco(linha));
                            escritor.WriteLine("250 OK");
                            break;
                        case "DATA":
                            if (remetente == null || destinatarios.Count == 0) { escritor.WriteLine("503 MAIL and RCPT first"); break; }
                            escritor.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                            var mensagem = new StringBuilder();
                            while ((linha = leitor.ReadLine()) != null && linha != ".")
                                mensagem.Append(linha.StartsWith("..") ? linha.Substring(1) : linha).Append("\r\n");
                            Salva(remetente, destinatarios, mensagem.ToString());
                            remetente = null;
                            destinatarios.Clear();
                            escritor.WriteLine("250 OK queued");
                            break;
                        case "RSET":
                            remetente = null;
                            destinatarios.Clear();
                            escritor.WriteLine("250 OK");
                            break;
                        case "NOOP":
                            escritor.WriteLine("250 OK");
                            break;
                        case "QUIT":
                            escritor.WriteLine("221 Bye");
                            return;
                        default:
                            escritor.WriteLine("502 Command not implemented");
                            break;
                    }
                }
            }
        }

        private static string Endereco(string linha)
        {
            int inicio = linha.IndexOf('<'), fim = linha.IndexOf('>');
            return inicio >= 0 && fim > inicio ? linha.Substring(inicio + 1, fim - inicio - 1) : linha.Substring(linha.IndexOf(':') + 1).Trim();
        }

        private void Salva(string remetente, List<string> destinatarios, string mensagem)
        {
            var nome = string.Format("{0:yyyyMMddHHmmssfff}-{1}.eml", DateTime.Now, Interlocked.Increment(ref contador));
            var texto = "X-Envelope-From: " + remetente + "\r\nX-Envelope-To: " + string.Join(", ", destinatarios) + "\r\n" + mensagem;
            File.WriteAllText(Path.Combine(pasta, nome), texto, Encoding.ASCII);
        }
    }
}
