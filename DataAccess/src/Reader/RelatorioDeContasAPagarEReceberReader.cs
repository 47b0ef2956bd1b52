/*
 * Builds one list from two queries of the same shape, payables and receivables of the chosen
 * companies, each keeping only documents with a positive balance; the two lists are merged in
 * memory and sorted by due date, then by counterparty name.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The open payables and receivables of the companies, by due date: each with what is still to
    /// pay or to receive (principal and exchange variation less what was settled), in the
    /// document's currency.
    /// </summary>
    public class RelatorioDeContasAPagarEReceberReader : BasicReader
    {
        public RelatorioDeContasAPagareReceberDTO MontaRelatorio(List<int> idsEmpresas)
        {
            // A null list is treated as empty, so no company matches and the report is empty
            // rather than failing.
            var ids = idsEmpresas ?? new List<int>();

            // Company and supplier are inner joins and the currency a left join, so a missing
            // currency leaves NomeDaMoeda null. The balance adds principal and exchange variation
            // and subtracts the same two parts of every payment, 0 when there is none: 1000 plus
            // 50 with payments of 600 leaves 450. Documents paid in full, or overpaid, fail saldo
            // > 0 and are left out.
            var aPagar = (from conta in Db.GetTable<ContaAPagar>()
                          where ids.Contains(conta.IdEmpresa)
                          join empresa in Db.GetTable<EmpresaEntity>() on conta.IdEmpresa equals empresa.Id
                          join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on conta.IdFornecedor equals fornecedor.Id
                          join moeda in Db.GetTable<MoedaEntity>() on conta.IdMoeda equals moeda.Id into moedas
                          from moeda in moedas.DefaultIfEmpty()
                          let pago = Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == conta.Id).Sum(p => (decimal?)(p.ValorPrincipal + p.ValorDaVariacaoCambial)) ?? 0m
                          let saldo = conta.ValorPrincipal + conta.ValorDaVariacaoCambial - pago
                          where saldo > 0m
                          select new RelatorioDeContasAPagareReceberDTO.Item
                          {
                              Documento = conta.NumeroDocumento,
                              NumeroParcela = conta.NumeroParcela,
                              NomeEmpresa = empresa.Nome,
                              NomeFornecedor = fornecedor.Nome,
                              Observacao = conta.Observacoes,
                              DataVencimento = conta.DataVencimento,
                              ValorPagar = saldo,
                              NomeDaMoeda = moeda.Nome
                          }).ToList();

            var aReceber = (from conta in Db.GetTable<ContaAReceber>()
                            where ids.Contains(conta.IdEmpresa)
                            join empresa in Db.GetTable<EmpresaEntity>() on conta.IdEmpresa equals empresa.Id
                            join cliente in Db.GetTable<ClienteFornecedorEntity>() on conta.IdCliente equals cliente.Id
                            join moeda in Db.GetTable<MoedaEntity>() on conta.IdMoeda equals moeda.Id into moedas
                            from moeda in moedas.DefaultIfEmpty()
                            let recebido = Db.GetTable<RecebimentoDeTitulo>().Where(r => r.IdContaAReceber == conta.Id).Sum(r => (decimal?)(r.ValorPrincipal + r.ValorDaVariacaoCambial)) ?? 0m
                            let saldo = conta.ValorPrincipal + conta.ValorDaVariacaoCambial - recebido
                            where saldo > 0m
                            select new RelatorioDeContasAPagareReceberDTO.Item
                            {
                                // The customer's name goes into NomeFornecedor so both kinds sort
                                // on one column; a receivable fills only ValorReceber and a
                                // payable only ValorPagar.
                                Documento = conta.NumeroDocumento,
                                NumeroParcela = conta.NumeroParcela,
                                NomeEmpresa = empresa.Nome,
                                NomeFornecedor = cliente.Nome,
                                Observacao = conta.Observacoes,
                                DataVencimento = conta.DataVencimento,
                                ValorReceber = saldo,
                                NomeDaMoeda = moeda.Nome
                            }).ToList();

            return new RelatorioDeContasAPagareReceberDTO
            {
                Itens = new BindingList<RelatorioDeContasAPagareReceberDTO.Item>(aPagar.Concat(aReceber).OrderBy(i => i.DataVencimento).ThenBy(i => i.NomeFornecedor).ToList())
            };
        }
    }
}
