/*
 * Holds summary figures for one production date: counts of products and orders and the quantities
 * to produce and produced. The DataDeProducao setter stores value.ToUtc() rather than the raw
 * value.
 */
using System;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class SumarioDePlanoDiarioDeProducaoDeRacoesDTO
    {
        public DateTime DataDeProducao
        {
            get => dataDeProducao;
            set => dataDeProducao = value.ToUtc();
        }

        public int ContagemDeProdutos { get; set; }
        public int ContagemDePedidos { get; set; }

        public decimal QuantidadeAProduzir { get; set; }
        public decimal QuantidadeProduzida { get; set; }

        private DateTime dataDeProducao;
    }
}
