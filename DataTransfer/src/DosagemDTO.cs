/*
 * Feed quantity of one batch within a dosage and prescription. DataDeProducao is nullable, and the
 * ids and batch number are plain ints that default to zero.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class DosagemDTO
    {
        public DateTime? DataDeProducao { get; set; }
        public int IdBatelada { get; set; }
        public int IdDosagem { get; set; }
        public int IdPrescricao { get; set; }
        public int NumeroDaBatelada { get; set; }
        public decimal QuantidadeDeRacao { get; set; }
    }
}
