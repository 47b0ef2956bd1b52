/*
 * Describes one processing run: a raw-material Produto and a list of output Produto entries. Each
 * entry names its item, storage place and lot as GenericoVO, and holds a quantity, a quantity in
 * basic units and a yield, none of which is derived from the others here.
 */
using System;
using System.Collections.Generic;
using Constants.VO;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class BeneficiamentoDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Produto
        {
            public int Id { get; set; }
            public int IdBeneficiamento { get; set; }
            public GenericoVO ItemDeEstoque { get; set; }
            public GenericoVO LocalDeArmazenagem { get; set; }
            public GenericoVO Lote { get; set; }
            public decimal Quantidade { get; set; }
            public decimal QuantidadeEmUnidadesBasicas { get; set; }
            public decimal Rendimento { get; set; }
        }

        public DateTime Data { get; set; }
        public int Id { get; set; }
        public Produto MateriaPrima { get; set; }
        /// <summary>
        /// Starts as an empty list, so outputs can be added without first assigning one.
        /// </summary>
        public List<Produto> Produtos { get; set; } = new List<Produto>();
        public byte[] TimeStamp { get; set; }
    }
}
