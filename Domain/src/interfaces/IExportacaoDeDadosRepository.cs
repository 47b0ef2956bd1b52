/*
 * Declares a single Salva for ExportacaoDeDadosBO.
 */
using Domain.Integracao;

namespace Domain.interfaces
{
    public interface IExportacaoDeDadosRepository
    {
        void SalvaExportacao(ExportacaoDeDadosBO exportacaoBO);
    }
}
