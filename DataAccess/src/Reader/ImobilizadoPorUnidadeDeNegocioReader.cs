/*
 * Loads the matching active items in one query. It then groups them in memory into a dictionary
 * keyed by business unit id, each holding a dictionary keyed by accounting account id with the
 * items' ids and current values.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The active fixed-asset items' current values, grouped by business unit and then by
    /// accounting account.
    /// </summary>
    public class ImobilizadoPorUnidadeDeNegocioReader : BasicReader
    {
        public ImobilizadoPorUnidadeDeNegocioDTO MontaRelatorio(IEnumerable<int> idsEmpresas, IEnumerable<int> idsUnidadesDeNegocio)
        {
            // Both id sequences are turned into lists before the query. An empty list matches no
            // item, so the report comes back with no groups.
            var empresas = idsEmpresas.ToList();
            var unidades = idsUnidadesDeNegocio.ToList();
            // Items without a business unit are dropped even when the other conditions match.
            var itens = Db.GetTable<ItemDeImobilizadoEntity>()
                          .Where(i => i.Ativo && empresas.Contains(i.IdEmpresa) && i.IdUnidadeDeNegocio.HasValue && unidades.Contains(i.IdUnidadeDeNegocio.Value))
                          .Select(i => new { i.Id, IdUnidade = i.IdUnidadeDeNegocio.Value, i.IdContaContabil, i.ValorAtual, i.Codigo })
                          .ToList();

            // A unit with no matching item has no key in Grupos. Within an account, items are
            // ordered by code.
            return new ImobilizadoPorUnidadeDeNegocioDTO
            {
                Grupos = itens.GroupBy(i => i.IdUnidade).ToDictionary(unidade => unidade.Key, unidade => new ImobilizadoPorUnidadeDeNegocioDTO.Grupo
                {
                    IdUnidadeDeNegocio = unidade.Key,
                    Subgrupos = unidade.GroupBy(i => i.IdContaContabil).ToDictionary(conta => conta.Key, conta => new ImobilizadoPorUnidadeDeNegocioDTO.Subgrupo
                    {
                        IdContaContabil = conta.Key,
                        Itens = conta.OrderBy(i => i.Codigo).Select(i => new ImobilizadoPorUnidadeDeNegocioDTO.Item { IdItemDeImobilizado = i.Id, Valor = i.ValorAtual }).ToList()
                    })
                })
            };
        }
    }
}
