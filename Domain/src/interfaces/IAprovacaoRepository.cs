/*
 * Contract for AprovacaoBO: lookup by id, insert one or many, save, and two listings of pending
 * approvals, one for a single id and one for a set of ids, each also taking an int code.
 */
using System.Collections.Generic;
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface IAprovacaoRepository
    {
        AprovacaoBO ConsultaAprovacao(int id);
        void IncluiAprovacao(AprovacaoBO aprovacaoAAlterarVencimentoDeConta);
        void IncluiAprovacoes(IEnumerable<AprovacaoBO> aprovacoesAGerar);
        List<AprovacaoBO> ListaAprovacoesPendentes(int codigo, int idConta);
        List<AprovacaoBO> ListaAprovacoesPendentes(int alteracaoDeVencimentoDeConta, IEnumerable<int> ids);
        void SalvaAprovacao(AprovacaoBO aprovacao);
    }
}
