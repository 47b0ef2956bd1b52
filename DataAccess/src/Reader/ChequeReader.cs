/*
 * Fetches one cheque by id, projected to the cheque DTO inside the query, including its timestamp,
 * situation and current account.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    public class ChequeReader : BasicReader
    {
        /// <summary>
        /// Null when there is no such cheque.
        /// </summary>
        public ChequesDTO.Cheque ConsultaCheque(int idCheque)
        {
            // The id filter and the projection both run in the query, and FirstOrDefault yields
            // the match or null.
            return Db.GetTable<ChequeEntity>().Where(c => c.Id == idCheque).Select(c => new ChequesDTO.Cheque
            {
                IdCheque = c.Id,
                TimeStamp = c.TimeStamp,
                Numero = c.Numero,
                Situacao = c.Situacao,
                DataDeEmissao = c.DataDeEmissao,
                NomeDoFavorecido = c.NomeDoFavorecido,
                Valor = c.Valor,
                IdContaCorrente = c.IdContaCorrente
            }).FirstOrDefault();
        }
    }
}
