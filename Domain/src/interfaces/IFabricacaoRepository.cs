/*
 * Declares the storage contract for FabricacaoBO: Consulta and Exclui by one id, Salva for one
 * object or a sequence.
 */
using System.Collections.Generic;
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IFabricacaoRepository
    {
        FabricacaoBO ConsultaFabricacao(int id);
        void ExcluiFabricacao(int id);
        void SalvaFabricacao(FabricacaoBO bo);
        void SalvaFabricacoes(IEnumerable<FabricacaoBO> bos);
    }
}
