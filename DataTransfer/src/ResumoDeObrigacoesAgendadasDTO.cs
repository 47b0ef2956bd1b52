/*
 * Summarizes scheduled obligations for one month: how many there are and how many are still open,
 * with no company field.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ResumoDeObrigacoesAgendadasDTO
    {
        public int Ano { get; set; }
        public int Mes { get; set; }
        public int QuantidadeDeObrigacoes { get; set; }
        public int QuantidadeEmAberto { get; set; }
    }
}
