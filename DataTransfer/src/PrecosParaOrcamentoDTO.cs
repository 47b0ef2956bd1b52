/*
 * Groups items, each with group and item ids, a description, a unit and a decimal price, under an
 * IdVersaoDeOrcamento and an IdContaContabil with its name. All are plain auto-properties with no
 * checks, and Itens stays null until assigned.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class PrecosParaOrcamentoDTO
    {
        public int IdVersaoDeOrcamento { get; set; }
        public int IdContaContabil { get; set; }
        public string NomeDaContaContabil { get; set; }
        public List<ItemDTO> Itens { get; set; }
        public class ItemDTO
        {
            public int IdGrupo { get; set; }
            public int IdItem { get; set; }
            public string Descricao { get; set; }
            public string Unidade { get; set; }
            public decimal Preco { get; set; }
        }
    }
}
