/*
 * Declares batch Exclui by id and Salva taking an ExportacaoIRPFDTO rather than a business object.
 */
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.interfaces
{
    public interface IExportacaoIRPFRepository
    {
        void ExcluiExportacoes(IEnumerable<int> idsExportacoes);
        void SalvaExportacao(ExportacaoIRPFDTO exportacao);
    }
}
