/*
 * Declares a contract for GrupoDeEstoqueBO: save, delete by id, and two id lookups with identical
 * signatures, ConsultaGrupo and ConsultaGrupoSemUsarCahe.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IGrupoDeEstoqueRepository
    {
        GrupoDeEstoqueBO ConsultaGrupo(int _idGrupo);
        GrupoDeEstoqueBO ConsultaGrupoSemUsarCahe(int idGrupo);
        void ExcluiGrupo(int idGrupo);
        void SalvaGrupo(GrupoDeEstoqueBO grupo);
    }
}
