/*
 * Collects the inputs for a storage-cost calculation: rates, a start and end fortnight, a stock
 * item, a receiving-cost table, and a list of storage locations.
 */
using System.Collections.Generic;
using Infra.Type;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The weaving attribute raises change notifications from every setter.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ParametrosCustosDeArmazenagemDTO
    {
        public decimal PercentagemDeQuebraTecnica { get; set; }
        public decimal TaxaDeArmazenagem { get; set; }
        public Quinzena QuinzenaInicial { get; set; }
        public Quinzena QuinzenaFinal { get; set; }
        public int IdItemDeEstoque { get; set; }
        public int IdTabelaDeCustosDeRecepcao { get; set; }
        public string FormaDeCobrancaDosCustosDeRecepcao { get; set; }
        public List<int> IdsLocaisDeArmazenagem { get; set; }
    }
}
