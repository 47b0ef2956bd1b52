/*
 * Describes a purchase requisition: company, requesting user, title, status text, flags for
 * cancellation, rejection, manual closing and edits after approval, the evaluator's comments and
 * the line items. Each item has a unit, quantity, priority, references, cost center and debit
 * account.
 */
using System;
using System.Collections.Generic;
using Constants.VO;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class RequisicaoDeCompraDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public string Aplicacao { get; set; }
            public GenericoVO CentroDeCusto { get; set; }
            public GenericoVO ContaDebito { get; set; }
            public string Destino { get; set; }
            public int Id { get; set; }
            /// <summary>
            /// Both item links are nullable, so an item may point at a stock item, a fixed asset,
            /// or neither and carry only NomeDoItem.
            /// </summary>
            public int? IdItemDeEstoque { get; set; }
            public int? IdItemDeImobilizado { get; set; }
            public int IdRequisicaoDeCompra { get; set; }
            public int IdUnidadeDeMedida { get; set; }
            public string NomeDoItem { get; set; }
            public string Observacoes { get; set; }
            public string Prioridade { get; set; }
            public decimal Quantidade { get; set; }
            public string Referencia { get; set; }
            public string ReferenciaAlternativa { get; set; }
        }

        public string ComentariosDoAvaliador { get; set; }
        public DateTime Data { get; set; }
        public int Id { get; set; }
        public int IdEmpresa { get; set; }
        public int IdUsuario { get; set; }
        public bool IsAlteracaoPermitidaAposAprovacao { get; set; }
        public bool IsCancelada { get; set; }
        public bool IsCompraEncerradaManualmente { get; set; }
        public bool IsReprovada { get; set; }
        public List<Item> Itens { get; set; } = new List<Item>();
        public string NomeDoSolicitante { get; set; }
        /// <summary>
        /// The status is text next to separate boolean flags; nothing here keeps them consistent.
        /// </summary>
        public string SituacaoDaRequisicao { get; set; }
        public byte[] TimeStamp { get; set; }
        public string Titulo { get; set; }
    }
}
