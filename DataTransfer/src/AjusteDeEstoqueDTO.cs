/*
 * One stock adjustment of an item at a storage place, with quantity, unit, value, nature, document
 * and its accounting entry.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class AjusteDeEstoqueDTO
    {
        public DateTime DataReferencia { get; set; }
        public string Historico { get; set; }
        public int Id { get; set; }
        public int IdItem { get; set; }
        public int IdLocal { get; set; }
        /// <summary>
        /// The lot is optional; item, place and unit are required ints.
        /// </summary>
        public int? IdLote { get; set; }
        public int IdUnidadeDeMedida { get; set; }
        public LancamentoContabilDTO LancamentoContabil { get; set; }
        public string Natureza { get; set; }
        public string NumeroDocumento { get; set; }
        public decimal Quantidade { get; set; }
        public decimal Valor { get; set; }
    }
}
