/*
 * Declares access to VersaoDePermissaoPorFuncionalidadeBO: a parameterless lookup of the latest
 * version, delete by version id, and insert.
 */
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface IVersaoDePermissaoPorFuncionalidadeRepository
    {
        VersaoDePermissaoPorFuncionalidadeBO ConsultaUltimaVersao();
        void ExcluiVersao(int idVersao);
        void IncluiVersao(VersaoDePermissaoPorFuncionalidadeBO versao);
    }
}
