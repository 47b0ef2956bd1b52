// Starts the SMTP and Nuntec stand-ins outside the tests (README, "Stand-ins"), until the process is stopped:
// Stubs.exe <smtp port> <e-mail folder> <Nuntec address> <Nuntec user> <Nuntec password> [fuelings file]
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using Stubs.Nuntec;

namespace Stubs
{
    public static class Programa
    {
        public static void Main(string[] args)
        {
            var smtp = new SmtpServidor(int.Parse(args[0]), args[1]);
            var nuntec = new NuntecApiServer(args[2], args[3], args[4]);
            // The fuelings file is a List<NuntecApiServer.Abastecimento> as XmlSerializer writes it (stubs/abastecimentos.xml).
            if (args.Length > 5)
                using (var arquivo = File.OpenRead(args[5]))
                    foreach (var abastecimento in (List<NuntecApiServer.Abastecimento>)new XmlSerializer(typeof(List<NuntecApiServer.Abastecimento>)).Deserialize(arquivo))
                        nuntec.Registra(abastecimento);
            smtp.Inicia();
            nuntec.Start();
            Console.WriteLine("SMTP on 127.0.0.1:" + smtp.Porta + ", Nuntec on " + args[2]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
