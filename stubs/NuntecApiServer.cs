// Stand-in for the Nuntec fuel-management API: an HTTP server on this machine that answers GET fuelings.xml with the fuelings registered in it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Stubs.Nuntec
{
    /// <summary>
    /// Listens on a prefix such as "http://localhost:8790/" (the address that the Nuntec
    /// parameters' EnderecoDoServidor names) and serves "fuelings.xml?created_at=yyyy-MM-dd&amp;created_at_time=HH:mm:ss":
    /// every registered fueling created at or after that moment, oldest first, or "&lt;nil-classes/&gt;"
    /// when there is none. Requests without the configured basic-auth user and password get 401.
    /// </summary>
    public class NuntecApiServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<Abastecimento> abastecimentos = new List<Abastecimento>();
        private readonly string credenciais;
        private Thread thread;

        public NuntecApiServer(string prefixo, string usuario, string senha)
        {
            listener.Prefixes.Add(prefixo.EndsWith("/") ? prefixo : prefixo + "/");
            credenciais = Convert.ToBase64String(Encoding.UTF8.GetBytes(usuario + ":" + senha));
        }

        /// <summary>
        /// One fueling as the pump controller records it.
        /// </summary>
        public class Abastecimento
        {
            public int Id { get; set; }
            public decimal Odometer { get; set; }
            public decimal Hourmeter { get; set; }
            public DateTime CreatedAt { get; set; }
            public DateTime StartAt { get; set; }
            public string FuelId { get; set; }
            public decimal Amount { get; set; }
            public int OperatorId { get; set; }
            public int Station { get; set; }
            public int VehicleId { get; set; }
            public int OperationId { get; set; }
        }

        public void Registra(Abastecimento abastecimento)
        {
            lock (abastecimentos) abastecimentos.Add(abastecimento);
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(atende) { IsBackground = true };
            thread.Start();
        }

        public void Dispose()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }

        private void atende()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }

                try { responde(context); }
                catch (Exception e) { escreve(context.Response, 500, e.Message); }
            }
        }

        private void responde(HttpListenerContext context)
        {
            var autorizacao = context.Request.Headers["Authorization"];
            if (autorizacao == null || autorizacao.Trim() != "Basic " + credenciais)
            {
                context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"Nuntec\"");
                escreve(context.Response, 401, "HTTP Basic: Access denied.");
                return;
            }

            if (context.Request.HttpMethod != "GET" || !context.Request.Url.AbsolutePath.EndsWith("/fuelings.xml"))
            {
                escreve(context.Response, 404, "Not found");
                return;
            }

            var data = context.Request.QueryString["created_at"];
            var hora = context.Request.QueryString["created_at_time"] ?? "00:00:00";
            DateTime inicio;
            if (data == null || !DateTime.TryParseExact(data + " " + hora, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out inicio))
            {
                escreve(context.Response, 422, "created_at inválido");
                return;
            }

            List<Abastecimento> selecionados;
            lock (abastecimentos)
                selecionados = abastecimentos.Where(a => a.CreatedAt >= inicio).OrderBy(a => a.CreatedAt).ToList();

            if (!selecionados.Any())
            {
                escreve(context.Response, 200, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<nil-classes/>\n", "application/xml");
                return;
            }

            var xml = new XDocument(new XDeclaration("1.0", "UTF-8", null),
                new XElement("fuelings", new XAttribute("type", "array"),
                    selecionados.Select(a => new XElement("fueling",
                        new XElement("id", a.Id),
                        new XElement("odometer", a.Odometer.ToString(CultureInfo.InvariantCulture)),
                        new XElement("hourmeter", a.Hourmeter.ToString(CultureInfo.InvariantCulture)),
                        new XElement("created-at", a.CreatedAt.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)),
                        new XElement("start-at", a.StartAt.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)),
                        new XElement("pointing",
                            new XElement("fuel-id", a.FuelId),
                            new XElement("amount", a.Amount.ToString(CultureInfo.InvariantCulture))),
                        new XElement("operator-id", a.OperatorId),
                        new XElement("station", a.Station),
                        new XElement("vehicle-id", a.VehicleId),
                        new XElement("operation-id", a.OperationId)))));

            escreve(context.Response, 200, xml.Declaration + "\n" + xml.Root, "application/xml");
        }

        private static void escreve(HttpListenerResponse response, int status, string conteudo, string tipo = "text/plain")
        {
            var bytes = Encoding.UTF8.GetBytes(conteudo);
            response.StatusCode = status;
            response.ContentType = tipo + "; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }
    }
}
