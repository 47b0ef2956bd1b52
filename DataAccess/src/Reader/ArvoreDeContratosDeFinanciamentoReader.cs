/*
 * Selects financing contracts according to whether they are open or settled, joined to their
 * company and lender. It then nests them in memory as companies, lenders and contracts. Companies
 * and lenders are in name order, and contracts are newest first. The open/settled decision is made
 * per contract by a subquery on its instalments inside the same database query.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The tree of the financing contracts: companies, their lenders and each lender's contracts.
    /// </summary>
    public class ArvoreDeContratosDeFinanciamentoReader : BasicReader
    {
        /// <summary>
        /// A contract is open while one of its instalments is not fully paid and settled
        /// (liquidado) otherwise.
        /// </summary>
        public ArvoreDeContratosDeFinanciamentoDTO ConsultaArvoreDeContratos(bool incluirContratosEmAberto, bool incluirContratosLiquidados)
        {
            // emAberto is true when any instalment has ValorPago below ValorDaPrestacao:
            // instalments 100/100 and 50/100 make the contract open. A contract with no
            // instalments has emAberto false and counts as settled. With both flags false nothing
            // passes and Empresas is empty. With both true, every contract whose company and
            // lender rows exist passes.
            var linhas = (from contrato in Db.GetTable<ContratoDeFinanciamentoEntity>()
                          join empresa in Db.GetTable<EmpresaEntity>() on contrato.IdEmpresa equals empresa.Id
                          join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on contrato.IdFornecedor equals fornecedor.Id
                          let emAberto = Db.GetTable<ParcelaDeContratoDeFinanciamentoEntity>().Any(p => p.IdContrato == contrato.Id && p.ValorPago < p.ValorDaPrestacao)
                          where (incluirContratosEmAberto && emAberto) || (incluirContratosLiquidados && !emAberto)
                          select new
                          {
                              // Only these columns are fetched; the grouping and ordering below
                              // run in memory.
                              contrato.Id,
                              contrato.DataDaContratacao,
                              contrato.NumeroDoContrato,
                              contrato.IdEmpresa,
                              NomeDaEmpresa = empresa.Nome,
                              contrato.IdFornecedor,
                              NomeDoFornecedor = fornecedor.Nome
                          }).ToList();

            // Keys hold id and name, so lenders or companies sharing a name stay separate.
            // Contracts signed on the same date are ordered by number ascending. Only the year of
            // DataDaContratacao reaches the DTO.
            return new ArvoreDeContratosDeFinanciamentoDTO
            {
                Empresas = linhas
                    .GroupBy(l => new { l.IdEmpresa, l.NomeDaEmpresa })
                    .OrderBy(e => e.Key.NomeDaEmpresa)
                    .Select(e => new ArvoreDeContratosDeFinanciamentoDTO.Empresa
                    {
                        Id = e.Key.IdEmpresa,
                        Nome = e.Key.NomeDaEmpresa,
                        Fornecedores = e
                            .GroupBy(l => new { l.IdFornecedor, l.NomeDoFornecedor })
                            .OrderBy(f => f.Key.NomeDoFornecedor)
                            .Select(f => new ArvoreDeContratosDeFinanciamentoDTO.Fornecedor
                            {
                                Id = f.Key.IdFornecedor,
                                Nome = f.Key.NomeDoFornecedor,
                                Contratos = f
                                    .OrderByDescending(c => c.DataDaContratacao).ThenBy(c => c.NumeroDoContrato)
                                    .Select(c => new ArvoreDeContratosDeFinanciamentoDTO.Contrato
                                    {
                                        Id = c.Id,
                                        AnoDeContratacao = c.DataDaContratacao.Year,
                                        Numero = c.NumeroDoContrato
                                    }).ToList()
                            }).ToList()
                    }).ToList()
            };
        }
    }
}
