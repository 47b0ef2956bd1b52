/*
 * Describes a unit of measure with its abbreviations, an optional conversion factor to kilograms,
 * an optional base unit id, a multiple and an active flag.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class UnidadeDeMedidaDTO
    {
        public string Abreviatura { get; set; }
        public string AbreviaturaNF { get; set; }
        public decimal? FatorDeConversaoParaKg { get; set; }
        public int Id { get; set; }
        public int? IdUnidadeBasica { get; set; }
        public bool IsAtiva { get; set; }
        public decimal Multiplo { get; set; }
        public byte[] TimeStamp { get; set; }
    }
}
