/*
 * Declares batch Exclui by id and Salva taking an ExportacaoEFDDTO rather than a business object.
 */
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.interfaces
{
    public interface IExportacaoEFDRepository
    {
        void ExcluiExportacoes(IEnumerable<int> idsExportacoes);
        void SalvaExportacao(ExportacaoEFDDTO exportacao);
    }
}
