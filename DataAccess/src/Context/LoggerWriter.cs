using System;
using System.IO;

namespace DataAccess.Context
{
    /// <summary>
    /// The service's log: each Write appends a dated line to the file given to Init (to the
    /// console before Init).
    /// </summary>
    public static class LoggerWriter
    {
        private static readonly object trava = new object();
        private static string arquivo;

        public static void Init(string caminho)
        {
            arquivo = caminho;
        }

        public static void Write(string mensagem)
        {
            var linha = string.Format("{0:dd/MM/yyyy HH:mm:ss} {1}", DateTime.Now, mensagem);
            lock (trava)
            {
                if (arquivo == null)
                    Console.WriteLine(linha);
                else
                    File.AppendAllText(arquivo, linha + Environment.NewLine);
            }
        }
    }
}
