/*
 * Reads accounting entries and their lines as DTOs. Each entry lookup adds a filter to
 * QueryLancamentos, runs it and hands the list to carregaPartidas. carregaPartidas loads the lines
 * of all those entries in one more query and attaches them to their entries. The freight methods
 * reach the same path through Lista by origin. Nothing is cached between calls, so each call reads
 * the database afresh.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Accounting entries as DTOs, each with its lines (debits first) and the name and code of each
    /// line's account.
    /// </summary>
    public class LancamentoContabilReader : BasicReader
    {
        /// <summary>
        /// Each use builds a fresh, unexecuted IQueryable, so callers can add Where, OrderBy and
        /// Take, and everything runs in the database at ToList. It carries no lines; Partidas is
        /// set only by carregaPartidas.
        /// </summary>
        private IQueryable<LancamentoContabilDTO> QueryLancamentos
        {
            get
            {
                return from lancamento in Db.GetTable<LancamentoContabilEntity>()
                       select new LancamentoContabilDTO
                       {
                           Id = lancamento.Id,
                           TimeStamp = lancamento.TimeStamp,
                           IdEmpresa = lancamento.IdEmpresa,
                           IdAnoAgricola = lancamento.IdAnoAgricola,
                           DataReferencia = lancamento.DataReferencia,
                           Historico = lancamento.Historico,
                           NumeroDocumento = lancamento.NumeroDocumento,
                           Origem = lancamento.Origem,
                           IdOrigem = lancamento.IdOrigem,
                           IsPrevisao = lancamento.IsPrevisao,
                           IsTransferenciaDeSaldo = lancamento.IsTransferenciaDeSaldo,
                           QuantidadeTotal = lancamento.QuantidadeTotal,
                           Valor = lancamento.Valor
                       };
            }
        }

        /// <summary>
        /// Null when there is no entry with this id.
        /// </summary>
        public LancamentoContabilDTO Consulta(int idLancamento)
        {
            // The lines are loaded only for the matching entry, if there is one.
            return carregaPartidas(QueryLancamentos.Where(l => l.Id == idLancamento).ToList()).FirstOrDefault();
        }

        /// <summary>
        /// The entry of the origin record (e.g. "ContasAPagar" and the payable's Id); null when it
        /// has none.
        /// </summary>
        public LancamentoContabilDTO Consulta(string origem, int idOrigem)
        {
            // When several entries share the origin, the lowest Id is taken, and only that entry
            // has its lines loaded.
            return carregaPartidas(QueryLancamentos.Where(l => l.Origem == origem && l.IdOrigem == idOrigem).OrderBy(l => l.Id).Take(1).ToList()).FirstOrDefault();
        }

        public List<LancamentoContabilDTO> Lista(IEnumerable<int> idsLancamentos)
        {
            // The ids are copied to a list so the caller's sequence is enumerated once and
            // Contains gets a concrete collection to send to the database. An empty sequence gives
            // an empty result with no lines query.
            var ids = idsLancamentos.ToList();
            return carregaPartidas(QueryLancamentos.Where(l => ids.Contains(l.Id)).OrderBy(l => l.Id).ToList());
        }

        /// <summary>
        /// Several entries may come back for one origin id; they are sorted by Id.
        /// </summary>
        public List<LancamentoContabilDTO> Lista(string origem, IEnumerable<int> idsOrigens)
        {
            var ids = idsOrigens.ToList();
            return carregaPartidas(QueryLancamentos.Where(l => l.Origem == origem && ids.Contains(l.IdOrigem)).OrderBy(l => l.Id).ToList());
        }

        /// <summary>
        /// The entry that closed the company's books for the year; null while the year is open.
        /// </summary>
        public LancamentoContabilDTO ConsultaLancamentoDeEncerramentoDeExercicio(int idAnoAgricola, int idEmpresa)
        {
            // For this origin, IdOrigem holds the company's Id rather than a record of another
            // table. If more than one entry matches, which one is returned is not fixed, as no
            // order is set.
            return carregaPartidas(QueryLancamentos.Where(l => l.Origem == "EncerramentoDeExercicio" && l.IdOrigem == idEmpresa && l.IdAnoAgricola == idAnoAgricola).ToList()).FirstOrDefault();
        }

        /// <summary>
        /// The distinct origins that have entries, in alphabetical order.
        /// </summary>
        public List<string> ListaOrigens()
        {
            return Db.GetTable<LancamentoContabilEntity>().Select(l => l.Origem).Distinct().OrderBy(o => o).ToList();
        }

        /// <summary>
        /// The entries booked for the freight that the payable was raised for (its Origem and
        /// IdOrigem); none when the payable has no origin record.
        /// </summary>
        public List<LancamentoContabilDTO> ListaLancamentosDeFretesDeCompra(ContaAPagar titulo)
        {
            return listaLancamentosDaOrigemDoTitulo("FreteDeCompra", titulo);
        }

        /// <summary>
        /// Same as ListaLancamentosDeFretesDeCompra, for the origin "FreteDeVenda".
        /// </summary>
        public List<LancamentoContabilDTO> ListaLancamentosDeFretesDeVenda(ContaAPagar titulo)
        {
            return listaLancamentosDaOrigemDoTitulo("FreteDeVenda", titulo);
        }

        /// <summary>
        /// Same as ListaLancamentosDeFretesDeCompra, for the origin "FreteDeGraos".
        /// </summary>
        public List<LancamentoContabilDTO> ListaLancamentosDeFretesDeGraos(ContaAPagar titulo)
        {
            return listaLancamentosDaOrigemDoTitulo("FreteDeGraos", titulo);
        }

        /// <summary>
        /// A payable without IdOrigem gives an empty list without querying, and a null payable
        /// throws NullReferenceException here.
        /// </summary>
        private List<LancamentoContabilDTO> listaLancamentosDaOrigemDoTitulo(string origem, ContaAPagar titulo)
        {
            if (!titulo.IdOrigem.HasValue) return new List<LancamentoContabilDTO>();
            return Lista(origem, new[] { titulo.IdOrigem.Value });
        }

        /// <summary>
        /// Reads the lines of all the entries in one query and hands each entry its own, debits
        /// first, in the order they were written.
        /// </summary>
        private List<LancamentoContabilDTO> carregaPartidas(List<LancamentoContabilDTO> lancamentos)
        {
            // The same empty list is returned and the lines query is skipped.
            if (!lancamentos.Any()) return lancamentos;

            var ids = lancamentos.Select(l => l.Id).ToList();
            // Lines whose account is not found are dropped by the inner join. The rows are
            // materialised first, because ExigeCentroDeCustos and ExigeUnidadeDeNegocios come from
            // a ContaContabilBO built in memory from the account's DRE group and agricultural
            // budget group.
            var partidas = (from partida in Db.GetTable<PartidaContabilEntity>()
                            join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
                            where ids.Contains(partida.IdLancamento)
                            orderby partida.Id
                            select new { partida, conta.Nome, conta.CodigoReduzido, conta.GrupoDoDRE, conta.GrupoDeOrcamentoAgricola })
                           .ToList()
                           .Select(p =>
                           {
                               var regras = new ContaContabilBO { GrupoDoDRE = p.GrupoDoDRE, GrupoDeOrcamentoAgricola = p.GrupoDeOrcamentoAgricola };
                               // Only the exact text "DEBITO" makes a debit; any other Natureza
                               // puts the value in ValorCredito.
                               var isDebito = p.partida.Natureza == "DEBITO";
                               return new LancamentoContabilDTO.Partida
                               {
                                   Id = p.partida.Id,
                                   TimeStamp = p.partida.TimeStamp,
                                   IdLancamento = p.partida.IdLancamento,
                                   IdContaContabil = p.partida.IdContaContabil,
                                   NomeDaContaContabil = p.Nome,
                                   CodigoReduzidoDaContaContabil = p.CodigoReduzido,
                                   ExigeCentroDeCustos = regras.ExigeCentroDeCustos,
                                   ExigeUnidadeDeNegocios = regras.ExigeUnidadeDeNegocios,
                                   Historico = p.partida.Historico,
                                   IdCentroDeCustos = p.partida.IdCentroDeCusto,
                                   IdUnidadeDeNegocios = p.partida.IdUnidadeDeNegocio,
                                   IdClienteFornecedor = p.partida.IdClienteFornecedor,
                                   IdImovelRural = p.partida.IdImovelRural,
                                   TipoDeVinculo = p.partida.TipoDeVinculo,
                                   IdVinculo = p.partida.IdVinculo,
                                   IsPrevisao = p.partida.IsPrevisao,
                                   Quantidade = p.partida.Quantidade,
                                   ValorDebito = isDebito ? p.partida.Valor : null,
                                   ValorCredito = isDebito ? null : p.partida.Valor
                               };
                           })
                           .ToLookup(p => p.IdLancamento);

            // Indexing the lookup with an Id that has no lines gives an empty sequence, so such an
            // entry gets an empty list rather than null.
            foreach (var lancamento in lancamentos)
            {
                var doLancamento = partidas[lancamento.Id].ToList();
                // Debits come first, then the rest, each group keeping Id order. Postings with Ids
                // 5 (credit), 6 (debit) and 7 (credit) come out as 6, 5, 7.
                lancamento.Partidas = new BindingList<LancamentoContabilDTO.Partida>(doLancamento.Where(p => p.ValorDebito.HasValue).Concat(doLancamento.Where(p => !p.ValorDebito.HasValue)).ToList());
            }
            return lancamentos;
        }
    }
}
