/*
 * Carries a plain list of rows, each pairing stock item and storage location ids with their
 * display texts, a date, a lot number and a decimal quantity, with no change notification or
 * serialization attributes.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class BeneficiamentosDTO
    {
        public List<Item> Itens { get; set; }

        public class Item
        {
            public int Id { get; set; }

            public DateTime Data { get; set; }

            public int IdLocalDeArmazenagem { get; set; }

            public int IdItemDeEstoque { get; set; }

            public string NomeDoItemDeEstoque { get; set; }

            public string AbreviaturaDaUnidadeDeMedida { get; set; }

            public string NomeDoLocalDeArmazenagem { get; set; }

            public string NumeroDoLote { get; set; }

            public decimal Quantidade { get; set; }
        }
    }
}
