/*
 * Lists payables that share an origin (Origem and IdOrigem) with at least one receivable, each
 * next to the totals billed and received on that origin. One database query filters, joins the
 * names and computes each figure as a correlated subquery.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The payables that have receivables from the same origin document (the same Origem and
    /// IdOrigem): what was paid to the supplier next to what was billed to and received from the
    /// client.
    /// </summary>
    public class ContasAPagarVinculadasAContasAReceberReader : BasicReader
    {
        public ContasAPagarVinculadasAContasAReceberDTO EmiteRelatorio(FiltroDeContasAPagarVinculadasAContasAReceberDTO filtro)
        {
            var receber = Db.GetTable<ContaAReceber>();
            // Payables without an IdOrigem are excluded before any receivable is matched.
            var itens = (from conta in Db.GetTable<ContaAPagar>()
                         where conta.IdOrigem != null && receber.Any(r => r.Origem == conta.Origem && r.IdOrigem == conta.IdOrigem)
                         join empresa in Db.GetTable<EmpresaEntity>() on conta.IdEmpresa equals empresa.Id
                         join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on conta.IdFornecedor equals fornecedor.Id
                         let idCliente = receber.Where(r => r.Origem == conta.Origem && r.IdOrigem == conta.IdOrigem).Min(r => r.IdCliente)
                         join cliente in Db.GetTable<ClienteFornecedorEntity>() on idCliente equals cliente.Id
                         orderby empresa.Nome, cliente.Nome, conta.DataVencimento, conta.Id
                         select new ContasAPagarVinculadasAContasAReceberDTO.Item
                         {
                             IdContaAPagar = conta.Id,
                             IdEmpresa = conta.IdEmpresa,
                             IdCliente = idCliente,
                             NumeroDocumento = conta.NumeroDocumento,
                             NumeroDoPedido = conta.NumeroDoPedido,
                             DataEmissao = conta.DataEmissao ?? conta.DataVencimento,
                             DataVencimento = conta.DataVencimento,
                             NumeroParcela = conta.NumeroParcela,
                             ValorPrincipal = conta.ValorPrincipal,
                             ValorPago = Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == conta.Id).Sum(p => (decimal?)p.ValorPrincipal) ?? 0m,
                             DataDoUltimoPagamento = Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == conta.Id).Max(p => (System.DateTime?)p.DataPagamento),
                             ValorFaturado = receber.Where(r => r.Origem == conta.Origem && r.IdOrigem == conta.IdOrigem).Sum(r => (decimal?)r.ValorPrincipal) ?? 0m,
                             ValorRecebido = (from recebimento in Db.GetTable<RecebimentoDeTitulo>()
                                              join r in receber on recebimento.IdContaAReceber equals r.Id
                                              where r.Origem == conta.Origem && r.IdOrigem == conta.IdOrigem
                                              select (decimal?)recebimento.ValorPrincipal).Sum() ?? 0m,
                             NomeDaEmpresa = empresa.Nome,
                             NomeDoCliente = cliente.Nome,
                             NomeDoFornecedor = fornecedor.Nome,
                             CnpjDoFornecedor = fornecedor.Juridica ? fornecedor.Cnpj : fornecedor.Cpf
                         }).ToList();

            return new ContasAPagarVinculadasAContasAReceberDTO { Itens = itens };
        }
    }
}
