/*
 * Holds one operation nature by Id and Descricao, with the flags IsContabilizavel and
 * IsContratoDeVendaObrigatorio.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class NaturezaDeOperacaoDTO
    {
        public int Id { get; set; }
        public string Descricao { get; set; }
        public bool IsContabilizavel { get; set; }
        public bool IsContratoDeVendaObrigatorio { get; set; }
    }
}
