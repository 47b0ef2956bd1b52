/*
 * Reads cheques waiting to be issued, either listing those of one current account by date or
 * fetching one by id; both paths use the same projection query.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the cheques waiting to be issued from a current account.
    /// </summary>
    public class ChequesAEmitirReader : BasicReader
    {
        private IQueryable<ChequeAEmitirDTO> QueryCheques
        {
            get
            {
                return from cheque in Db.GetTable<ChequeAEmitirEntity>()
                       select new ChequeAEmitirDTO
                       {
                           Id = cheque.Id,
                           TimeStamp = cheque.TimeStamp,
                           IdContaCorrente = cheque.IdContaCorrente,
                           Data = cheque.Data,
                           IdClienteFornecedor = cheque.IdClienteFornecedor,
                           NomeDoFavorecido = cheque.NomeDoFavorecido,
                           Valor = cheque.Valor
                       };
            }
        }

        public List<ChequeAEmitirDTO> ListaChequesAEmitir(int idContaCorrente)
        {
            // Ordering by Data and then by Id keeps cheques of the same date in a fixed order. An
            // account with no such cheques gives an empty list.
            return QueryCheques.Where(c => c.IdContaCorrente == idContaCorrente).OrderBy(c => c.Data).ThenBy(c => c.Id).ToList();
        }

        public ChequeAEmitirDTO ConsultaChequeAEmitir(int idChequeAEmitir)
        {
            // Returns null when no cheque has that id; the lookup is not limited to any account.
            return QueryCheques.FirstOrDefault(c => c.Id == idChequeAEmitir);
        }
    }
}
