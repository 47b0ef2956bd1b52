/*
 * Reads and deletes obligations together with their links to clients. Query projects the stored
 * obligations to ObrigacaoBO. Consulta and the list of recurring active ones run it and pass the
 * result to carregaClientes, which fills each obligation's ClientesVinculados from the link table
 * in one further query. Exclui queues the deletes of the links and the obligation and leaves
 * SubmitChanges to the caller.
 */
using Domain.entity;
using Domain.interfaces;
using Domain.Obrigacoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Obligations (tax and other deadlines), each with the customers it applies to. Deleting
    /// queues the writes for the caller's SubmitChanges.
    /// </summary>
    public class ObrigacaoRepository : RepositoryBase, IObrigacaoRepository
    {
        private IQueryable<ObrigacaoBO> Query
        {
            get
            {
                return from e in Db.GetTable<Obrigacao>()
                       select new ObrigacaoBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Nome = e.Nome,
                           Recorrente = e.Recorrente,
                           Periodicidade = e.Periodicidade,
                           DiaUtil = e.DiaUtil,
                           Dia = e.Dia,
                           MesInicial = e.MesInicial,
                           AnoInicial = e.AnoInicial,
                           AnteciparDiasNaoUteis = e.AnteciparDiasNaoUteis,
                           DocumentoObrigatorio = e.DocumentoObrigatorio,
                           Observacao = e.Observacao,
                           Ativo = e.Ativo,
                           Tipo = e.Tipo,
                           PrazoPorCliente = e.PrazoPorCliente,
                           AvisarCliente = e.AvisarCliente,
                           AvisarUsuario = e.AvisarUsuario,
                           DiasPrimeiroAviso = e.DiasPrimeiroAviso,
                           DiasSegundoAviso = e.DiasSegundoAviso,
                           AvisarClienteAposVencimento = e.AvisarClienteAposVencimento,
                           AvisarUsuarioAposVencimento = e.AvisarUsuarioAposVencimento,
                           IsIncluirSabados = e.IsIncluirSabados,
                           IsIncluirDomingos = e.IsIncluirDomingos
                       };
            }
        }

        /// <summary>
        /// Null when there is no such obligation.
        /// </summary>
        public ObrigacaoBO Consulta(int idObrigacao)
        {
            // Goes through a list so the same link loading serves both readers; with no match the
            // list is empty and FirstOrDefault returns null.
            return carregaClientes(Query.Where(o => o.Id == idObrigacao).ToList()).FirstOrDefault();
        }

        /// <summary>
        /// Deletes the obligation with its customer links.
        /// </summary>
        public void Exclui(int idObrigacao)
        {
            var clientes = Db.GetTable<ClienteObrigacao>();
            // Links are queued for delete alongside the obligation, so the caller's single
            // SubmitChanges removes both; an Id with no rows queues nothing.
            clientes.DeleteAllOnSubmit(clientes.Where(c => c.IdObrigacao == idObrigacao).ToList());
            var obrigacoes = Db.GetTable<Obrigacao>();
            obrigacoes.DeleteAllOnSubmit(obrigacoes.Where(o => o.Id == idObrigacao).ToList());
        }

        public List<ObrigacaoBO> ListaObrigacoesRecorrentesAtivas()
        {
            return carregaClientes(Query.Where(o => o.Recorrente && o.Ativo).OrderBy(o => o.Nome).ToList());
        }

        private List<ObrigacaoBO> carregaClientes(List<ObrigacaoBO> obrigacoes)
        {
            var ids = obrigacoes.Select(o => o.Id).ToList();
            // One query loads the links of all the given obligations, with Contains becoming an IN
            // list, ordered by link Id; ToLookup then groups them by obligation in memory. With
            // obligations 5 and 7 and links for 5, 5 and 7, obligation 5 gets two entries and 7
            // gets one, in link Id order.
            var clientes = Db.GetTable<ClienteObrigacao>().Where(c => ids.Contains(c.IdObrigacao)).OrderBy(c => c.Id).ToList().ToLookup(c => c.IdObrigacao);
            // A lookup returns an empty sequence for a missing key, so an obligation with no links
            // gets nothing added. Entries are appended to whatever ClientesVinculados already
            // holds.
            foreach (var obrigacao in obrigacoes)
                obrigacao.ClientesVinculados.AddRange(clientes[obrigacao.Id].Select(c => new ObrigacaoBO.ClienteVinculado
                {
                    Id = c.Id,
                    TimeStamp = c.TimeStamp,
                    IdObrigacao = c.IdObrigacao,
                    IdCliente = c.IdCliente,
                    IdUsuario = c.IdUsuario,
                    Dia = c.Dia,
                    MesInicial = c.MesInicial,
                    AnoInicial = c.AnoInicial,
                    Email = c.Email
                }));
            // Returns the same list and instances it was given, now with their links.
            return obrigacoes;
        }
    }
}
