/*
 * A plain data holder for one user's access session: session identifier, last-access time, login
 * count, database name, the UsuarioDTO and client machine details. It carries no behavior.
 */
using DataTransfer.DTO;
using System;

namespace Domain.dto
{
   /// <summary>
   /// Classe que representa uma sessão de acesso de um usuário.
   /// </summary>
   public class Session
   {
      public string SessionId                    { get; set; }

      public DateTime DataEHoraDoUltimoAcesso    { get; set; }

      public int NumeroDeLogins                  { get; set; }

      public string NomeDoBancoDeDados           { get; set; }

      public UsuarioDTO Usuario                  { get; set; }

      public string NomeDoComputadorCliente      { get; set; }

      public string EnderecoIpDoComputadorCliente { get; set; }

      public string NomeDoUsuarioNoWindows        { get; set; }
   }
}
