/*
 * Holds one node of a nested report: Nivel sets its depth, Evolucoes holds child nodes keyed by
 * string, and the read-only properties derive display figures from the stored amounts.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class EvolucaoDeColheitaDTO
    {
        public string Chave { get; set; }
        public int Nivel { get; set; }
        public string Descricao { get; set; }
        public decimal AreaPlantada { get; set; }
        public decimal PercentagemColhida { get; set; }
        public decimal AreaColhida { get; set; }
        public decimal ProdutividadeEstimada { get; set; }
        /// <summary>
        /// Divides by 60 and rounds to two places with decimal.Round's default banker's rounding,
        /// e.g. 100 / 60 = 1.666… gives 1.67.
        /// </summary>
        public decimal ProdutividadeEstimadaEmSacas { get => decimal.Round(ProdutividadeEstimada / 60, 2); }
        public decimal ProdutividadeEfetiva { get; set; }
        public decimal ProdutividadeEfetivaEmSacas { get => decimal.Round(ProdutividadeEfetiva / 60, 2); }
        public decimal ProducaoEstimada { get; set; }
        public decimal ProducaoEstimadaEmSacas { get => decimal.Round(ProducaoEstimada / 60, 2); }
        public decimal ProducaoEfetiva { get; set; }
        public decimal ProducaoEfetivaEmSacas { get => decimal.Round(ProducaoEfetiva / 60, 2); }
        public bool IsCollapsed { get; set; }
        public DateTime? DataMedia { get; set; }
        /// <summary>
        /// Prefixes Descricao with MyString.Repeat for a count of (Nivel - 1) * 8 and a space, e.g.
        /// count 0 for Nivel 1 and 16 for Nivel 3.
        /// </summary>
        public string DescricaoEdentada { get => MyString.Repeat((Nivel - 1) * 8, " ") + Descricao; }

        public Dictionary<string, EvolucaoDeColheitaDTO> Evolucoes { get; set; }
    }
}
