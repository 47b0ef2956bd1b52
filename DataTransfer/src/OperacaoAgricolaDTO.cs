/*
 * Holds an agricultural operation's Id and Nome, with change notification woven in.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class OperacaoAgricolaDTO
    {
        public int Id { get; set; }
        public string Nome { get; set; }
    }
}
