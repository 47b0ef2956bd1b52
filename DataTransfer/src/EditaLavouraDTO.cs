/*
 * Holds one editable lavoura record in Lavoura, which is null until assigned, with Fody change
 * notification on both the wrapper and the nested class. The record ties year, crop, company, farm
 * and talhao ids to area, planting dates, seed and yield figures.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class EditaLavouraDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class LavouraDTO
        {
            public decimal Area { get; set; }
            public DateTime? DataDePlantioFinal { get; set; }
            public DateTime? DataDePlantioInicial { get; set; }
            public DateTime? DataMedia { get; set; }
            /// <summary>
            /// Germinacao, IdVariedade and the three dates are the only nullable members. Every
            /// other number or bool defaults to zero or false when unset.
            /// </summary>
            public int? Germinacao { get; set; }
            public int IdAnoAgricola { get; set; }
            public int IdCultura { get; set; }
            public int IdEmpresa { get; set; }
            public int IdFazenda { get; set; }
            public int IdLavoura { get; set; }
            public int IdTalhao { get; set; }
            public int? IdVariedade { get; set; }
            public int Ordem { get; set; }
            public decimal PercentagemColhida { get; set; }
            public int Pms { get; set; }
            public int Populacao { get; set; }
            public decimal Produtividade { get; set; }
            public string Safra { get; set; }
            public decimal Sementes { get; set; }
            public decimal SementesTotal { get; set; }
            public bool Situacao { get; set; }
            public string TipoDeCultura { get; set; }
        }

        public LavouraDTO Lavoura { get; set; }
    }
}
