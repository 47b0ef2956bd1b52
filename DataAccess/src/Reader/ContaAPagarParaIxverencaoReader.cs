using System.Linq;
using Constants.Constants;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists a supplier's payables in a company whose principal is not yet fully tied to
    /// supplier invoices, with the amount already tied to each one.
    /// </summary>
    public class ContaAPagarParaIxverencaoReader : BasicReader
    {
        public ContasAPagarParaIxverencaoDTO Lista(int idEmpresa, int idFornecedor)
        {
            var itens = from conta in Db.GetTable<ContaAPagar>()
                        where conta.IdEmpresa == idEmpresa && conta.IdFornecedor == idFornecedor
                        let ixverendo = Db.GetTable<IxverencaoDeNotaFiscalDeFornecedor>()
                            .Where(i => i.TipoDeIxverencao == TiposDeIxverencaoDeNotasFiscaisDeFornecedores.ContaAPagar && i.IdObjeto == conta.Id)
                            .Sum(i => (decimal?)i.Valor) ?? 0m
                        let ultimoPagamento = Db.GetTable<PagamentoDeTitulo>()
                            .Where(p => p.IdContaAPagar == conta.Id)
                            .Max(p => (System.DateTime?)p.DataPagamento)
                        where conta.ValorPrincipal > ixverendo
                        orderby conta.DataVencimento, conta.NumeroDocumento
                        select new ContasAPagarParaIxverencaoDTO.Item
                        {
                            Id = conta.Id,
                            DataEmissao = conta.DataEmissao,
                            DataVencimento = conta.DataVencimento,
                            DataDoUltimoPagamento = ultimoPagamento,
                            NumeroDocumento = conta.NumeroDocumento,
                            NumeroParcela = conta.NumeroParcela,
                            Tipo = conta.Tipo,
                            Valor = conta.ValorPrincipal,
                            ValorIxverendo = ixverendo
                        };
            return new ContasAPagarParaIxverencaoDTO { Itens = itens.ToList() };
        }
    }
}
