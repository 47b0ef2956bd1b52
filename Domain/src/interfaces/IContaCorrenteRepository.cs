/*
 * Declares the storage contract for ContaCorrenteBO, with a normal and a SemUsarCache lookup by id
 * and ListaIdsDasContasCorrentesPermitidas returning ids only.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IContaCorrenteRepository
    {
        ContaCorrenteBO ConsultaConta(int idContaCorrente);
        ContaCorrenteBO ConsultaContaSemUsarCache(int idConta);
        void Exclui(int idConta);
        List<ContaCorrenteBO> ListaContas();
        List<int> ListaIdsDasContasCorrentesPermitidas();
        void Salva(ContaCorrenteBO conta);
    }
}
