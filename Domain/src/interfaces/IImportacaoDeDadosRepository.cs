/*
 * Declares a write-only contract with one method that saves an ImportacaoDeDadosBO.
 */
using Domain.Integracao;

namespace Domain.interfaces
{
    public interface IImportacaoDeDadosRepository
    {
        void SalvaImportacao(ImportacaoDeDadosBO importacaoBO);
    }
}
