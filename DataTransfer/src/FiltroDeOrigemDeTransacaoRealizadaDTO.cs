/*
 * Holds a Tela string and an IdOrigem number, both with Fody change notification.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FiltroDeOrigemDeTransacaoRealizadaDTO
    {
        public string Tela { get; set; }
        public int IdOrigem { get; set; }
    }
}
