using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Packing
{
    /// <summary> Confirmation of delivery of packed pallets; its pallets are saved after it. </summary>
    public class ConfirmacaoPackingBO : BasicBO
    {
        public int IdOrdemDeProducao { get; set; }
        public DateTime DataDeEmissao { get; set; }
        public int IdPackingHouseDeOrigem { get; set; }
        public int IdArmazemDeDestino { get; set; }
        public int IdMotorista { get; set; }
        public string PlacaDoVeiculo { get; set; }
        public List<ConfirmacaoPackingDTO.PalletDTO> Pallets { get; set; } = new List<ConfirmacaoPackingDTO.PalletDTO>();

        public void Atualiza(ConfirmacaoPackingDTO dto)
        {
            Id = dto.Id;
            TimeStamp = dto.TimeStamp;
            IdOrdemDeProducao = dto.IdOrdemDeProducao;
            DataDeEmissao = dto.DataDeEmissao;
            IdPackingHouseDeOrigem = dto.IdPackingHouseDeOrigem;
            IdArmazemDeDestino = dto.IdArmazemDeDestino;
            IdMotorista = dto.IdMotorista;
            PlacaDoVeiculo = dto.PlacaDoVeiculo;
            // Sent without pallets (null), the confirmation keeps the ones it has.
            if (dto.Pallets != null) Pallets = dto.Pallets.ToList();
        }
    }
}
