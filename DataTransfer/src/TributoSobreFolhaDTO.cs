/*
 * Describes a payroll tax for a company and a competence month and year, with launch and due dates
 * and a total value. Each Item is tied to an eSocial revenue id and holds a value split into
 * Rateio entries by cost center.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class TributoSobreFolhaDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Rateio
        {
            public int Id { get; set; }
            public int IdCentroDeCustos { get; set; }
            /// <summary>
            /// Links a split back to its Item by id, alongside the nesting in Rateios.
            /// </summary>
            public int IdItemDeTributoSobreFolha { get; set; }
            public decimal Valor { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public int Id { get; set; }
            public int IdReceitaESocial { get; set; }
            /// <summary>
            /// Rateios, like Itens below, starts as an empty list.
            /// </summary>
            public List<Rateio> Rateios { get; set; } = new List<Rateio>();
            public decimal Valor { get; set; }
        }

        public int AnoDeCompetencia { get; set; }
        public DateTime DataDeLancamento { get; set; }
        public DateTime DataDeVencimento { get; set; }
        public int Id { get; set; }
        public int IdEmpresa { get; set; }
        public List<Item> Itens { get; set; } = new List<Item>();
        public int MesDeCompetencia { get; set; }
        public byte[] TimeStamp { get; set; }
        public decimal Valor { get; set; }
    }
}
