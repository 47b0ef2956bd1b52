/*
 * Holds the account, cost-center and business-unit ids for one client's purchase accounting rule,
 * with a static helper that copies every value from one instance to another.
 */
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public class RegraDeContabilizacaoDeComprasJMKDTO : IRegraDeContabilizacaoDeComprasJMKDTO, INotifyPropertyChanged
    {
        /// <summary>
        /// Declared for the interface, but the auto-properties and Copia never raise it, so
        /// subscribers get no notice of changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public int IdCliente { get; set; }
        public byte[] TimeStamp { get; set; }
        public int? IdContaDebito { get; set; }
        public int? IdContaCreditoFornecedores { get; set; }
        public int? IdContaCreditoRebates { get; set; }
        public int? IdCentroDeCustos { get; set; }
        public int? IdUnidadeDeNegocio { get; set; }
        public int? IdContaDebitoValorNaoReembolsavel { get; set; }
        public int? IdCentroDeCustoValorNaoReembolsavel { get; set; }

        /// <summary>
        /// Overwrites all nine properties of destino with those of origem; both must be non-null.
        /// </summary>
        public static void Copia(RegraDeContabilizacaoDeComprasJMKDTO origem, RegraDeContabilizacaoDeComprasJMKDTO destino)
        {
            destino.IdCentroDeCustos = origem.IdCentroDeCustos;
            destino.IdCliente = origem.IdCliente;
            destino.IdContaCreditoFornecedores = origem.IdContaCreditoFornecedores;
            destino.IdContaCreditoRebates = origem.IdContaCreditoRebates;
            destino.IdContaDebito = origem.IdContaDebito;
            destino.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
            destino.IdContaDebitoValorNaoReembolsavel = origem.IdContaDebitoValorNaoReembolsavel;
            destino.IdCentroDeCustoValorNaoReembolsavel = origem.IdCentroDeCustoValorNaoReembolsavel;
            // This is a reference assignment, so both objects share the same byte array
            // afterwards.
            destino.TimeStamp = origem.TimeStamp;
        }

    }
}
