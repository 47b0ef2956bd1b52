/*
 * Declares the storage contract for FaturaBO, reachable by its own id, by nota de débito or by
 * nota fiscal de serviços, or listed for a nota fiscal de saída; retenções of a conta a receber
 * come back as DTOs.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface IFaturaRepository
    {
        FaturaBO ConsultaFatura(int idOrigem);
        FaturaBO ConsultaFaturaDeNotaDeDebito(int id);
        FaturaBO ConsultaFaturaDeNotaFiscalDeServicos(int idNota);
        void ExcluiFatura(int idFatura);
        List<FaturaBO> ListaFaturasDeNotaFiscalDeSaida(int idNota);
        List<RetencaoDeContaAReceberDTO> ListaRetencoesDeContaAReceber(int idContaAReceber);
        void SalvaFatura(FaturaBO fatura);
        void SalvaFaturas(IEnumerable<FaturaBO> faturas);
    }
}
