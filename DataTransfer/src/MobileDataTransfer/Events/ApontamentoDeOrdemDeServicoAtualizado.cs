/*
 * Reports a new state of one service-order record, found by the pair IdOrdem and IdApontamento.
 * Its fields match OrdensDeServicosMDTO.Apontamento plus IdOrdem. Nothing here says whether a null
 * value clears a field or leaves it unchanged, so a receiver must settle that for each field.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace MobileDataTransfer.Events
{
    [AddINotifyPropertyChangedInterface]
    public class ApontamentoDeOrdemDeServicoAtualizado
    {
        public decimal? AreaRealizada { get; set; }
        public DateTime? DataEHoraInicio { get; set; }
        public DateTime? DataEHoraTermino { get; set; }
        public decimal? HorasTrabalhadas { get; set; }
        public decimal? HorimetroFinal { get; set; }
        public decimal? HorimetroInicial { get; set; }
        public int IdApontamento { get; set; }
        public int? IdCombustivel { get; set; }
        public int? IdImplemento1 { get; set; }
        public int? IdImplemento2 { get; set; }
        public int? IdLavoura { get; set; }
        public int? IdLocalDeAbastecimento { get; set; }
        public int? IdMaquina { get; set; }
        public int? IdOperador { get; set; }
        public int IdOrdem { get; set; }
        public string Observacoes { get; set; }
        public decimal? PercentagemRealizada { get; set; }
        public decimal? QuantidadeDeCombustivel { get; set; }
    }
}
