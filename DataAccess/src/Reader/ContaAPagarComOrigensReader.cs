/*
 * Lists open payables that came from purchase orders tied to at least one fleet service order,
 * sorted by due date and then id, and attaches those service orders to each. The payables and
 * their paid amounts come from one query. The service orders of all their purchase orders come
 * from a second query grouped by purchase order, and a final loop fills each payable's list from
 * that grouping.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The open payables of purchase orders that fleet service orders came from, each with those
    /// service orders (client, entry date, plate and net value of parts and services).
    /// </summary>
    public class ContaAPagarComOrigensReader : BasicReader
    {
        public List<ContaAPagarComOrigensDTO> ListaContasAPagarComOrigens()
        {
            var origem = Constants.Constants.OrigemDeContaAPagar.OrdemDeCompra;
            var ordensDeServico = Db.GetTable<OrdemDeServicoFrotasEntity>();

            // pago sums principal plus exchange variation over the payable's payments; the cast to
            // decimal? lets ?? turn the sum of no payments into 0. The where keeps only a positive
            // balance, so a 1000 payable paid 1000 is dropped and one paid 400 shows 600 to pay.
            var contas = (from conta in Db.GetTable<ContaAPagar>()
                          where conta.Origem == origem && conta.IdOrigem != null
                                && ordensDeServico.Any(os => os.IdOrdemDeCompra == conta.IdOrigem)
                          let pago = Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == conta.Id).Sum(p => (decimal?)(p.ValorPrincipal + p.ValorDaVariacaoCambial)) ?? 0m
                          let valor = conta.ValorPrincipal + conta.ValorDaVariacaoCambial
                          where valor - pago > 0m
                          orderby conta.DataVencimento, conta.Id
                          select new { conta.IdOrigem, Dto = new ContaAPagarComOrigensDTO
                          {
                              Id = conta.Id,
                              DataVencimento = conta.DataVencimento,
                              DataEmissao = conta.DataEmissao ?? conta.DataVencimento,
                              IdFornecedor = conta.IdFornecedor,
                              NumeroDocumento = conta.NumeroDocumento,
                              NumeroParcela = conta.NumeroParcela,
                              FormaDeCobranca = conta.FormaDeCobranca,
                              ValorPrincipal = conta.ValorPrincipal,
                              Valor = valor,
                              ValorPago = pago,
                              SaldoAPagar = valor - pago
                          } }).ToList();

            // IdOrigem is carried beside the DTO so the second query can match service orders to
            // it; installments of one purchase order share that id, hence Distinct.
            var idsOrdensDeCompra = contas.Select(c => c.IdOrigem).Distinct().ToList();
            // A missing net parts or services value counts as zero, so parts of 100 with no
            // services give a total of 100.
            var origens = ordensDeServico.Where(os => idsOrdensDeCompra.Contains(os.IdOrdemDeCompra))
                .Select(os => new { os.IdOrdemDeCompra, os.IdCliente, os.DataDaEntrada, os.Numero, os.PlacaOuIdentificacao, Valor = (os.ValorLiquidoPecas ?? 0m) + (os.ValorLiquidoServicos ?? 0m) })
                .ToList().ToLookup(os => os.IdOrdemDeCompra);

            // A purchase order with several open installments gives each of them the same service
            // orders, sorted by number.
            foreach (var conta in contas)
                conta.Dto.Origens = origens[conta.IdOrigem].OrderBy(os => os.Numero).Select(os => new ContaAPagarComOrigensDTO.Origem
                {
                    IdContaAPagar = conta.Dto.Id,
                    IdCliente = os.IdCliente,
                    DataEntrada = os.DataDaEntrada,
                    NumeroDaOS = os.Numero,
                    PlacaOuIdentificacao = os.PlacaOuIdentificacao,
                    ValorTotal = os.Valor
                }).ToList();

            return contas.Select(c => c.Dto).ToList();
        }
    }
}
