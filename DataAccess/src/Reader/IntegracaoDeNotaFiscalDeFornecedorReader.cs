/*
 * Lists a supplier invoice's integration records. Each is left-joined to a payable only when its
 * type is the payable type. A per-row subquery sums the principal paid on that payable, and
 * records of other types get no due date and zero amounts.
 */
using System.Collections.Generic;
using System.Linq;
using Constants.Constants;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the links of a supplier invoice to the items it was settled with; a link to a payable
    /// carries the payable's due date, principal and the principal paid on it so far.
    /// </summary>
    public class IntegracaoDeNotaFiscalDeFornecedorReader : BasicReader
    {
        public List<IntegracaoDeNotaFiscalDeFornecedorDTO> ListaIntegracoesDaNota(int idNota)
        {
            // The composite key matches a record to a payable only when its type equals the
            // payable constant and its object id is the payable's id; DefaultIfEmpty keeps
            // unmatched records with a null payable.
            var integracoes = from i in Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>()
                              join conta in Db.GetTable<ContaAPagar>() on new { Tipo = i.TipoDeIntegracao, i.IdObjeto } equals new { Tipo = TiposDeIntegracaoDeNotasFiscaisDeFornecedores.ContaAPagar, IdObjeto = conta.Id } into contas
                              from conta in contas.DefaultIfEmpty()
                              where i.IdNotaFiscal == idNota
                              orderby i.Data, i.Id
                              select new IntegracaoDeNotaFiscalDeFornecedorDTO
                              {
                                  // For ValorPago, the nullable cast makes Sum give null when
                                  // there are no payments, which becomes 0; payments of 100 and 50
                                  // give 150.
                                  Id = i.Id,
                                  IdNotaFiscal = i.IdNotaFiscal,
                                  TipoDeIntegracao = i.TipoDeIntegracao,
                                  Data = i.Data,
                                  IdObjeto = i.IdObjeto,
                                  Valor = i.Valor,
                                  DataVencimento = conta == null ? null : conta.DataVencimento,
                                  ValorDoObjeto = conta == null ? 0m : conta.ValorPrincipal,
                                  ValorPago = conta == null ? 0m : (Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == conta.Id).Sum(p => (decimal?)p.ValorPrincipal) ?? 0m)
                              };
            return integracoes.ToList();
        }
    }
}
