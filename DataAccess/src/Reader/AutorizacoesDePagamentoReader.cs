/*
 * Assembles one payment authorization in three reads. The first gets the header, joined to its
 * checking account for the company and name. The second gets the items, joined to their payable,
 * supplier and optional business unit. The third gets the bank accounts of every supplier among
 * the items in one query. Those accounts are then matched to items in memory by supplier id, so
 * the item list must be built before they can be attached.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// One payment authorization with the accounts payable it authorizes, what each owes and has
    /// paid (principal and exchange variation), and the supplier's (first) bank account to pay to.
    /// </summary>
    public class AutorizacoesDePagamentoReader : BasicReader
    {
        /// <summary>
        /// Null when there is no such authorization.
        /// </summary>
        public AutorizacaoDePagamentoDTO Consulta(int idAutorizacao)
        {
            // This is an inner join, so an authorization whose checking account row is absent also
            // yields null, not just an unknown id.
            var autorizacao = (from a in Db.GetTable<AutorizacaoDePagamentoEntity>()
                               where a.Id == idAutorizacao
                               join conta in Db.GetTable<ContaCorrenteEntity>() on a.IdContaCorrente equals conta.Id
                               select new { a, conta.IdEmpresa, conta.Nome }).FirstOrDefault();
            if (autorizacao == null) return null;

            // Items whose payable or supplier is missing drop out through the inner joins. The
            // business unit is a left join, so NomeDaUnidadeDeNegocio is null when the payable has
            // none.
            var itens = (from item in Db.GetTable<ItemDeAutorizacaoDePagamentoEntity>()
                         where item.IdAutorizacao == idAutorizacao
                         join conta in Db.GetTable<ContaAPagar>() on item.IdContaAPagar equals conta.Id
                         join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on conta.IdFornecedor equals fornecedor.Id
                         join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on conta.IdUnidadeDeNegocio equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         orderby conta.DataVencimento, fornecedor.Nome, item.Id
                         select new AutorizacaoDePagamentoDTO.Item
                         {
                             // ValorPago sums every payment of the payable, not only this
                             // authorization's, and is 0 when there is none. E.g. principal 1000
                             // plus variation 50 gives ValorTotal 1050, and payments of 300+20 and
                             // 100+0 give ValorPago 420.
                             Id = item.Id,
                             IdAutorizacao = item.IdAutorizacao,
                             IdContaAPagar = item.IdContaAPagar,
                             IdFornecedor = conta.IdFornecedor,
                             DataDeVencimento = conta.DataVencimento,
                             ValorTotal = conta.ValorPrincipal + conta.ValorDaVariacaoCambial,
                             ValorPago = Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == conta.Id).Sum(p => (decimal?)(p.ValorPrincipal + p.ValorDaVariacaoCambial)) ?? 0m,
                             ValorAutorizado = item.ValorAutorizado,
                             FormaDeCobranca = conta.FormaDeCobranca,
                             CodigoDeBarras = conta.CodigoDeBarras,
                             Observacoes = conta.Observacoes,
                             NomeDaUnidadeDeNegocio = unidade.Nome,
                             NumeroDocumento = conta.NumeroDocumento,
                             NomeDoFornecedor = fornecedor.Nome
                         }).ToList();

            // Distinct ids keep the IN list of the next query short. With no items the list is
            // empty and no account is found.
            var idsFornecedores = itens.Select(i => i.IdFornecedor).Distinct().ToList();
            // Ordering by Id before grouping makes First pick each supplier's lowest-id account.
            // Accounts whose bank is missing are skipped by the inner join.
            var contas = (from conta in Db.GetTable<ContaCorrenteDeClienteFornecedorEntity>()
                          where idsFornecedores.Contains(conta.IdClienteFornecedor)
                          join banco in Db.GetTable<Banco>() on conta.IdBanco equals banco.Id
                          orderby conta.Id
                          select new { conta.Id, conta.IdClienteFornecedor, banco.Codigo, banco.Nome, conta.Agencia, conta.NumeroDaConta }).ToList()
                         .GroupBy(c => c.IdClienteFornecedor).ToDictionary(g => g.Key, g => g.First());
            // Items whose supplier has no account keep ContaFavorecida unset.
            foreach (var item in itens.Where(i => contas.ContainsKey(i.IdFornecedor)))
            {
                var conta = contas[item.IdFornecedor];
                item.ContaFavorecida = new AutorizacaoDePagamentoDTO.ContaCorrente
                {
                    IdAutorizacao = idAutorizacao,
                    IdFornecedor = item.IdFornecedor,
                    IdConta = conta.Id,
                    CodigoDoBanco = conta.Codigo,
                    NomeDoBanco = conta.Nome,
                    CodigoAgencia = conta.Agencia,
                    Numero = conta.NumeroDaConta
                };
            }

            return new AutorizacaoDePagamentoDTO
            {
                Id = autorizacao.a.Id,
                TimeStamp = autorizacao.a.TimeStamp,
                DataDeReferencia = autorizacao.a.DataDeReferencia,
                IdContaCorrente = autorizacao.a.IdContaCorrente,
                IdEmpresa = autorizacao.IdEmpresa,
                DescricaoDaContaCorrente = autorizacao.Nome,
                PagamentoAutorizado = autorizacao.a.PagamentoAutorizado,
                Itens = itens
            };
        }
    }
}
