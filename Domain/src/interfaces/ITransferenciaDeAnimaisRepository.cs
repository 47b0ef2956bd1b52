/*
 * Declares access to TransferenciaDeAnimaisBO: lookup by id and save of one or many, with two
 * deletes, one by a sequence of transfer ids and one by a PesagemVacinacao id.
 */
using System.Collections.Generic;
using Domain.Pecuaria;

namespace Domain.interfaces
{
    public interface ITransferenciaDeAnimaisRepository
    {
        TransferenciaDeAnimaisBO ConsultaTransferencia(int id);
        void ExcluiTransferencias(IEnumerable<int> idsDasTransferencias);
        void ExcluiTransferenciasRelacionadasAPesagemVacinacao(int idPesagemVacinacao);
        void SalvaTransferencia(TransferenciaDeAnimaisBO bo);
        void SalvaTransferencias(IEnumerable<TransferenciaDeAnimaisBO> transferencias);
    }
}
