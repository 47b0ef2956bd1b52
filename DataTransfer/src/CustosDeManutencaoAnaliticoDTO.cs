/*
 * Carries the detail lines of maintenance costs: one Item per cost line, with the fixed-asset
 * item, its fleet code and category, the agricultural year, unit, farm and supplier as display
 * names, and the quantity, unit and value. The list starts empty.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class CustosDeManutencaoAnaliticoDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public int IdManutencao { get; set; }
            public DateTime DataReferencia { get; set; }
            public string Tipo { get; set; }
            public int IdItemDeImobilizado { get; set; }
            public string CodigoDeFrota { get; set; }
            public string DescricaoDoItemDeImobilizado { get; set; }
            public string NomeDaCategoria { get; set; }
            public string NomeDoAnoAgricola { get; set; }
            public string NomeDaUnidadeDeNegocio { get; set; }
            public string NomeDaFazenda { get; set; }
            public string NomeDoFornecedor { get; set; }
            public string Descricao { get; set; }
            /// <summary>
            /// The quantity and the value are independent fields; no unit price is derived from
            /// them here.
            /// </summary>
            public decimal Quantidade { get; set; }
            public string Unidade { get; set; }
            public decimal Valor { get; set; }
        }

        public List<Item> Itens { get; set; } = new List<Item>();
    }
}
