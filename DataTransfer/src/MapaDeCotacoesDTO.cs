/*
 * Shapes a quotation map as three linked collections. CotacaoDTO lines are the goods to quote,
 * FornecedorDTO rows are the suppliers on the map, and each PrecoDTO ties one line (IdCotacao) to
 * one supplier (IdFornecedor) with that supplier's price and charges. Every child points back to
 * the map through IdMapa, and Requisicao carries the request behind it.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class MapaDeCotacoesDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class CotacaoDTO
        {
            public string Discriminacao { get; set; }
            public int Id { get; set; }
            public int IdMapa { get; set; }
            /// <summary>
            /// Both are nullable, so a line can exist without a stock item or a requisition item
            /// behind it.
            /// </summary>
            public int? IdItemDeEstoque { get; set; }
            public int? IdItemDeRequisicao { get; set; }
            public int IdUnidadeDeMedida { get; set; }
            public List<PrecoDTO> Precos { get; set; } = new List<PrecoDTO>();
            public decimal Quantidade { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class FornecedorDTO
        {
            public int IdFornecedor { get; set; }
            public int IdMapa { get; set; }
            public string NomeDoContato { get; set; }
            public int Sequencia { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class PrecoDTO
        {
            public decimal Desconto { get; set; }
            public decimal Frete { get; set; }
            public decimal Icms { get; set; }
            public int IdCotacao { get; set; }
            public int IdFornecedor { get; set; }
            public decimal Ipi { get; set; }
            public decimal OutrasDespesas { get; set; }
            public decimal Preco { get; set; }
            public decimal Quantidade { get; set; }
            public decimal Seguro { get; set; }
            /// <summary>
            /// No member here works out Preco or ValorUnitario from Quantidade and the charges.
            /// Whoever fills the object has to keep these figures consistent.
            /// </summary>
            public decimal ValorUnitario { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class RequisicaoDTO
        {
            public DateTime Data { get; set; }
            public int Id { get; set; }
            public int IdEmpresa { get; set; }
            public string NomeDoSolicitante { get; set; }
        }

        /// <summary>
        /// Cotacoes and Fornecedores start empty, so a new map can be filled without null checks.
        /// </summary>
        public List<CotacaoDTO> Cotacoes { get; set; } = new List<CotacaoDTO>();
        public DateTime DataDeCriacao { get; set; }
        public List<FornecedorDTO> Fornecedores { get; set; } = new List<FornecedorDTO>();
        public int Id { get; set; }
        public RequisicaoDTO Requisicao { get; set; }
        public byte[] TimeStamp { get; set; }
        public string Titulo { get; set; }
    }
}
