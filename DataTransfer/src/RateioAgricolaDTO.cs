/*
 * Describes how a total amount is split across crop fields for a farming year, with source rows
 * giving company, cost centre, account and amount.
 */
using System;
using System.Collections.Generic;
using Infra;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class RateioAgricolaDTO
    {
        public int IdAnoAgricola { get; set; }
        public DateTime DataReferencia { get => dataReferencia;
            // SpecifyKind relabels the value as UTC without shifting its clock time, so a local
            // 10:00 stays 10:00 marked UTC.
            set => dataReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
        public decimal ValorTotalARatear { get; set; }
        public List<Origem> Origens { get; set; }
        public List<int> IdsLavouras { get; set; }

        public class Origem
        {
            public int IdEmpresa { get; set; }
            public int IdCentroDeCusto { get; set; }
            public int IdConta { get; set; }
            public decimal ValorARatear { get; set; }
        }

        private DateTime dataReferencia;
    }
}
