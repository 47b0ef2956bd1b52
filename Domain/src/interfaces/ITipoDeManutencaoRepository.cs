/*
 * Declares access to TipoDeManutencaoBO: Consulta and Exclui by int id, and Salva.
 */
using Domain.Frota;

namespace Domain.interfaces
{
    public interface ITipoDeManutencaoRepository
    {
        TipoDeManutencaoBO Consulta(int idTipo);
        void Exclui(int idTipo);
        void Salva(TipoDeManutencaoBO tipo);
    }
}
