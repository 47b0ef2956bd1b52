/*
 * Declares access to PerfilBO: lookup and delete by int id, and save.
 */
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface IPerfilRepository
    {
        PerfilBO ConsultaPerfil(int idPerfil);
        void ExcluiPerfil(int idPerfil);
        void SalvaPerfil(PerfilBO perfil);
    }
}
