using Domain.Ixverencao;

namespace Domain.interfaces
{
    public interface IExportacaoDeDadosRepository
    {
        void SalvaExportacao(ExportacaoDeDadosBO exportacaoBO);
    }
}
