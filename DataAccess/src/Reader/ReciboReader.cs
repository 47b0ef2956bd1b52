using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the receipt issued for a document (its origin and the origin's Id).
    /// </summary>
    public class ReciboReader : BasicReader
    {
        /// <summary>
        /// The receipt of the given origin, or null when none was issued; with more than one, the
        /// latest.
        /// </summary>
        public ReciboDTO ConsultaRecibo(string origem, int idOrigem)
        {
            return Db.GetTable<ReciboEntity>()
                .Where(recibo => recibo.Origem == origem && recibo.IdOrigem == idOrigem)
                .OrderByDescending(recibo => recibo.Id)
                .Select(recibo => new ReciboDTO
                {
                    Id = recibo.Id,
                    TimeStamp = recibo.TimeStamp,
                    DataDeEmissao = recibo.DataDeEmissao,
                    Valor = recibo.Valor,
                    Origem = recibo.Origem,
                    IdOrigem = recibo.IdOrigem,
                    Texto = recibo.Texto,
                    IdFornecedor = recibo.IdFornecedor
                })
                .FirstOrDefault();
        }
    }
}
