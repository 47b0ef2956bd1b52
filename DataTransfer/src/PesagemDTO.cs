/*
 * Records one weighing at a scale: the ticket number and issue time, entry, exit and cancellation
 * times, entry, exit and net weights, the truck plates, the driver, the movement type, and an
 * optional stock item and field.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class PesagemDTO
    {
        public DateTime? DataEHoraDaEmissaoDoTicket { get; set; }
        public DateTime? DataEHoraDaEntrada { get; set; }
        public DateTime? DataEHoraDaSaida { get; set; }
        public DateTime? DataEHoraDoCancelamento { get; set; }
        public int Id { get; set; }
        public int IdBalanca { get; set; }
        public int? IdItemDeEstoque { get; set; }
        public int? IdLavoura { get; set; }
        public string NomeDoMotorista { get; set; }
        public int NumeroDoTicket { get; set; }
        public string Observacoes { get; set; }
        /// <summary>
        /// All three weights are nullable integers; nothing here derives PesoLiquido from the other
        /// two.
        /// </summary>
        public int? PesoLiquido { get; set; }
        public int? PesoNaEntrada { get; set; }
        public int? PesoNaSaida { get; set; }
        public string PrimeiraPlaca { get; set; }
        public string SegundaPlaca { get; set; }
        public byte[] TimeStamp { get; set; }
        public string TipoDeMovimentacao { get; set; }
    }
}
