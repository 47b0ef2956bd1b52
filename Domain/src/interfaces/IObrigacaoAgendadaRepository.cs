/*
 * Declares ObrigacaoAgendadaBO storage that mixes types: both lists return BOs, while one Salva
 * overload takes a single ObrigacaoAgendadaDTO and the other takes a collection of BOs.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Obrigacoes;

namespace Domain.interfaces
{
    public interface IObrigacaoAgendadaRepository
    {
        List<ObrigacaoAgendadaBO> Lista(int idCliente, int idObrigacao, DateTime dataInicial, DateTime dataFinal);
        /// <summary>
        /// Takes only a dataFinal, with no cliente, obrigacao or start date.
        /// </summary>
        List<ObrigacaoAgendadaBO> Lista(DateTime dataFinal);
        void Salva(ObrigacaoAgendadaDTO obrigacaoAgendada);
        void Salva(IEnumerable<ObrigacaoAgendadaBO> lista);
    }
}
