/*
 * Lists the payments of payables that match a filter of payment period, companies and suppliers,
 * with the payable, company and supplier data of each payment. It also derives, from the result,
 * the lists of companies and suppliers that occur in it. The filter is first reduced to flags and
 * id lists, and a single joined query then filters and orders. The company and supplier lists are
 * grouped in memory from the items, so they never hold one without a payment in the result.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The payments of payables made within a period, for the chosen companies and suppliers, with
    /// the companies and suppliers that appear in them.
    /// </summary>
    public class PagamentosDeTitulosReader : BasicReader
    {
        public PagamentosDeTitulosDTO ListaPagamentos(FiltroDePagamentosDeTitulosDTO filtro)
        {
            // A null period is replaced by a default BasicPeriodoDTO, whose ConsiderarDataInicial
            // and ConsiderarDataFinal flags then decide whether dates filter at all.
            var periodo = filtro.Periodo ?? new BasicPeriodoDTO();
            var considerarInicio = periodo.ConsiderarDataInicial;
            var considerarFim = periodo.ConsiderarDataFinal;
            var inicio = periodo.DataInicial.Date;
            // The end becomes exclusive at the next midnight, so payments at any time of the final
            // day are kept; e.g. a final date of the 31st keeps payments strictly before 00:00 on
            // the 1st of the next month.
            var fimExclusivo = periodo.DataFinal.Date.AddDays(1);
            // A null id list means no filter on that dimension, while a non-null empty list with
            // the flag false matches no payment.
            var qualquerEmpresa = filtro.IsIncluirQualquerEmpresa || filtro.IdsEmpresas == null;
            var qualquerFornecedor = filtro.IsIncluirQualquerFornecedor || filtro.IdsFornecedores == null;
            var idsEmpresas = (filtro.IdsEmpresas ?? new int[0]).ToList();
            var idsFornecedores = (filtro.IdsFornecedores ?? new int[0]).ToList();

            // Inner joins drop any payment whose payable, company or supplier row is absent.
            // Results are ordered by payment date, then payment id.
            var itens = (from pagamento in Db.GetTable<PagamentoDeTitulo>()
                         join conta in Db.GetTable<ContaAPagar>() on pagamento.IdContaAPagar equals conta.Id
                         join empresa in Db.GetTable<EmpresaEntity>() on conta.IdEmpresa equals empresa.Id
                         join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on conta.IdFornecedor equals fornecedor.Id
                         where (!considerarInicio || pagamento.DataPagamento >= inicio) &&
                               (!considerarFim || pagamento.DataPagamento < fimExclusivo) &&
                               (qualquerEmpresa || idsEmpresas.Contains(conta.IdEmpresa)) &&
                               (qualquerFornecedor || idsFornecedores.Contains(conta.IdFornecedor))
                         orderby pagamento.DataPagamento, pagamento.Id
                         select new PagamentosDeTitulosDTO.Item
                         {
                             IdPagamento = pagamento.Id,
                             IdContaAPagar = conta.Id,
                             DataPagamento = pagamento.DataPagamento,
                             FormaPagamento = pagamento.FormaPagamento,
                             NumeroCheque = pagamento.NumeroCheque,
                             NumeroComprovante = pagamento.NumeroComprovante,
                             IdMovimentacaoFinanceira = pagamento.IdMovimentacaoFinanceira,
                             IdContaCorrente = pagamento.IdContaCorrente,
                             ValorTotalDaContaAPagar = conta.ValorPrincipal + conta.ValorDaVariacaoCambial,
                             ValorPrincipalPago = pagamento.ValorPrincipal,
                             ValorDosJurosPagos = pagamento.ValorDosJuros,
                             ValorDaMultaPaga = pagamento.ValorDaMulta,
                             ValorDeOutrosAcrescimosPagos = pagamento.ValorDeOutrosAcrescimos,
                             ValorDosDescontosObtidos = pagamento.ValorDosDescontos,
                             ValorDaVariacaoCambialPaga = pagamento.ValorDaVariacaoCambial,
                             ValorTotalPago = pagamento.ValorPago,
                             IdEmpresa = conta.IdEmpresa,
                             IdFornecedor = conta.IdFornecedor,
                             DataVencimento = conta.DataVencimento,
                             NumeroDocumento = conta.NumeroDocumento,
                             NumeroParcela = conta.NumeroParcela,
                             NomeDaEmpresa = empresa.Nome,
                             NomeDoFornecedor = fornecedor.Nome,
                             CnpjDoFornecedor = fornecedor.Cnpj,
                             CpfDoFornecedor = fornecedor.Cpf
                         }).ToList();

            foreach (var item in itens)
            {
                // Both lists are set to new empty lists so callers get non-null collections;
                // nothing in this method fills them.
                item.CodigosDocumentosFiscais = new List<string>();
                item.CfopsDeEntrada = new List<int>();
            }

            // Company and supplier names come from the first item of each id group, and each list
            // is sorted by name. ContasCorrentes is always returned empty.
            return new PagamentosDeTitulosDTO
            {
                Itens = itens,
                Empresas = itens.GroupBy(i => i.IdEmpresa).Select(g => new PagamentosDeTitulosDTO.Empresa { Id = g.Key, Nome = g.First().NomeDaEmpresa }).OrderBy(e => e.Nome).ToList(),
                Fornecedores = itens.GroupBy(i => i.IdFornecedor).Select(g => new PagamentosDeTitulosDTO.Fornecedor { Id = g.Key, Nome = g.First().NomeDoFornecedor, Cnpj = g.First().CnpjDoFornecedor, Cpf = g.First().CpfDoFornecedor }).OrderBy(f => f.Nome).ToList(),
                ContasCorrentes = new List<PagamentosDeTitulosDTO.ContaCorrente>()
            };
        }
    }
}
