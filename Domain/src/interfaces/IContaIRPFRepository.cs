/*
 * Declares the storage contract for ContaIRPFBO, mirroring most of IContaContabilRepository:
 * normal and SemUsarCache lookups, highest codigo reduzido and grau as ints, and single or batch
 * Salva.
 */
using System.Collections.Generic;
using Domain.IRPF;

namespace Domain.interfaces
{
    public interface IContaIRPFRepository
    {
        ContaIRPFBO ConsultaConta(int idContaIRPF);
        ContaIRPFBO ConsultaContaSemUsarCache(int idConta);
        int ConsultaMaiorCodigoReduzido();
        int ConsultaMaiorGrau();
        void Exclui(int idConta);
        List<ContaIRPFBO> ListaContas();
        void Salva(ContaIRPFBO contaBusiness);
        void Salva(IEnumerable<ContaIRPFBO> contasSubordinadasTodosOsGraus);
    }
}
