/*
 * Reads scheduled obligations from the ObrigacaoAgendadaDBView view, joined to their client and,
 * when present, to their user. Most methods filter one shared query, QueryObrigacoes, which turns
 * each row into an ObrigacaoAgendadaDTO carrying the client's name and either its CNPJ or its CPF.
 * The two notification lists narrow that query to open rows of obligations that are active and set
 * to warn the client or the user. The period listing builds its own query so it can add the user's
 * manager, and the monthly summary groups the scheduled obligation table directly. No state is
 * kept between calls, so each method runs its own queries.
 */
using DataAccess.DBView;
using DataAccess.Entity;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class ObrigacoesAgendadasReader : BasicReader
    {
        /// <summary>
        /// Status text that marks a scheduled obligation as still open. The notification lists and
        /// the monthly open count compare Situacao with it.
        /// </summary>
        private const string EmAberto = "Em aberto";

        /// <summary>
        /// The open scheduled obligations of active obligations that warn the client.
        /// </summary>
        public List<ObrigacaoAgendadaDTO> ListaObrigacoesParaNotificacaoDeClientes()
        {
            // This stays an unexecuted query, so the Contains below is sent as a subquery in the
            // same database call. The ids are cast to int? so that this set has the element type
            // compared with IdObrigacao.
            var obrigacoes = Db.GetTable<Obrigacao>().Where(o => o.Ativo && o.AvisarCliente).Select(o => (int?)o.Id);
            return QueryObrigacoes.Where(o => o.Situacao == EmAberto && obrigacoes.Contains(o.IdObrigacao)).ToList();
        }

        /// <summary>
        /// The open scheduled obligations with a user in charge, of active obligations that warn
        /// the user.
        /// </summary>
        public List<ObrigacaoAgendadaDTO> ListaObrigacoesParaNotificacaoDeUsuarios()
        {
            // Same set as for clients, but it uses the AvisarUsuario flag. Rows whose IdUsuario is
            // null are then dropped, because there is no user to warn.
            var obrigacoes = Db.GetTable<Obrigacao>().Where(o => o.Ativo && o.AvisarUsuario).Select(o => (int?)o.Id);
            return QueryObrigacoes.Where(o => o.Situacao == EmAberto && o.IdUsuario != null && obrigacoes.Contains(o.IdObrigacao)).ToList();
        }

        public List<ObrigacaoAgendadaDTO> ListaObrigacoesAgendadas(IEnumerable<int> idsObrigacoesAgendadas)
        {
            // The ids are copied to a list, so the input is read only once and Contains becomes a
            // set test in the query. With no ids the result is an empty list.
            var ids = idsObrigacoesAgendadas.ToList();
            return QueryObrigacoes.Where(o => ids.Contains(o.Id)).ToList();
        }

        /// <summary>
        /// The obligations scheduled in the period, of one user in charge when given, by date and
        /// client, with the user's manager.
        /// </summary>
        public List<ObrigacaoAgendadaProxy> ListaObrigacoesAgendadas(DateTime dataInicial, DateTime dataFinal, int? idUsuario)
        {
            // The period is whole days. It starts at midnight of dataInicial and ends before the
            // midnight after dataFinal, so rows at any hour of the last day count. For example,
            // days 1 to 31 of a month give DataAgendada >= day 1 00:00 and < day 1 of the next
            // month.
            var inicio = dataInicial.Date;
            var fimExclusivo = dataFinal.Date.AddDays(1);
            // The joins to the user and the manager are left joins, so an obligation with no user,
            // or a user with no manager, still appears with null names. The client join is inner,
            // so a row whose client is missing is dropped. A null idUsuario keeps every user.
            var query = from obrigacao in Db.GetTable<ObrigacaoAgendadaDBView>()
                        join cliente in Db.GetTable<ClienteFornecedorEntity>() on obrigacao.IdCliente equals cliente.Id
                        join usuario in Db.GetTable<UsuarioEntity>() on obrigacao.IdUsuario equals usuario.Id into usuarios
                        from usuario in usuarios.DefaultIfEmpty()
                        join gestor in Db.GetTable<UsuarioEntity>() on usuario.IdUsuarioGestor equals gestor.Id into gestores
                        from gestor in gestores.DefaultIfEmpty()
                        where obrigacao.DataAgendada >= inicio && obrigacao.DataAgendada < fimExclusivo &&
                              (idUsuario == null || obrigacao.IdUsuario == idUsuario)
                        orderby obrigacao.DataAgendada, cliente.Nome
                        select new ObrigacaoAgendadaProxy
                        {
                            Id = obrigacao.Id,
                            DataAgendada = obrigacao.DataAgendada,
                            Nome = obrigacao.Nome,
                            Situacao = obrigacao.Situacao,
                            NumeroDocumento = obrigacao.NumeroDocumento,
                            DataDaUltimaAtualizacao = obrigacao.DataDaUltimaAtualizacao,
                            TipoDeObrigacao = obrigacao.TipoDeObrigacao,
                            NomeDoCliente = cliente.Nome,
                            CnpjCpfDoCliente = cliente.Juridica ? cliente.Cnpj : cliente.Cpf,
                            IdUsuario = obrigacao.IdUsuario,
                            NomeDoUsuario = usuario.Nome,
                            NomeDoUsuarioGestor = gestor.Nome
                        };
            return query.ToList();
        }

        /// <summary>
        /// One line per month of the schedule: how many obligations and how many still open.
        /// </summary>
        public List<ResumoDeObrigacoesAgendadasDTO> ListaResumos()
        {
            // Groups the scheduled obligations by the year and month of DataAgendada. Each group
            // counts all of its rows, and separately the rows whose Situacao equals EmAberto.
            var resumos = from obrigacao in Db.GetTable<ObrigacaoAgendadaEntity>()
                          group obrigacao by new { obrigacao.DataAgendada.Year, obrigacao.DataAgendada.Month } into g
                          select new ResumoDeObrigacoesAgendadasDTO
                          {
                              Ano = g.Key.Year,
                              Mes = g.Key.Month,
                              QuantidadeDeObrigacoes = g.Count(),
                              QuantidadeEmAberto = g.Count(o => o.Situacao == EmAberto)
                          };
            // The sort runs in memory after the grouped query has executed. A later year always
            // comes first, and within a year month 12 comes before month 1.
            return resumos.ToList().OrderByDescending(r => r.Ano).ThenByDescending(r => r.Mes).ToList();
        }

        /// <summary>
        /// Null when there is no such scheduled obligation.
        /// </summary>
        public ObrigacaoAgendadaDTO ConsultaObrigacaoAgendada(int idObrigacaoAgendada)
        {
            // Uses the same joins as the lists. It returns null when no row has this id.
            return QueryObrigacoes.FirstOrDefault(o => o.Id == idObrigacaoAgendada);
        }

        /// <summary>
        /// Scheduled obligations with their client's name and document and their user's name.
        /// </summary>
        IQueryable<ObrigacaoAgendadaDTO> QueryObrigacoes
        {
            get
            {
                // The client join is inner and the user join is left, so NomeDoUsuario is null
                // when the row has no user. The client's document is its Cnpj when Juridica is set
                // and its Cpf otherwise. The result is left as IQueryable, so callers' filters run
                // in the database.
                return from obrigacao in Db.GetTable<ObrigacaoAgendadaDBView>()
                       join cliente in Db.GetTable<ClienteFornecedorEntity>() on obrigacao.IdCliente equals cliente.Id
                       join usuario in Db.GetTable<UsuarioEntity>() on obrigacao.IdUsuario equals usuario.Id into usuarios
                       from usuario in usuarios.DefaultIfEmpty()
                       select new ObrigacaoAgendadaDTO
                       {
                           Id = obrigacao.Id,
                           IdCliente = obrigacao.IdCliente,
                           IdObrigacao = obrigacao.IdObrigacao,
                           IdUsuario = obrigacao.IdUsuario,
                           DataAgendada = obrigacao.DataAgendada,
                           Nome = obrigacao.Nome,
                           Situacao = obrigacao.Situacao,
                           NumeroDocumento = obrigacao.NumeroDocumento,
                           DataDaUltimaAtualizacao = obrigacao.DataDaUltimaAtualizacao,
                           Observacao = obrigacao.Observacao,
                           TipoDeObrigacao = obrigacao.TipoDeObrigacao,
                           NomeDoCliente = cliente.Nome,
                           CnpjCpfDoCliente = cliente.Juridica ? cliente.Cnpj : cliente.Cpf,
                           NomeDoUsuario = usuario.Nome,
                           DocumentoObrigatorio = obrigacao.DocumentoObrigatorio
                       };
            }
        }
    }
}
