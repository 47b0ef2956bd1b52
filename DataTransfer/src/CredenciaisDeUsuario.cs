/*
 * Holds the data for a login: database name, user name, password, and the client computer's name,
 * IP address and Windows user name. Valida checks that each of these is filled in.
 */
using System;
using System.Text;

namespace DataTransfer.DTO
{
    public class CredenciaisDeUsuario
    {
        public string NomeDoBancoDeDados { get; set; }
        public string NomeDoUsuario { get; set; }
        public string SenhaDoUsuario { get; set; }
        public string NomeDoComputadorCliente { get; set; }
        public string EnderecoIpDoComputadorCliente { get; set; }
        public string NomeDoUsuarioNoWindows { get; set; }

        public void Valida()
        {
            // Collects one line for each missing field instead of stopping at the first, then
            // throws a single Exception that carries all the lines; it returns normally when
            // nothing is missing. A value that is null or only spaces counts as missing, so a
            // blank user name and a blank password give a two-line message.
            var sb = new StringBuilder();
            if (this.NomeDoBancoDeDados == null || this.NomeDoBancoDeDados.Trim().Length == 0)
                sb.AppendLine("Nome do banco de dados não informado");
            if (this.NomeDoUsuario == null || this.NomeDoUsuario.Trim().Length == 0)
                sb.AppendLine("Nome do usuário não informado");
            if (this.SenhaDoUsuario == null || this.SenhaDoUsuario.Trim().Length == 0)
                sb.AppendLine("Senha do usuário não informada");
            if (this.NomeDoComputadorCliente == null || this.NomeDoComputadorCliente.Trim().Length == 0)
                sb.AppendLine("Nome do computador cliente não informado");
            if (this.EnderecoIpDoComputadorCliente == null || this.EnderecoIpDoComputadorCliente.Trim().Length == 0)
                sb.AppendLine("Endereço IP do computador cliente não informado");
            if (this.NomeDoUsuarioNoWindows == null || this.NomeDoUsuarioNoWindows.Trim().Length == 0)
                sb.AppendLine("Nome do usuário no Windows não informado");

            if (sb.Length > 0)
                throw new Exception(sb.ToString());
        }
    }
}
