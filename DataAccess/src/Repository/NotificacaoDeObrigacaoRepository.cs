/*
 * Reads and records the warnings sent about obligations falling due. Query builds one send-date
 * window with left joins to client and user names, ordered by send time and then Id. The three
 * list methods reuse it, two of them adding a filter on whether a user is set, so each filter runs
 * in the database before ToList. Inclui writes a batch with one SubmitChanges and hands the
 * resulting Ids back to the DTOs.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Warnings sent about obligations falling due: to the client (no user) or to the user in
    /// charge.
    /// </summary>
    public class NotificacaoDeObrigacaoRepository : RepositoryBase
    {
        private IQueryable<NotificacaoDeObrigacaoDTO> Query(DateTime dataInicial, DateTime dataFinal)
        {
            // The upper bound is midnight at the start of the day after dataFinal and is compared
            // with <, so the whole final day counts whatever its time part: a dataFinal of 15:30
            // still takes a warning sent at 23:59 that day. dataInicial keeps its time part as
            // given.
            var limite = dataFinal.Date.AddDays(1);
            // Both joins are left joins through DefaultIfEmpty, so a warning with no matching
            // client or user is still returned, with that name null.
            return from notificacao in Db.GetTable<NotificacaoDeObrigacaoEntity>()
                   where notificacao.DataEnvio >= dataInicial && notificacao.DataEnvio < limite
                   join cliente in Db.GetTable<ClienteFornecedorEntity>() on notificacao.IdCliente equals cliente.Id into clientes
                   from cliente in clientes.DefaultIfEmpty()
                   join usuario in Db.GetTable<UsuarioEntity>() on notificacao.IdUsuario equals usuario.Id into usuarios
                   from usuario in usuarios.DefaultIfEmpty()
                   orderby notificacao.DataEnvio, notificacao.Id
                   select new NotificacaoDeObrigacaoDTO
                   {
                       Id = notificacao.Id,
                       DataEnvio = notificacao.DataEnvio,
                       DataVencimento = notificacao.DataVencimento,
                       IdObrigacao = notificacao.IdObrigacao,
                       IdCliente = notificacao.IdCliente,
                       IdUsuario = notificacao.IdUsuario,
                       NumeroDoAviso = notificacao.NumeroDoAviso,
                       NomeDaObrigacao = notificacao.NomeDaObrigacao,
                       NomeDoCliente = cliente.Nome,
                       NomeDoUsuario = usuario.Nome,
                       Destinatarios = notificacao.Destinatarios,
                       Observacao = notificacao.Observacao
                   };
        }

        /// <summary>
        /// Every warning sent from dataInicial to the end of dataFinal.
        /// </summary>
        public List<NotificacaoDeObrigacaoDTO> ListaNotificacoes(DateTime dataInicial, DateTime dataFinal)
        {
            return Query(dataInicial, dataFinal).ToList();
        }

        public List<NotificacaoDeObrigacaoDTO> ListaNotificacoesDeClientes(DateTime dataInicial, DateTime dataFinal)
        {
            // Client warnings are the ones with no user. The Where is added to the IQueryable, so
            // it becomes part of the SQL rather than filtering in memory.
            return Query(dataInicial, dataFinal).Where(n => n.IdUsuario == null).ToList();
        }

        public List<NotificacaoDeObrigacaoDTO> ListaNotificacoesDeUsuarios(DateTime dataInicial, DateTime dataFinal)
        {
            return Query(dataInicial, dataFinal).Where(n => n.IdUsuario != null).ToList();
        }

        /// <summary>
        /// Inserts the warnings and writes at once.
        /// </summary>
        public void Inclui(IEnumerable<NotificacaoDeObrigacaoDTO> notificacoes)
        {
            // ToList ties each DTO to the single entity built for it. Left deferred, every
            // enumeration would build fresh entities, and the Ids copied back would come from
            // objects that were never inserted.
            var pares = notificacoes.Select(n => new
            {
                dto = n,
                entity = new NotificacaoDeObrigacaoEntity
                {
                    DataEnvio = n.DataEnvio,
                    DataVencimento = n.DataVencimento,
                    IdObrigacao = n.IdObrigacao,
                    IdCliente = n.IdCliente,
                    IdUsuario = n.IdUsuario,
                    NumeroDoAviso = n.NumeroDoAviso,
                    NomeDaObrigacao = n.NomeDaObrigacao,
                    Destinatarios = n.Destinatarios,
                    Observacao = n.Observacao
                }
            }).ToList();
            Db.GetTable<NotificacaoDeObrigacaoEntity>().InsertAllOnSubmit(pares.Select(p => p.entity));
            Db.SubmitChanges();
            foreach (var par in pares) par.dto.Id = par.entity.Id;
        }
    }
}
