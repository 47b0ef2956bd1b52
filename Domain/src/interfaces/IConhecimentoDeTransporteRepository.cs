/*
 * Declares the storage contract for ConhecimentoDeTransporteBO: single-id Consulta and Exclui,
 * Lista by id set or by linked autorização de pagamento id, and Salva for one or a sequence.
 */
using System.Collections.Generic;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IConhecimentoDeTransporteRepository
    {
        ConhecimentoDeTransporteBO ConsultaConhecimento(int idConhecimento);
        void ExcluiConhecimento(int idConhecimento);
        List<ConhecimentoDeTransporteBO> ListaConhecimentos(IEnumerable<int> idsOrigens);
        List<ConhecimentoDeTransporteBO> ListaConhecimentosVinculadosAAutorizacaoDePagamento(int idAutorizacao);
        void SalvaConhecimento(ConhecimentoDeTransporteBO conhecimento);
        void SalvaConhecimentos(IEnumerable<ConhecimentoDeTransporteBO> conhecimentosDeCompra);
    }
}
