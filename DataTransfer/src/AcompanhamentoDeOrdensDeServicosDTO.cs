using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The follow-up of the service orders of an agricultural year and season: for each order,
    /// the area ordered and the area its records say was done.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class AcompanhamentoDeOrdensDeServicosDTO
    {
        public List<Item> Itens { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public int IdOrdemDeServico { get; set; }
            public int Numero { get; set; }
            public DateTime DataDeEmissao { get; set; }
            public DateTime DataExecucaoInicial { get; set; }
            public DateTime DataExecucaoFinal { get; set; }
            public string Situacao { get; set; }
            public int IdFazenda { get; set; }
            public string NomeDaFazenda { get; set; }
            public int IdCultura { get; set; }
            public string NomeDaCultura { get; set; }
            public int IdOperacaoAgricola { get; set; }
            public string NomeDaOperacao { get; set; }
            public decimal AreaOrdenada { get; set; }
            public decimal AreaRealizada { get; set; }
            public decimal HorasTrabalhadas { get; set; }
            public decimal PercentagemRealizada { get { return AreaOrdenada > 0 ? Math.Round(AreaRealizada / AreaOrdenada * 100, 2) : 0; } }
        }
    }
}
