/*
 * Checks at most once per 24 hours whether a newer build of this assembly is published and, if so,
 * downloads its installer and hands it to a batch script. Executa applies its gates in order: time
 * elapsed since the last check, active sessions, session cleanup, then the remote version read and
 * comparison. It ends with an asynchronous download whose completion handler reads the msiPath and
 * logPath fields set just before it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using BusinessObjects.Properties;
using DataAccess.Context;

namespace BusinessObjects.service
{
    public class AtualizadorDeVersao
    {
        private static readonly TimeSpan frequencia = new TimeSpan(24, 00, 00);
        /// <summary>
        /// Starts one full period in the past, so the first call passes the gate: at 10:00 the
        /// elapsed time is exactly 24h, which is not below frequencia.
        /// </summary>
        private static DateTime ultimaVerificacao = DateTime.Now.Subtract(frequencia);

        private string msiPath;
        private string logPath;

        public void Executa(Object stateInfo)
        {
            try
            {
                var tempoDesdeUltimaVerificacao = DateTime.Now.Subtract(ultimaVerificacao);
                if (tempoDesdeUltimaVerificacao < frequencia)
                {
                    LoggerWriter.Write($"Última verificação de versão: {ultimaVerificacao:dd/MM/yyyy HH:mm:ss}");
                    LoggerWriter.Write($"Tempo decorrido (s): {tempoDesdeUltimaVerificacao}");
                    return;
                }

                var tempoInativo = new TimeSpan(1, 00, 00);
                // Sessions are counted against a one-hour inactivity window, and any count above
                // zero postpones the whole update.
                int numeroDeSessoesAtivas = SessionController.ActiveSessionsCount(tempoInativo);
                if (numeroDeSessoesAtivas > 0)
                {
                    LoggerWriter.Write($"Há {numeroDeSessoesAtivas} sessões ativas.");
                    return;
                }

                SessionController.RemoveAllSessions();

                string url = Settings.Default.EnderecoDownload + "/.versao.txt";
                LoggerWriter.Write("Recuperando o número da versão de: " + url);
                string versaoAtualizada = new WebClient().DownloadString(url);

                // Version.Parse throws on text that is not a version; the catch below logs the
                // message and the call ends.
                Version novaVersao = Version.Parse(versaoAtualizada.Trim());

                Version versaoBusinessObject = Assembly.GetExecutingAssembly().GetName().Version;
                string versaoServidor = versaoBusinessObject.ToString().Trim();
                // Equal versions also stop here, so only a strictly newer published version gets
                // installed.
                if (novaVersao <= versaoBusinessObject)
                {
                    LoggerWriter.Write("Versão em execução: " + versaoServidor);
                    LoggerWriter.Write("Versão disponível: " + versaoAtualizada);
                    return;
                }

                WebClient c = new WebClient();
                // Chooses the installer by the pointer size of the running process: 8 bytes
                // selects the servidor/64bits folder and a file name containing 64_ followed by
                // the downloaded version text.
                var bits = IntPtr.Size == 8 ? "64" : "32";
                string msiName = Settings.Default.NomeDoInstalador + bits + "_" + versaoAtualizada + ".msi";
                string downloadUrl = Settings.Default.EnderecoDownload + "/servidor/" + bits + "bits/" + msiName;
                msiPath = Path.GetTempPath() + msiName;
                logPath = Path.GetTempPath() + msiName.Replace(".msi", ".log");

                LoggerWriter.Write("Baixando " + downloadUrl + " para " + Path.GetTempPath() + msiName);
                c.DownloadFileCompleted += webClient_DownloadFileCompleted;
                c.DownloadFileAsync(new Uri(downloadUrl), msiPath);
                // Set only once a download has started; every earlier return leaves it unchanged,
                // so the next call checks again.
                ultimaVerificacao = DateTime.Now;
            }
            catch (Exception e)
            {
                LoggerWriter.Write("Falha ao atualizar versão: " + e.Message);
            }
        }

        private void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled || e.Error != null)
            {
                LoggerWriter.Write("Falha ao baixar o instalador: " + (e.Error != null ? e.Error.Message : "cancelado"));
                return;
            }
            // The installer path and log path go to AtualizaVersao.bat in the application base
            // directory as two space-separated arguments.
            string arguments = msiPath + " " + logPath;
            LoggerWriter.Write("Iniciando script: " + arguments);
            Process.Start(getBatFilePath(), arguments);
        }

        private string getBatFilePath()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            if (!path.EndsWith("\\")) path += "\\";
            path += "AtualizaVersao.bat";
            return path;
        }
    }
}
