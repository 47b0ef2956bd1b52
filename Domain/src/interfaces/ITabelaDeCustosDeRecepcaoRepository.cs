/*
 * Declares access to TabelaDeCustosDeRecepcaoBO: Consulta and delete by table id, and save of one
 * table.
 */
using Domain.Graos;

namespace Domain.interfaces
{
    public interface ITabelaDeCustosDeRecepcaoRepository
    {
        TabelaDeCustosDeRecepcaoBO Consulta(int idTabela);
        void ExcluiTabela(int idTabela);
        void SalvaTabela(TabelaDeCustosDeRecepcaoBO tabela);
    }
}
