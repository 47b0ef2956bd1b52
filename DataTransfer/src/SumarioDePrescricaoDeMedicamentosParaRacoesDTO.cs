/*
 * Summarizes one medication prescription for feed: its id, its issue date and the feed name, with
 * Fody-woven change notification.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class SumarioDePrescricaoDeMedicamentosParaRacoesDTO
    {
        public DateTime DataDeEmissao { get; set; }
        public int IdPrescricao { get; set; }
        public string NomeDaRacao { get; set; }
    }
}
