/*
 * Declares the storage contract for ContratoDeFinanciamentoBO: Consulta and Exclui by one id,
 * Lista by an id set, and Salva for one contract or a sequence.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IContratoDeFinanciamentoRepository
    {
        ContratoDeFinanciamentoBO ConsultaContrato(int idPayload);
        void ExcluiContrato(int idContrato);
        List<ContratoDeFinanciamentoBO> ListaContratos(IEnumerable<int> ids);
        void SalvaContrato(ContratoDeFinanciamentoBO contrato);
        void SalvaContratos(IEnumerable<ContratoDeFinanciamentoBO> contratos);
    }
}
