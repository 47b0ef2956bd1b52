/*
 * Maps a supplier's Classe and Valor strings to an IdEquivalente, with its own Id and Fody change
 * notification.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class EquivalenciaFornecedorDTO
    {
        public int Id { get; set; }
        public int IdFornecedor { get; set; }
        public string Classe { get; set; }
        public string Valor { get; set; }
        public int IdEquivalente { get; set; }
    }
}
