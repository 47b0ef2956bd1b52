/*
 * Wraps a list of TransacaoRealizadaDTO entries, null until assigned, with woven change
 * notification.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class HistoricoDeTransacoesDTO
    {
        public List<TransacaoRealizadaDTO> Transacoes { get; set; }
    }
}
