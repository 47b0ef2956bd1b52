/*
 * Shipment details for one feed order: a nullable date and weighing id, plus the driver's name and
 * vehicle plate as free text.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class EmbarqueDeRacaoDTO
    {
        public DateTime? DataDeEmbarque { get; set; }
        public int IdOrdem { get; set; }
        public int? IdPesagem { get; set; }
        public string NomeDoMotorista { get; set; }
        public string PlacaDoVeiculo { get; set; }
    }
}
