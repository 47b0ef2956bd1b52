/*
 * Carries one feed batch of a production plan item: its number, the quantity to produce and the
 * quantity produced. Its production date, storage place, user and timestamp are nullable and stay
 * null until set.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class BateladaDeRacaoDTO
    {
        public int Id { get; set; }
        public byte[] TimeStamp { get; set; }
        public int NumeroDaBatelada { get; set; }
        public DateTime? DataDeProducao { get; set; }
        public int IdItemDePlanoDeProducao { get; set; }
        public int IdItemDeEstoque { get; set; }
        public string NomeDoItemDeEstoque { get; set; }
        public decimal QuantidadeAProduzir { get; set; }
        public decimal QuantidadeProduzida { get; set; }
        public string Observacoes { get; set; }
        public int? IdLocalDeArmazenagem { get; set; }
        public int? IdUsuarioDaProducao { get; set; }
        public DateTime? DataEHoraDaProducao { get; set; }
    }
}
