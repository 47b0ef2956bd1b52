/*
 * Data holder for one crop field's balance, with no logic of its own. It carries identification
 * strings and ids for the agricultural year, harvest, plot, farm, business unit, crop and variety.
 * It also holds area and production figures, cost and revenue inputs, and decimals named for
 * results such as productivity, margins and profitability. Whoever fills the object sets every
 * value.
 */
using PropertyChanged;

namespace DataTransfer.DTO {
    /// <summary>
    /// The PropertyChanged weaver adds INotifyPropertyChanged and makes each auto-property setter
    /// raise change notifications, so bound views update without handwritten events.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class BalancoDeLavouraDTO {
        public string AnoAgricola { get; set; }
        public string Safra { get; set; }
        public string CodigoDoTalhao { get; set; }

        public int IdFazenda { get; set; }
        public string NomeDaFazenda { get; set; }

        public int IdUnidadeDeNegocio { get; set; }

        public string NomeDaCultura { get; set; }
        public string NomeDaVariedade { get; set; }
        public decimal AreaDaLavoura { get; set; }
        public int ProducaoDaLavoura { get; set; }
        public int ProducaoDaFazenda { get; set; }

        public decimal CustosVariaveis { get; set; }
        public decimal CustosFixos { get; set; }
        public decimal ReceitaBrutaDaUnidadeDeNegocio { get; set; }
        public decimal DeducoesDasReceitasDaUnidadeDeNegocio { get; set; }

        public decimal Produtividade { get; set; }
        public decimal CustoTotal { get; set; }
        public decimal ReceitaLiquida { get; set; }
        public decimal MargemDeContribuicao { get; set; }
        public decimal MargemLiquida { get; set; }
        public decimal RentabilidadeDaReceita { get; set; }
        public decimal ReceitaBruta { get; set; }
        public decimal DeducoesDasReceitas { get; set; }

        /// <summary>
        /// Nullable, so a record may lack either end of the planting window independently.
        /// </summary>
        public System.DateTime? DataDePlantioInicial { get; set; }
        public System.DateTime? DataDePlantioFinal { get; set; }
    }
}
