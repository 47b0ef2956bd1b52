/*
 * Describes a second cash-flow table layout. It holds rows keyed by ledger account id, date
 * columns, an end date, and three named rows for Ingressos, Desembolsos and Saldo next to the main
 * list. Rows can hold child rows in a dictionary.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
	public class FluxoDeCaixaLayout2DTO
    {
        public class Item
        {
			public int IdContaContabil { get; set; }
			public int Nivel { get; set; }
            public string Descricao { get; set; }
            public string DescricaoEdentada
            {
                get
                {
                    // Pads eight spaces per level above 1. For example, Nivel 2 gives 8 spaces and
                    // Nivel 4 gives 24.
                    return MyString.Repeat((this.Nivel - 1) * 8, " ") + this.Descricao;
                }
            }

            public decimal[] Valores { get; set; }

			/// <summary>
			/// Excluded from data-contract serialization, so a serialized Item arrives without its
			/// children, and this property is null after deserialization.
			/// </summary>
			[IgnoreDataMember]
			public Dictionary<int, Item> Itens { get; set; }
        }

        public class Coluna
        {
            public DateTime DataInicial { get; set; }
			public DateTime? DataFinal { get; set; }
			public string Descricao { get; set; }
        }

        public BindingList<Item> Itens { get; set; }

        public List<Coluna> Colunas { get; set; }

        public int NumeroDeColunas { get; set; }

        public DateTime DataFinal { get; set; }

        public Item Ingressos { get; set; }

        public Item Desembolsos { get; set; }

        public Item Saldo { get; set; }
    }
}
