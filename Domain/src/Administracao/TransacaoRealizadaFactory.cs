/*
 * Builds records of a performed transaction, stamping DataEHora with DateTime.Now (local time) and
 * taking the screen and transaction names from the caller. The overloads differ in where the user,
 * address and machine name come from: a Session, a CredenciaisDeUsuario, or a bare user name with
 * empty address and machine. Elapsed time becomes a DateTime whose time of day is the duration,
 * and overloads without a duration use DateTime.Today. All return a DTO except CriaTransacao,
 * which returns the business object.
 */
using DataTransfer.DTO;
using Domain.dto;
using System;

namespace Domain.Administracao
{
    public class TransacaoRealizadaFactory
    {
        /// <summary>
        /// session and session.Usuario must be non-null, or NullReferenceException is thrown.
        /// IdOrigem and Descricao keep their defaults.
        /// </summary>
        public TransacaoRealizadaDTO Cria(Session session, String nomeDaTela, String nomeDaTransacao, TimeSpan duracao)
        {
            return new TransacaoRealizadaDTO
            {
                DataEHora = DateTime.Now,
                Tela = nomeDaTela,
                Transacao = nomeDaTransacao,
                Ip = session.EnderecoIpDoComputadorCliente,
                NomeDoComputador = session.NomeDoComputadorCliente,
                NomeDoUsuario = session.Usuario.Nome,
                Duracao = Convert.ToDateTime(duracao.ToString())
            };
        }

        public TransacaoRealizadaDTO Cria(Session session, String nomeDaTela, String nomeDaTransacao, TimeSpan duracao, String descricao)
        {
            return new TransacaoRealizadaDTO
            {
                DataEHora = DateTime.Now,
                Tela = nomeDaTela,
                Transacao = nomeDaTransacao,
                Ip = session.EnderecoIpDoComputadorCliente,
                NomeDoComputador = session.NomeDoComputadorCliente,
                NomeDoUsuario = session.Usuario.Nome,
                Duracao = Convert.ToDateTime(duracao.ToString()),
                Descricao = descricao
            };
        }

        /// <summary>
        /// Same as the first overload plus IdOrigem. It is a non-nullable int here, so IdOrigem is
        /// always set.
        /// </summary>
        public TransacaoRealizadaDTO Cria(Session session, String nomeDaTela, String nomeDaTransacao, Int32 idOrigem, TimeSpan duracao)
        {
            return new TransacaoRealizadaDTO
            {
                DataEHora = DateTime.Now,
                Tela = nomeDaTela,
                Transacao = nomeDaTransacao,
                Ip = session.EnderecoIpDoComputadorCliente,
                NomeDoComputador = session.NomeDoComputadorCliente,
                NomeDoUsuario = session.Usuario.Nome,
                IdOrigem = idOrigem,
                Duracao = Convert.ToDateTime(duracao.ToString())
            };
        }

        public TransacaoRealizadaDTO Cria(Session session, String nomeDaTela, String nomeDaTransacao, Int32 idOrigem, TimeSpan duracao, String descricao)
        {
            return new TransacaoRealizadaDTO
            {
                DataEHora = DateTime.Now,
                Tela = nomeDaTela,
                Transacao = nomeDaTransacao,
                Ip = session.EnderecoIpDoComputadorCliente,
                NomeDoComputador = session.NomeDoComputadorCliente,
                NomeDoUsuario = session.Usuario.Nome,
                IdOrigem = idOrigem,
                Duracao = Convert.ToDateTime(duracao.ToString()),
                Descricao = descricao
            };
        }

        /// <summary>
        /// Cria a transação a partir das credenciais do usuário.
        /// </summary>
        public TransacaoRealizadaDTO Cria(CredenciaisDeUsuario credenciais, String nomeDaTela, String nomeDaTransacao, TimeSpan duracao, String descricao)
        {
            // Unlike the Session overloads, the user name comes straight from the credentials
            // rather than from a loaded user object, and no IdOrigem is set.
            return new TransacaoRealizadaDTO
            {
                DataEHora = DateTime.Now,
                Tela = nomeDaTela,
                Transacao = nomeDaTransacao,
                Ip = credenciais.EnderecoIpDoComputadorCliente,
                NomeDoComputador = credenciais.NomeDoComputadorCliente,
                NomeDoUsuario = credenciais.NomeDoUsuario,
                Duracao = Convert.ToDateTime(duracao.ToString()),
                Descricao = descricao
            };
        }

        /// <summary>
        /// With no Session or credentials there is no client address or machine name, so both are
        /// empty strings rather than null. Duracao is DateTime.Today, midnight, which in this
        /// encoding means a zero duration.
        /// </summary>
        public TransacaoRealizadaDTO Cria(String nomeDoUsuario, String nomeDaTela, String nomeDaTransacao, Int32 idOrigem, String descricao)
        {
            return new TransacaoRealizadaDTO
            {
                DataEHora = DateTime.Now,
                Tela = nomeDaTela,
                Transacao = nomeDaTransacao,
                Ip = String.Empty,
                NomeDoComputador = String.Empty,
                NomeDoUsuario = nomeDoUsuario,
                IdOrigem = idOrigem,
                Duracao = DateTime.Today,
                Descricao = descricao
            };
        }

        /// <summary>
        /// Same as the overload above, but with a real duration converted through the TimeSpan's
        /// text.
        /// </summary>
        public TransacaoRealizadaDTO Cria(String nomeDoUsuario, String nomeDaTela, String nomeDaTransacao, Int32 idOrigem, TimeSpan duracao, String descricao)
        {
            return new TransacaoRealizadaDTO
            {
                DataEHora = DateTime.Now,
                Duracao = Convert.ToDateTime(duracao.ToString()),
                Tela = nomeDaTela,
                Transacao = nomeDaTransacao,
                Ip = String.Empty,
                NomeDoComputador = String.Empty,
                NomeDoUsuario = nomeDoUsuario,
                IdOrigem = idOrigem,
                Descricao = descricao
            };
        }

        /// <summary>
        /// Mirrors the five-argument name-based Cria but returns a TransacaoRealizadaBO. Id and
        /// Repositorio are not set here.
        /// </summary>
        public TransacaoRealizadaBO CriaTransacao(String nomeDoUsuario, String nomeDaTela, String nomeDaTransacao, Int32 idOrigem, String descricao)
        {
            return new TransacaoRealizadaBO
            {
                DataEHora = DateTime.Now,
                Tela = nomeDaTela,
                Transacao = nomeDaTransacao,
                Ip = String.Empty,
                NomeDoComputador = String.Empty,
                NomeDoUsuario = nomeDoUsuario,
                IdOrigem = idOrigem,
                Duracao = DateTime.Today,
                Descricao = descricao
            };
        }
    }
}
