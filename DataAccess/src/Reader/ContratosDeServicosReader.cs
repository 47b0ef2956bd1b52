/*
 * Lists service contracts with their billed and received totals. Both public methods first build a
 * filtered contract query, one by active flag and one by an id list, and pass it to
 * QueryContratos. QueryContratos adds ordering and the totals subqueries, so each call results in
 * a single database query.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists service contracts with what was billed and received on each.
    /// </summary>
    public class ContratosDeServicosReader : BasicReader
    {
        /// <summary>
        /// Billed is the net value of the invoice items that bill the contract, received is what
        /// was received on the receivables of those invoices.
        /// </summary>
        private IQueryable<ContratosDeServicosDTO.Item> QueryContratos(IQueryable<ContratoDeServicosEntity> contratos)
        {
            // These are table handles that the database evaluates inside the query below.
            var itensDeFaturas = Db.GetTable<ItemDeFaturaEntity>();
            var contas = Db.GetTable<ContaAReceber>();
            // Receipt rows are summed through their receivables into the received total.
            var recebimentos = Db.GetTable<RecebimentoDeTitulo>();
            // Because the filtered query is composed rather than materialised, the filters and
            // totals run as one SQL statement. Rows are ordered by contracting date and then
            // contract number.
            return from contrato in contratos
                   let faturas = itensDeFaturas.Where(i => i.IdContrato == contrato.Id).Select(i => (int?)i.IdFatura)
                   orderby contrato.DataContratacao, contrato.NumeroContrato
                   select new ContratosDeServicosDTO.Item
                   {
                       // Empty sums become 0 through the decimal? cast and ??. Received includes
                       // all receipts on any invoice that has an item of this contract.
                       Id = contrato.Id,
                       IdEmpresa = contrato.IdEmpresa,
                       DataContratacao = contrato.DataContratacao,
                       NumeroContrato = contrato.NumeroContrato,
                       IdUnidadeDeNegocio = contrato.IdUnidadeDeNegocio,
                       IdCliente = contrato.IdCliente,
                       IdRepresentante = contrato.IdRepresentante,
                       DataInicio = contrato.DataInicio,
                       DataTermino = contrato.DataTermino,
                       FormaDeCobranca = contrato.FormaDeCobranca,
                       NomeDoIndiceDeReajuste = contrato.NomeDoIndiceDeReajuste,
                       DataDoUltimoReajuste = contrato.DataDoUltimoReajuste,
                       NomeDoProjeto = contrato.NomeDoProjeto,
                       SituacaoDoProjeto = contrato.SituacaoDoProjeto,
                       Ativo = contrato.Ativo,
                       ValorFaturado = itensDeFaturas.Where(i => i.IdContrato == contrato.Id).Sum(i => (decimal?)i.ValorLiquido) ?? 0,
                       ValorRecebido = (from recebimento in recebimentos
                                        join conta in contas on recebimento.IdContaAReceber equals conta.Id
                                        where faturas.Contains(conta.IdFatura)
                                        select (decimal?)recebimento.ValorRecebido).Sum() ?? 0
                   };
        }

        /// <summary>
        /// The active contracts, the inactive ones, or both; neither flag gives an empty list.
        /// </summary>
        public ContratosDeServicosDTO ListaContratos(bool incluirContratosAtivos, bool incluirContratosInativos)
        {
            // Both flags true matches every contract, one flag matches that group only, and both
            // false matches none.
            var contratos = Db.GetTable<ContratoDeServicosEntity>()
                .Where(c => (incluirContratosAtivos && c.Ativo) || (incluirContratosInativos && !c.Ativo));
            // The filter and totals execute together when ToList runs.
            return new ContratosDeServicosDTO { Itens = QueryContratos(contratos).ToList() };
        }

        /// <summary>
        /// Duplicate ids in the input still give each contract once, and ids with no contract are
        /// simply absent from the result.
        /// </summary>
        public ContratosDeServicosDTO ListaContratosIdentificados(IEnumerable<int> idsContratos)
        {
            // The ids are copied into a list so Contains can be translated into the query; the
            // sequence passed in is enumerated only once.
            var ids = idsContratos.ToList();
            // An empty id list matches no contract, so the result's Itens is empty.
            var contratos = Db.GetTable<ContratoDeServicosEntity>().Where(c => ids.Contains(c.Id));
            // The result is ordered by contracting date and number, not by the order of the ids
            // passed in.
            return new ContratosDeServicosDTO { Itens = QueryContratos(contratos).ToList() };
        }
    }
}
