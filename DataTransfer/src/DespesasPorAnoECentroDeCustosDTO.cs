/*
 * Each instance is one flat row for a year, cost centre and account combination, with ids kept
 * beside their display names and the summed value. The class holds no list, so a full report is a
 * collection of these rows.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Realised expenses summed by agricultural year, cost centre and account.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class DespesasPorAnoECentroDeCustosDTO
    {
        public int IdAnoAgricola { get; set; }
        /// <summary>
        /// This is display text kept beside IdAnoAgricola; nothing here keeps the two consistent.
        /// </summary>
        public string AnoFormatado { get; set; }
        public int IdCentroDeCusto { get; set; }
        public string NomeDoCentroDeCusto { get; set; }
        public int IdConta { get; set; }
        public int CodigoReduzido { get; set; }
        public string Classificacao { get; set; }
        public string NomeDaConta { get; set; }
        public decimal Valor { get; set; }
    }
}
