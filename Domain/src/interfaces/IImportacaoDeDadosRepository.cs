using Domain.Ixverencao;

namespace Domain.interfaces
{
    public interface IImportacaoDeDadosRepository
    {
        void SalvaImportacao(ImportacaoDeDadosBO importacaoBO);
    }
}
