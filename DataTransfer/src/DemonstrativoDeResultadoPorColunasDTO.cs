using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// An income statement in columns (months, business units): one line per DRE group with its
    /// accounts, values in column order, and a closing result line.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class DemonstrativoDeResultadoPorColunasDTO
    {
        public List<string> Colunas { get; set; }
        public List<Linha> Linhas { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Linha
        {
            public string GrupoDoDRE { get; set; }
            public int IdConta { get; set; }
            public int Grau { get; set; }
            public string Classificacao { get; set; }
            public string NomeDaConta { get; set; }
            public string Natureza { get; set; }
            public decimal[] Valores { get; set; }
            public decimal ValorTotal { get; set; }
            public List<Linha> Linhas { get; set; }
        }
    }
}
