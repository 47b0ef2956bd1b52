/*
 * Declares the storage contract for ContaAReceberBO, addressed by id, by origem and idOrigem, by
 * cliente with document and parcel numbers, by fatura ids or from an
 * ArquivoDeRetornoDeCobrancaDTO. Exclui accepts loaded objects, an id set or one id; Salva accepts
 * one object or a sequence.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IContaAReceberRepository
    {
        ContaAReceberBO Consulta(int idOrigem);
        void Exclui(IEnumerable<ContaAReceberBO> contasAReceber);
        void Exclui(IEnumerable<int> idsContasAReceber);
        void Exclui(int idContaAReceber);
        List<ContaAReceberBO> Lista(IEnumerable<int> idsContasAReceber);
        List<ContaAReceberBO> Lista(string origem, int idOrigem);
        List<ContaAReceberBO> ListaContasAReceber(ArquivoDeRetornoDeCobrancaDTO arquivo);
        List<ContaAReceberBO> ListaContasAReceber(int idCliente, string numeroDocumento, string numeroParcela);
        List<ContaAReceberBO> ListaContasAReceberComCambioEmAberto(int idMoeda);
        List<ContaAReceberBO> ListaContasAReceberDeFaturas(IEnumerable<int> idsFaturas);
        List<ContaAReceberBO> ListaContasAReceberPorOrigem(int idUnidadeDeNegocio, string origem, int idOrigemInicial, int idOrigemFinal);
        /// <summary>
        /// Returns DTOs rather than business objects, as one list for the whole id set.
        /// </summary>
        List<PartidaContabilDeContaAReceberDTO> ListaPartidasContabeis(IEnumerable<int> idsContasAReceber);
        void Salva(IEnumerable<ContaAReceberBO> contasAReceber);
        void Salva(ContaAReceberBO contaAReceber);
    }
}
