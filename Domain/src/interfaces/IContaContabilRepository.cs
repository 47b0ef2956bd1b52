/*
 * Declares the storage contract for ContaContabilBO, with a normal and a SemUsarCache lookup by
 * id, lookups by parameter name, and ConsultaMaiorCodigoReduzido and ConsultaMaiorGrau returning
 * ints.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IContaContabilRepository
    {
        ContaContabilBO ConsultaConta(int idContaContabil);
        ContaContabilBO ConsultaContaParametrizada(string nomeDoParametro);
        ContaContabilBO ConsultaContaSemUsarCache(int id);
        int ConsultaMaiorCodigoReduzido();
        int ConsultaMaiorGrau();
        void Exclui(int idConta);
        List<ContaContabilBO> ListaContas();
        Dictionary<string, ContaContabilBO> ListaContasParametrizadas();
        void Salva(ContaContabilBO conta);
        void Salva(IEnumerable<ContaContabilBO> contasSubordinadasTodosOsGraus);
    }
}
