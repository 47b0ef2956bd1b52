/*
 * Builds flat summary rows of field work orders for selection lists. Each public method only
 * composes a filter over the order table and hands it to Lista. Lista runs that filter joined with
 * farm, crop and operation, then loads plot codes and operator names for the returned order ids in
 * two further queries. Those results are grouped by order id and joined into comma-separated text
 * on each row, so every call costs three round trips whatever the number of orders.
 */
using DataAccess.Entity;
using DataTransfer.Proxy;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the field work orders for selection lists, with their plot codes and operators.
    /// </summary>
    public class OrdemDeServicoProxyReader : BasicReader
    {
        /// <summary>
        /// The orders of one agricultural year, harvest, farm, crop and operation, by number.
        /// </summary>
        public List<OrdemDeServicoProxy> ListaOrdens(int idAnoAgricola, string safra, int idFazenda, int idCultura, int idOperacao)
        {
            // All five criteria must match together, and the harvest is compared as exact text.
            return Lista(Db.GetTable<OrdemDeServicoEntity>().Where(ordem => ordem.IdAnoAgricola == idAnoAgricola && ordem.Safra == safra && ordem.IdFazenda == idFazenda
                             && ordem.IdCultura == idCultura && ordem.IdOperacaoAgricola == idOperacao));
        }

        /// <summary>
        /// The orders still open that have inputs and no material requisition linked to them.
        /// </summary>
        public List<OrdemDeServicoProxy> ListaOrdensSemRequisicao()
        {
            // Both id projections stay as unexecuted queries, so the Contains calls below are
            // composed into the single order query rather than loading every id into memory first.
            var comRequisicao = Db.GetTable<OrdemDeRequisicaoDeMaterialEntity>().Select(o => o.IdOrdemDeServico);
            var comInsumos = Db.GetTable<InsumoDeOrdemDeServicoEntity>().Select(i => i.IdOrdemDeServico);
            // An order qualifies only when it is open, its own requisition column is empty, no
            // requisition row points back at it, and it has at least one input row; an open order
            // without inputs is left out.
            return Lista(Db.GetTable<OrdemDeServicoEntity>().Where(ordem => ordem.Situacao == "Em Aberto" && ordem.IdRequisicaoDeMaterial == null
                && comInsumos.Contains(ordem.Id) && !comRequisicao.Contains(ordem.Id)));
        }

        /// <summary>
        /// The caller's query decides which orders appear; this method fixes their order by number
        /// and adds the names, plot codes and operators.
        /// </summary>
        private List<OrdemDeServicoProxy> Lista(IQueryable<OrdemDeServicoEntity> query)
        {
            // Left joins keep orders whose farm, crop or operation row is missing, with null names
            // for the missing parts.
            var ordens = (from ordem in query
                          join fazenda in Db.GetTable<Fazenda>() on ordem.IdFazenda equals fazenda.Id into fazendas
                          from fazenda in fazendas.DefaultIfEmpty()
                          join cultura in Db.GetTable<CulturaEntity>() on ordem.IdCultura equals cultura.Id into culturas
                          from cultura in culturas.DefaultIfEmpty()
                          join operacao in Db.GetTable<OperacaoAgricolaEntity>() on ordem.IdOperacaoAgricola equals operacao.Id into operacoes
                          from operacao in operacoes.DefaultIfEmpty()
                          orderby ordem.Numero
                          select new
                          {
                              // IdEmpresa is cast to a nullable int so a missing farm yields null
                              // instead of failing; the mapping below turns that null into company
                              // 0.
                              ordem,
                              IdEmpresa = (int?)fazenda.IdEmpresa,
                              NomeDaCultura = cultura.Nome,
                              NomeDaOperacao = operacao.Nome
                          }).ToList();
            // The ids of the loaded orders drive both follow-up queries, which avoids one query
            // per order.
            var ids = ordens.Select(o => o.ordem.Id).ToList();

            // Inner joins drop links whose field or plot row is missing. Codes are grouped per
            // order in sequence order.
            var talhoes = (from lavouraDaOrdem in Db.GetTable<LavouraDeOrdemDeServicoEntity>()
                           where ids.Contains(lavouraDaOrdem.IdOrdemDeServico)
                           join lavoura in Db.GetTable<Lavoura>() on lavouraDaOrdem.IdLavoura equals lavoura.Id
                           join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id
                           orderby lavouraDaOrdem.Sequencia
                           select new { lavouraDaOrdem.IdOrdemDeServico, talhao.Codigo }).ToList().ToLookup(t => t.IdOrdemDeServico, t => t.Codigo);
            var operadores = (from operadorDaOrdem in Db.GetTable<OperadorDeOrdemDeServicoEntity>()
                              where ids.Contains(operadorDaOrdem.IdOrdemDeServico)
                              join operador in Db.GetTable<OperadorEntity>() on operadorDaOrdem.IdOperador equals operador.Id
                              orderby operador.Nome
                              select new { operadorDaOrdem.IdOrdemDeServico, operador.Nome }).ToList().ToLookup(o => o.IdOrdemDeServico, o => o.Nome);

            // A lookup returns an empty sequence for an id with no entries, so such an order gets
            // an empty string; plots T01 then T02 give "T01, T02".
            return ordens.Select(o => new OrdemDeServicoProxy
            {
                Id = o.ordem.Id,
                TimeStamp = o.ordem.TimeStamp,
                DataDeEmissao = o.ordem.DataDeEmissao,
                Numero = o.ordem.Numero.ToString(),
                Situacao = o.ordem.Situacao,
                NomeDaOperacao = o.NomeDaOperacao,
                NomeDaCultura = o.NomeDaCultura,
                CodigosDosTalhoes = string.Join(", ", talhoes[o.ordem.Id]),
                NomeDoOperador = string.Join(", ", operadores[o.ordem.Id]),
                AreaTotal = o.ordem.AreaTotal,
                IdEmpresa = o.IdEmpresa ?? 0,
                IdAnoAgricola = o.ordem.IdAnoAgricola,
                Safra = o.ordem.Safra,
                IdFazenda = o.ordem.IdFazenda,
                IdCultura = o.ordem.IdCultura,
                IdOperacao = o.ordem.IdOperacaoAgricola,
                IdRequisicaoDeMaterial = o.ordem.IdRequisicaoDeMaterial
            }).ToList();
        }
    }
}
