using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Production costs of an item by cost centre: the centres as columns (with the quantity each
    /// produced) and the accounts as a tree, each with its value per centre and its cost per unit
    /// produced.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class DemonstrativoDeCustosDeProducaoDTO
    {
        public string NomeDoItemDeEstoque { get; set; }
        public List<CentroDeCusto> CentrosDeCustos { get; set; }
        public List<Conta> Contas { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class CentroDeCusto
        {
            public int Sequencia { get; set; }
            public int IdCentroDeCusto { get; set; }
            public string Nome { get; set; }
            public string Periodo { get; set; }
            public decimal QuantidadeProduzida { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class Conta
        {
            public int IdConta { get; set; }
            public int CodigoReduzido { get; set; }
            public string Classificacao { get; set; }
            public string Nome { get; set; }
            public int Grau { get; set; }
            public decimal[] Valores { get; set; }
            public decimal[] CustosUnitarios { get; set; }
            public decimal ValorTotal { get; set; }
            public List<Conta> Contas { get; set; }
        }
    }
}
