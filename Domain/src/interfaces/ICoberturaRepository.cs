/*
 * Declares batch saving of CoberturaBO objects and ExcluiCoberturasDaPesagemVacinacao, keyed by
 * one idPesagemVacinacao.
 */
using System.Collections.Generic;
using Domain.Pecuaria;

namespace Domain.interfaces
{
    public interface ICoberturaRepository
    {
        void ExcluiCoberturasDaPesagemVacinacao(int idPesagemVacinacao);
        void SalvaCoberturas(IEnumerable<CoberturaBO> coberturas);
    }
}
