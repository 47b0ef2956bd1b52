/*
 * Returns every actual posting to an account whose income-statement group is costs or expenses, in
 * one query materialized whole and ordered by entry date and id. Each row carries the company,
 * agricultural year, optional supplier and the account's parent group.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Feeds the BI tool with every actual (not forecast) posting to a cost or expense account of
    /// the income statement: debits add to the expense, credits reduce it.
    /// </summary>
    public class BIDespesaReader : BasicReader
    {
        public List<BIDespesaDTO> ListaDespesas()
        {
            // The chart table serves twice: for the posted account and, through IdContaMae, for
            // its parent group. The left join leaves the group fields null for an account without
            // a parent.
            var contas = Db.GetTable<ContaContabilEntity>();
            // Company and agricultural year are inner joins, so an entry lacking either is left
            // out. The supplier is a left join, and its fields are null when the posting has none.
            // Both the entry and the posting must be non-forecast.
            var despesas = from partida in Db.GetTable<PartidaContabilEntity>()
                           join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                           join conta in contas on partida.IdContaContabil equals conta.Id
                           join grupo in contas on conta.IdContaMae equals grupo.Id into grupos
                           from grupo in grupos.DefaultIfEmpty()
                           join empresa in Db.GetTable<EmpresaEntity>() on lancamento.IdEmpresa equals empresa.Id
                           join ano in Db.GetTable<AnoAgricolaEntity>() on lancamento.IdAnoAgricola equals ano.Id
                           join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on partida.IdClienteFornecedor equals fornecedor.Id into fornecedores
                           from fornecedor in fornecedores.DefaultIfEmpty()
                           where !lancamento.IsPrevisao && !partida.IsPrevisao
                                 && (conta.GrupoDoDRE == "CUSTOS" || conta.GrupoDoDRE == "DESPESAS")
                           orderby lancamento.DataReferencia, lancamento.Id
                           select new BIDespesaDTO
                           {
                               // The document is the CNPJ when that is non-null and non-empty,
                               // else the CPF. Natureza CREDITO negates the value and any other
                               // nature keeps it: a debit of 100 and a credit of 30 on one account
                               // give rows of 100 and -30, netting 70. A null quantity becomes 0.
                               IdLancamento = lancamento.Id,
                               IdEmpresa = lancamento.IdEmpresa,
                               NomeDaEmpresa = empresa.Nome,
                               DataDeReferencia = lancamento.DataReferencia,
                               IdFornecedor = partida.IdClienteFornecedor,
                               CnpjCpfDoFornecedor = fornecedor.Cnpj != null && fornecedor.Cnpj != "" ? fornecedor.Cnpj : fornecedor.Cpf,
                               NomeDoFornecedor = fornecedor.Nome,
                               AnoAgricola = ano.AnoFormatado,
                               NumeroDocumento = lancamento.NumeroDocumento,
                               Origem = lancamento.Origem,
                               ClassificacaoDoGrupo = grupo.Classificacao,
                               NomeDoGrupo = grupo.Nome,
                               ClassificacaoDaConta = conta.Classificacao,
                               NomeDaConta = conta.Nome,
                               Quantidade = partida.Quantidade ?? 0m,
                               Valor = partida.Natureza == "CREDITO" ? -partida.Valor : partida.Valor,
                               InfoAdicional = partida.Historico
                           };
            return despesas.ToList();
        }
    }
}
