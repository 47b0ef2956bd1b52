/*
 * Composes the work-order query from the filter's flags, then runs one query that joins the client
 * and optional supplier. Per order, it sums the billable items of origin "Ordem de serviço" in
 * each of five situations. The assembled DTO is normalized before it is returned.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The fleet work orders with their parts and services values and what was billed of them,
    /// summed by the situation of their billable items (origin "Ordem de serviço").
    /// </summary>
    public class BalancoDeOrdensDeServicosFrotasReader : BasicReader
    {
        public BalancoDeOrdensDeServicosFrotasDTO Lista(FiltroDoBalancoDeOrdensDeServicosFrotasDTO filtro)
        {
            // AsQueryable lets each optional Where chain onto the same query, so all filters still
            // run in the database.
            var ordens = Db.GetTable<OrdemDeServicoFrotasEntity>().AsQueryable();
            // A set flag with an empty id list matches no order. Orders without a supplier are
            // excluded whenever suppliers are filtered.
            if (filtro.IsFiltrarClientes) ordens = ordens.Where(o => filtro.IdsClientes.Contains(o.IdCliente));
            if (filtro.IsFiltrarFornecedores) ordens = ordens.Where(o => o.IdFornecedor.HasValue && filtro.IdsFornecedores.Contains(o.IdFornecedor.Value));
            // Date filtering needs both the flag and a period, and each bound applies only when
            // its own switch is on. The end is the next midnight, so the whole final day counts.
            if (filtro.IsFiltrarDataDeEntrada && filtro.PeriodoDeEntrada != null)
            {
                var periodo = filtro.PeriodoDeEntrada;
                if (periodo.ConsiderarDataInicial) ordens = ordens.Where(o => o.DataDaEntrada >= periodo.DataInicial.Date);
                if (periodo.ConsiderarDataFinal) ordens = ordens.Where(o => o.DataDaEntrada < periodo.DataFinal.Date.AddDays(1));
            }

            // This is only a query definition: it is embedded below as correlated subqueries and
            // never runs alone.
            var faturaveis = Db.GetTable<FaturavelEntity>().Where(f => f.Origem == "Ordem de serviço");
            var itens = (from ordem in ordens
                         join cliente in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdCliente equals cliente.Id
                         join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdFornecedor equals fornecedor.Id into fornecedores
                         from fornecedor in fornecedores.DefaultIfEmpty()
                         orderby ordem.Numero
                         select new BalancoDeOrdensDeServicosFrotasDTO.Item
                         {
                             // Missing part or service values count as 0, and the total adds the
                             // two. Each situation gets its own sum, and billable items in any
                             // other situation are counted nowhere. E.g. items of 300 billed and
                             // 200 cancelled give ValorFaturado 300 and ValorCancelado 200. Orders
                             // whose client is missing drop out through the inner join.
                             IdCliente = ordem.IdCliente,
                             NumeroDaOS = ordem.Numero,
                             Medicao = ordem.Medicao,
                             NumeroDoOrcamento = ordem.NumeroDoOrcamento,
                             DataDeEntrada = ordem.DataDaEntrada,
                             IdFornecedor = ordem.IdFornecedor ?? 0,
                             ValorDasPecas = ordem.ValorLiquidoPecas ?? 0m,
                             ValorDosServicos = ordem.ValorLiquidoServicos ?? 0m,
                             ValorTotal = (ordem.ValorLiquidoPecas ?? 0m) + (ordem.ValorLiquidoServicos ?? 0m),
                             ValorFaturado = faturaveis.Where(f => f.IdOrigem == ordem.Id && f.Situacao == "Faturado").Sum(f => (decimal?)f.ValorTotal) ?? 0m,
                             ValorFaturamentoAutorizado = faturaveis.Where(f => f.IdOrigem == ordem.Id && f.Situacao == "Faturamento autorizado").Sum(f => (decimal?)f.ValorTotal) ?? 0m,
                             ValorAguardandoAutorizacao = faturaveis.Where(f => f.IdOrigem == ordem.Id && f.Situacao == "Aguardando autorização").Sum(f => (decimal?)f.ValorTotal) ?? 0m,
                             ValorAguardandoEncaminhamento = faturaveis.Where(f => f.IdOrigem == ordem.Id && f.Situacao == "Aguardando encaminhamento").Sum(f => (decimal?)f.ValorTotal) ?? 0m,
                             ValorCancelado = faturaveis.Where(f => f.IdOrigem == ordem.Id && f.Situacao == "Cancelado").Sum(f => (decimal?)f.ValorTotal) ?? 0m,
                             NomeFantasiaDoCliente = cliente.NomeFantasia,
                             NomeDoFornecedor = fornecedor.Nome
                         }).ToList();

            var balanco = new BalancoDeOrdensDeServicosFrotasDTO { Itens = itens };
            balanco.Normaliza();
            return balanco;
        }
    }
}
