/*
 * Holds the query pieces of ContasAPagarReader: one composed query of payables with their names
 * and payment totals, and lookups built on it for open payables, chosen payables, supplier advance
 * balances and payroll check status. The open and chosen lookups add a condition to that shared
 * query before it runs. The payroll lookup reads the items already in relatorio, so it depends on
 * that report being filled first.
 */
using DataAccess.DBView;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public partial class ContasAPagarReader
    {
        /// <summary>
        /// Payables with the names of their supplier, company, year, business unit and currency,
        /// and the amounts paid on them so far.
        /// </summary>
        private IQueryable<ContasAPagarDTO.Item> QueryContasAPagar
        {
            get
            {
                // The payments table is referenced once and correlated per payable below, so each
                // aggregate becomes a subquery on the database side.
                var pagamentos = Db.GetTable<PagamentoDeTitulo>();
                // Supplier, company, year and currency are inner joins, so a payable missing any
                // of them is not returned; the business unit is a left join.
                return from conta in Db.GetTable<ContaAPagar>()
                       join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on conta.IdFornecedor equals fornecedor.Id
                       join empresa in Db.GetTable<EmpresaEntity>() on conta.IdEmpresa equals empresa.Id
                       join ano in Db.GetTable<AnoAgricolaEntity>() on conta.IdAnoAgricola equals ano.Id
                       join moeda in Db.GetTable<MoedaEntity>() on conta.IdMoeda equals moeda.Id
                       join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on conta.IdUnidadeDeNegocio equals unidade.Id into unidades
                       from unidade in unidades.DefaultIfEmpty()
                       let pagamentosDaConta = pagamentos.Where(p => p.IdContaAPagar == conta.Id)
                       orderby conta.DataVencimento, conta.Id
                       select new ContasAPagarDTO.Item
                       {
                           Id = conta.Id,
                           IdEmpresa = conta.IdEmpresa,
                           IdFornecedor = conta.IdFornecedor,
                           IdAnoAgricola = conta.IdAnoAgricola,
                           IdMoeda = conta.IdMoeda,
                           DataVencimento = conta.DataVencimento,
                           DataFluxoDeCaixa = conta.DataFluxoDeCaixa,
                           DataEmissao = conta.DataEmissao,
                           DataDoUltimoPagamento = pagamentosDaConta.Max(p => (System.DateTime?)p.DataPagamento),
                           NumeroDocumento = conta.NumeroDocumento,
                           NumeroDoPedido = conta.NumeroDoPedido,
                           NumeroParcela = conta.NumeroParcela,
                           Valor = conta.ValorPrincipal + conta.ValorDosJurosProvisionados + conta.ValorDaVariacaoCambial,
                           ValorPrincipal = conta.ValorPrincipal,
                           ValorPago = pagamentosDaConta.Sum(p => (decimal?)p.ValorPago),
                           ValorPrincipalPago = pagamentosDaConta.Sum(p => (decimal?)p.ValorPrincipal),
                           ValorPrincipalPagoEmMoedaEstrangeira = pagamentosDaConta.Sum(p => (decimal?)p.ValorPrincipalEmMoedaEstrangeira),
                           ValorDosJurosPagosEmMoedaEstrangeira = pagamentosDaConta.Sum(p => (decimal?)p.ValorDosJurosEmMoedaEstrangeira),
                           Observacoes = conta.Observacoes,
                           HistoricoLCDPR = conta.HistoricoLCDPR,
                           IdContratoDeFinanciamento = conta.IdContratoDeFinanciamento,
                           IdUnidadeDeNegocio = conta.IdUnidadeDeNegocio,
                           Origem = conta.Origem,
                           IdOrigem = conta.IdOrigem,
                           CodigoDeBarras = conta.CodigoDeBarras,
                           Tipo = conta.Tipo,
                           Contabilizacao = conta.Contabilizacao,
                           FormaDeCobranca = conta.FormaDeCobranca,
                           Tag1 = conta.Tag1,
                           Tag2 = conta.Tag2,
                           CnpjDoFornecedor = fornecedor.Cnpj,
                           NomeDoAnoAgricola = ano.AnoFormatado,
                           NomeDoFornecedor = fornecedor.Nome,
                           NomeFantasiaDoFornecedor = fornecedor.NomeFantasia,
                           NomeDaEmpresa = empresa.Nome,
                           NomeDaUnidadeDeNegocio = unidade.Nome,
                           NomeDaMoeda = moeda.Nome
                       };
            }
        }

        /// <summary>
        /// The payables still open: those whose amount paid is less than their value.
        /// </summary>
        private List<ContasAPagarDTO.Item> recuperaContasAPagar()
        {
            // A payable stays open while its total paid is null or below Valor: with Valor 1050,
            // 1000 paid keeps it and 1050 paid drops it.
            return QueryContasAPagar.Where(c => c.ValorPago == null || c.ValorPago < c.Valor).ToList();
        }

        private List<ContasAPagarDTO.Item> recuperaContasAPagar(List<int> idsContasAPagar)
        {
            // No open-balance condition is applied, so settled payables among the Ids are returned
            // too; an empty Id list returns nothing.
            return QueryContasAPagar.Where(c => idsContasAPagar.Contains(c.Id)).ToList();
        }

        private List<SaldoDeAdiantamento> recuperaAdiantamentos()
        {
            // Zero balances are dropped; negative balances are kept.
            return Db.GetTable<SaldoDeAdiantamentoAFornecedorDBView>()
                .Where(s => s.Valor != 0)
                .Select(s => new SaldoDeAdiantamento { IdFornecedor = s.IdFornecedor, Cnpj = s.Cnpj, Valor = s.Valor })
                .ToList();
        }

        /// <summary>
        /// The check status of the payroll entries behind the report's payroll items.
        /// </summary>
        private List<SituacaoDeConferenciaDeFolhaDePagamento> recuperaSituacaoDeConferenciaDasFolhasDePagamento()
        {
            // Only items whose Origem is "Folha Pgto" are looked up, by their payable Id.
            var ids = relatorio.Itens.Where(i => i.Origem == "Folha Pgto").Select(i => i.Id).ToList();
            return Db.GetTable<SituacaoDeConferenciaDeFolhaDePagamentoDBView>()
                .Where(s => ids.Contains(s.IdContaAPagar))
                .Select(s => new SituacaoDeConferenciaDeFolhaDePagamento { IdContaAPagar = s.IdContaAPagar, IsConferida = s.IsConferida })
                .ToList();
        }
    }
}
