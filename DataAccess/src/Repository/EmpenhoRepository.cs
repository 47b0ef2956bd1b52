using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Commitment notes (empenhos) and what was bought under them.
    /// </summary>
    public class EmpenhoRepository : RepositoryBase, IEmpenhoRepository
    {
        /// <summary>
        /// The commitment note, or null.
        /// </summary>
        public EmpenhoBO ConsultaEmpenho(int idEmpenho)
        {
            return Db.GetTable<EmpenhoEntity>().Where(e => e.Id == idEmpenho).Select(e => new EmpenhoBO
            {
                Id = e.Id,
                TimeStamp = e.TimeStamp,
                IdEmpresa = e.IdEmpresa,
                NumeroEmpenho = e.NumeroEmpenho,
                NumeroDotacao = e.NumeroDotacao,
                DataInicioVigencia = e.DataInicioVigencia,
                DataTerminoVigencia = e.DataTerminoVigencia,
                ValorPecas = e.ValorPecas,
                ValorServicos = e.ValorServicos
            }).FirstOrDefault();
        }

        /// <summary>
        /// What the purchase orders under the commitment note (not cancelled) ordered and what the
        /// invoices bought against them, split into parts and services: an order item is a
        /// services item when it is the services item of a fleet service order, and a parts item
        /// otherwise.
        /// </summary>
        public SumarioDeComprasPorEmpenhoDTO ConsultaSumarioDeCompras(int id)
        {
            var cancelada = (int)global::Constants.Enumeration.SituacaoDeOrdemDeCompra.CANCELADA;
            var ordensDeServicos = Db.GetTable<OrdemDeServicoFrotasEntity>();
            var itensDeNotas = Db.GetTable<ItemDeNotaFiscalDeCompraEntity>();

            var itens = (from item in Db.GetTable<ItemDeOrdemDeCompraEntity>()
                         join ordem in Db.GetTable<OrdemDeCompraEntity>() on item.IdOrdem equals ordem.Id
                         where ordem.IdEmpenho == id && ordem.Situacao != cancelada
                         select new
                         {
                             IsServico = ordensDeServicos.Any(os => os.IdItemDeOrdemDeCompraServicos == item.Id),
                             ValorDaOrdem = item.Quantidade * item.PrecoUnitario - item.Desconto,
                             ValorDasNotas = itensDeNotas.Where(i => i.IdItemDeOrdemDeCompra == item.Id).Sum(i => (decimal?)i.ValorFinalLiquido) ?? 0
                         }).ToList();

            return new SumarioDeComprasPorEmpenhoDTO
            {
                IdEmpenho = id,
                ValorOrdensPecas = itens.Where(i => !i.IsServico).Sum(i => i.ValorDaOrdem),
                ValorOrdensServicos = itens.Where(i => i.IsServico).Sum(i => i.ValorDaOrdem),
                ValorNotasPecas = itens.Where(i => !i.IsServico).Sum(i => i.ValorDasNotas),
                ValorNotasServicos = itens.Where(i => i.IsServico).Sum(i => i.ValorDasNotas)
            };
        }
    }
}
