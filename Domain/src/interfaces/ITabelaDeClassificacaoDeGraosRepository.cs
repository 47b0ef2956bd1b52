/*
 * Declares access to TabelaDeClassificacaoDeGraosBO: lookup and delete by table id, and save of
 * one table.
 */
using Domain.Graos;

namespace Domain.interfaces
{
    public interface ITabelaDeClassificacaoDeGraosRepository
    {
        TabelaDeClassificacaoDeGraosBO ConsultaTabela(int idTabela);
        void ExcluiTabela(int idTabela);
        void SalvaTabela(TabelaDeClassificacaoDeGraosBO tabela);
    }
}
