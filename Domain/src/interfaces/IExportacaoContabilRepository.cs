/*
 * Declares Salva for one ExportacaoContabilBO and Exclui for a set of exportação ids.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IExportacaoContabilRepository
    {
        void ExcluiExportacoes(IEnumerable<int> idsExportacoes);
        void SalvaExportacao(ExportacaoContabilBO exportacao);
    }
}
