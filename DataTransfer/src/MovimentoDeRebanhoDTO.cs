/*
 * Describes one herd movement, an entry or an exit as IsEntrada says, with NumeroDaGTA and
 * IdEmpresaGTA and nested Item rows that each hold an AnimalDTO, weight and value.
 * IdsDosAnimaisMovimentados lists animal ids apart from Itens, and nothing here keeps the two in
 * step.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class MovimentoDeRebanhoDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public AnimalDTO Animal { get; set; }
            public string FaixaEtaria { get; set; }
            public int Id { get; set; }
            public int IdMovimento { get; set; }
            public int Idade { get; set; }
            public string Observacoes { get; set; }
            public decimal Peso { get; set; }
            public decimal? PesoCarcaca { get; set; }
            /// <summary>
            /// RendimentoCarcaca is stored, not worked out from PesoCarcaca and Peso.
            /// </summary>
            public decimal? RendimentoCarcaca { get; set; }
            public decimal Valor { get; set; }
            public decimal? ValorComissao { get; set; }
            public decimal? ValorFrete { get; set; }
        }

        public DateTime Data { get; set; }
        public int Id { get; set; }
        public int? IdEmpresaGTA { get; set; }
        public int IdLocal { get; set; }
        public int IdTipoDeMovimento { get; set; }
        /// <summary>
        /// This list and Itens both start empty rather than null.
        /// </summary>
        public List<int> IdsDosAnimaisMovimentados { get; set; } = new List<int>();
        public bool IsEntrada { get; set; }
        public List<Item> Itens { get; set; } = new List<Item>();
        public string NumeroDaGTA { get; set; }
        public string NumeroDocumento { get; set; }
        public decimal PrecoUnitario { get; set; }
        public byte[] TimeStamp { get; set; }
        public string UnidadeDoPreco { get; set; }
    }
}
