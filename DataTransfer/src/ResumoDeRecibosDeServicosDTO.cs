/*
 * Summarizes service receipts for one company and one month: how many receipts there are and their
 * total value, with the month as separate Ano and Mes ints.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ResumoDeRecibosDeServicosDTO
    {
        public int IdEmpresa { get; set; }
        public string NomeDaEmpresa { get; set; }
        public int Ano { get; set; }
        public int Mes { get; set; }
        public int QuantidadeDeRecibos { get; set; }
        public decimal ValorTotal { get; set; }
    }
}
