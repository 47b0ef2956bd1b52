using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Result of each service contract in a period: its postings summed by DRE group, and the
    /// result (credits minus debits).
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class DemonstrativoDeResultadoDeContratosDTO
    {
        public string Periodo { get; set; }
        public List<Contrato> Contratos { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Contrato
        {
            public int IdContrato { get; set; }
            public string NumeroContrato { get; set; }
            public string NomeDoProjeto { get; set; }
            public string NomeDoCliente { get; set; }
            public List<Grupo> Grupos { get; set; }
            public decimal Resultado { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class Grupo
        {
            public string GrupoDoDRE { get; set; }
            public decimal Valor { get; set; }
        }
    }
}
