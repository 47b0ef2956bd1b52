/*
 * Maps freight bills to DTOs through one query that adds the crop year name, the carrier name and
 * the purchase order item with its order number. Two lookups, one by id and one by source and
 * source id, add their own filter to this query and take the first match, or null.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads a freight bill with the names of its crop year and carrier and the purchase order item
    /// it delivers.
    /// </summary>
    public class ConhecimentoDeTransporteReader : BasicReader
    {
        /// <summary>
        /// Built again on each read and returned as IQueryable, so a caller's filter becomes part
        /// of the same query. All joins are left joins: a bill with no crop year, carrier or order
        /// item still comes back, with those names null. The order join depends on the item, so
        /// NumeroDoPedido is null whenever the item or its order is missing.
        /// </summary>
        private IQueryable<ConhecimentoDeTransporteDTO> QueryConhecimentos
        {
            get
            {
                return from conhecimento in Db.GetTable<ConhecimentoDeTransporteEntity>()
                       join ano in Db.GetTable<AnoAgricolaEntity>() on conhecimento.IdAnoAgricola equals ano.Id into anos
                       from ano in anos.DefaultIfEmpty()
                       join transportadora in Db.GetTable<ClienteFornecedorEntity>() on conhecimento.IdTransportadora equals transportadora.Id into transportadoras
                       from transportadora in transportadoras.DefaultIfEmpty()
                       join item in Db.GetTable<ItemDeOrdemDeCompraEntity>() on conhecimento.IdItemDeOrdemDeCompra equals item.Id into itens
                       from item in itens.DefaultIfEmpty()
                       join ordem in Db.GetTable<OrdemDeCompraEntity>() on item.IdOrdem equals ordem.Id into ordens
                       from ordem in ordens.DefaultIfEmpty()
                       select new ConhecimentoDeTransporteDTO
                       {
                           // OrdemDeCompra is set to null when there is no purchase order item.
                           // ValorUnitarioMedio takes the item's unit price.
                           Id = conhecimento.Id,
                           TimeStamp = conhecimento.TimeStamp,
                           IdEmpresa = conhecimento.IdEmpresa,
                           IdAnoAgricola = conhecimento.IdAnoAgricola,
                           NomeDoAnoAgricola = ano.AnoFormatado,
                           DataDeEmissao = conhecimento.DataDeEmissao,
                           DataDeEntrada = conhecimento.DataDeEntrada,
                           Numero = conhecimento.Numero,
                           Serie = conhecimento.Serie,
                           IdTransportadora = conhecimento.IdTransportadora,
                           NomeDaTransportadora = transportadora.Nome,
                           NomeDoMotorista = conhecimento.NomeDoMotorista,
                           PlacaDoVeiculo1 = conhecimento.PlacaDoVeiculo1,
                           PlacaDoVeiculo2 = conhecimento.PlacaDoVeiculo2,
                           PesoBruto = conhecimento.PesoBruto,
                           Tara = conhecimento.Tara,
                           PesoLiquido = conhecimento.PesoLiquido,
                           ValorPorTonelada = conhecimento.ValorPorTonelada,
                           ValorTotalBruto = conhecimento.ValorTotalBruto,
                           PesoBaseDesconto = conhecimento.PesoBaseDesconto,
                           PrecoDesconto = conhecimento.PrecoDesconto,
                           ValorDesconto = conhecimento.ValorDesconto,
                           ValorTotalLiquido = conhecimento.ValorTotalLiquido,
                           Observacoes = conhecimento.Observacoes,
                           DataDeFechamento = conhecimento.DataDeFechamento,
                           IdAutorizacaoDePagamento = conhecimento.IdAutorizacaoDePagamento,
                           Origem = conhecimento.Origem,
                           IdOrigem = conhecimento.IdOrigem,
                           TipoDeSincronizacaoDePesos = conhecimento.TipoDeSincronizacaoDePesos,
                           OrdemDeCompra = item == null ? null : new ConhecimentoDeTransporteDTO.OrdemDeCompraDTO
                           {
                               IdItemDeOrdem = item.Id,
                               IdOrdem = item.IdOrdem,
                               NumeroDoPedido = ordem.NumeroDoPedido,
                               ValorUnitarioMedio = item.PrecoUnitario
                           }
                       };
            }
        }

        /// <summary>
        /// Returns null when no bill has this id.
        /// </summary>
        public ConhecimentoDeTransporteDTO ConsultaConhecimento(int idConhecimento)
        {
            return QueryConhecimentos.FirstOrDefault(conhecimento => conhecimento.Id == idConhecimento);
        }

        /// <summary>
        /// Finds a bill by the source it came from and that source's id. Returns null if none
        /// matches. If several match, there is no ordering, so which one comes first is not fixed.
        /// </summary>
        public ConhecimentoDeTransporteDTO ConsultaConhecimento(string origem, int idOrigem)
        {
            return QueryConhecimentos.FirstOrDefault(conhecimento => conhecimento.Origem == origem && conhecimento.IdOrigem == idOrigem);
        }
    }
}
