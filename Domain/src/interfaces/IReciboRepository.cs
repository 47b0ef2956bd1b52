/*
 * Declares access to ReciboBO: lookup by an origin string plus origin id, delete by id, and batch
 * insert, with two saves, one taking the BO and one a ReciboDTO.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IReciboRepository
    {
        ReciboBO ConsultaRecibo(string origem, int idOrigem);
        void ExcluiRecibo(int idRecibo);
        void IncluiRecibos(IEnumerable<ReciboBO> recibos);
        void Salva(ReciboBO recibo);
        void SalvaRecibo(ReciboDTO recibo);
    }
}
