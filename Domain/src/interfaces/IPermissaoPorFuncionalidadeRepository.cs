/*
 * Declares access to PermissaoPorFuncionalidadeBO: a lookup by profile id plus a second int,
 * cONSULTA_LANCAMENTOS_DE_MESES_FECHADOS, batch insert, and delete by version id.
 */
using System.Collections.Generic;
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface IPermissaoPorFuncionalidadeRepository
    {
        PermissaoPorFuncionalidadeBO ConsultaPermissao(int idPerfil, int cONSULTA_LANCAMENTOS_DE_MESES_FECHADOS);
        void ExcluiPermissoes(int idVersao);
        void IncluiPermissoes(IEnumerable<PermissaoPorFuncionalidadeBO> permissoes);
    }
}
