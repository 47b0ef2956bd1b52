/*
 * Reads every payment authorization with its checking account and that account's company in one
 * query, then builds the nested tree in memory from those flat rows. All three joins are inner
 * joins. An authorization whose account or company row is missing is therefore dropped. A company
 * or account with no authorizations never appears.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The tree of the payment authorizations: companies by name, their checking accounts by name
    /// and each account's authorizations, newest first.
    /// </summary>
    public class ArvoreDeAutorizacoesDePagamentoReader : BasicReader
    {
        /// <summary>
        /// With no authorizations, Empresas is an empty list rather than null.
        /// </summary>
        public ArvoreDeAutorizacoesDePagamentoDTO Consulta()
        {
            // ToList ends the database work here; all grouping and ordering below runs in memory
            // on these rows.
            var linhas = (from autorizacao in Db.GetTable<AutorizacaoDePagamentoEntity>()
                          join conta in Db.GetTable<ContaCorrenteEntity>() on autorizacao.IdContaCorrente equals conta.Id
                          join empresa in Db.GetTable<EmpresaEntity>() on conta.IdEmpresa equals empresa.Id
                          select new
                          {
                              // Only these seven columns leave the database, which is all the tree
                              // needs.
                              autorizacao.Id,
                              autorizacao.DataDeReferencia,
                              autorizacao.PagamentoAutorizado,
                              IdConta = conta.Id,
                              NomeDaConta = conta.Nome,
                              IdEmpresa = empresa.Id,
                              NomeDaEmpresa = empresa.Nome
                          }).ToList();

            // Each group key carries both id and name, so two companies or accounts sharing a name
            // stay separate nodes, placed next to each other by the name order. Authorizations on
            // the same reference date fall back to id descending: ids 7 and 9 on one date list as
            // 9, then 7.
            return new ArvoreDeAutorizacoesDePagamentoDTO
            {
                Empresas = linhas
                    .GroupBy(l => new { l.IdEmpresa, l.NomeDaEmpresa })
                    .OrderBy(e => e.Key.NomeDaEmpresa)
                    .Select(e => new ArvoreDeAutorizacoesDePagamentoDTO.Empresa
                    {
                        Id = e.Key.IdEmpresa,
                        Nome = e.Key.NomeDaEmpresa,
                        ContasCorrentes = e
                            .GroupBy(l => new { l.IdConta, l.NomeDaConta })
                            .OrderBy(c => c.Key.NomeDaConta)
                            .Select(c => new ArvoreDeAutorizacoesDePagamentoDTO.ContaCorrente
                            {
                                Id = c.Key.IdConta,
                                Nome = c.Key.NomeDaConta,
                                Autorizacoes = c
                                    .OrderByDescending(a => a.DataDeReferencia).ThenByDescending(a => a.Id)
                                    .Select(a => new ArvoreDeAutorizacoesDePagamentoDTO.Autorizacao
                                    {
                                        Id = a.Id,
                                        DataDeReferencia = a.DataDeReferencia,
                                        PagamentoAutorizado = a.PagamentoAutorizado
                                    }).ToList()
                            }).ToList()
                    }).ToList()
            };
        }
    }
}
