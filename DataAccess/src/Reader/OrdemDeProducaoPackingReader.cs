/*
 * Loads one packing production order header by Id and returns null when it does not exist. A
 * second query then attaches the Ids of its related sales invoices, in ascending order.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads one packing production order with the sales invoices related to it.
    /// </summary>
    public class OrdemDeProducaoPackingReader : BasicReader
    {
        /// <summary>
        /// The order with the given Id, or null.
        /// </summary>
        public OrdemDeProducaoPackingDTO ConsultaOrdem(int idOrdem)
        {
            // The header is projected straight into the DTO, so only these columns are read.
            var ordem = Db.GetTable<OrdemDeProducaoPackingEntity>()
                .Where(o => o.Id == idOrdem)
                .Select(o => new OrdemDeProducaoPackingDTO
                {
                    Id = o.Id,
                    TimeStamp = o.TimeStamp,
                    DataDeLancamento = o.DataDeLancamento,
                    IdCliente = o.IdCliente,
                    IdPackingHouse = o.IdPackingHouse
                })
                .FirstOrDefault();
            if (ordem == null)
                return null;

            // Only the invoice Ids are read. An order with no related invoice gets an empty list.
            ordem.NotasFiscaisDeSaida = Db.GetTable<RelacaoNotaFiscalDeSaidaPackingEntity>()
                .Where(relacao => relacao.IdOrdemDeProducao == idOrdem)
                .OrderBy(relacao => relacao.IdNotaFiscalDeSaida)
                .Select(relacao => new OrdemDeProducaoPackingDTO.NotaFiscalDeSaidaDTO { IdNotaFiscalDeSaida = relacao.IdNotaFiscalDeSaida })
                .ToList();
            return ordem;
        }
    }
}
