/*
 * Loads the payables with the given ids and returns one row per payable, ordered by due date then
 * id, with its total value, the amount paid so far and its business unit's name. It runs three
 * queries: the payables, the payments summed per payable, and the unit names. The last two become
 * dictionaries that the final in-memory projection looks up by payable or unit id.
 */
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The documents behind payables, with what each was worth and how much of it is paid, for
    /// the payment notices and receipts.
    /// </summary>
    public class OrigemDeContaAPagarReader : BasicReader
    {
        public List<OrigemDeContaAPagarDTO> ListaOrigensDeContasAPagar(IEnumerable<int> idsContasAPagar)
        {
            // Duplicate ids are removed, and an empty input returns an empty list without touching
            // the database.
            var ids = idsContasAPagar.Distinct().ToList();
            if (!ids.Any())
                return new List<OrigemDeContaAPagarDTO>();

            var contas = (from conta in Db.GetTable<ContaAPagar>()
                          where ids.Contains(conta.Id)
                          select new
                          {
                              conta.Id,
                              conta.DataVencimento,
                              conta.NumeroParcela,
                              conta.ValorPrincipal,
                              conta.ValorDaVariacaoCambial,
                              conta.NumeroDocumento,
                              conta.DataEmissao,
                              conta.Observacoes,
                              conta.Origem,
                              conta.IdUnidadeDeNegocio
                          }).ToList();

            // Payments are summed per payable as principal plus exchange variation, the same way
            // Valor is computed below; e.g. payments of 50+2 and 30+1 give ValorPago 83.
            var pagos = (from pagamento in Db.GetTable<PagamentoDeTitulo>()
                         where ids.Contains(pagamento.IdContaAPagar)
                         group pagamento by pagamento.IdContaAPagar into pagamentos
                         select new { IdContaAPagar = pagamentos.Key, Valor = pagamentos.Sum(p => p.ValorPrincipal + p.ValorDaVariacaoCambial) })
                        .ToDictionary(p => p.IdContaAPagar, p => p.Valor);

            // Only units referenced by a loaded payable are fetched; a payable without a unit, or
            // whose unit row is not found, gets a null NomeDaUnidade.
            var idsUnidades = contas.Where(c => c.IdUnidadeDeNegocio.HasValue).Select(c => c.IdUnidadeDeNegocio.Value).Distinct().ToList();
            var unidades = Db.GetTable<DataAccess.Entity.UnidadeDeNegocioEntity>().Where(u => idsUnidades.Contains(u.Id))
                .Select(u => new { u.Id, u.Nome }).ToDictionary(u => u.Id, u => u.Nome);

            // A payable with no payments gets ValorPago 0. ValorDaOrigem repeats ValorPrincipal,
            // while Valor adds the exchange variation, e.g. a principal of 100 and a variation of
            // 5 give 105.
            return contas.OrderBy(c => c.DataVencimento).ThenBy(c => c.Id).Select(c => new OrigemDeContaAPagarDTO
            {
                IdContaAPagar = c.Id,
                DataVencimento = c.DataVencimento,
                NumeroParcela = c.NumeroParcela,
                ValorPrincipal = c.ValorPrincipal,
                Valor = c.ValorPrincipal + c.ValorDaVariacaoCambial,
                ValorPago = pagos.ContainsKey(c.Id) ? pagos[c.Id] : 0m,
                NumeroDocumento = c.NumeroDocumento,
                DataEntrada = c.DataEmissao,
                Descricao = c.Observacoes,
                Origem = c.Origem,
                NomeDaUnidade = c.IdUnidadeDeNegocio.HasValue && unidades.ContainsKey(c.IdUnidadeDeNegocio.Value) ? unidades[c.IdUnidadeDeNegocio.Value] : null,
                ValorDaOrigem = c.ValorPrincipal
            }).ToList();
        }
    }
}
