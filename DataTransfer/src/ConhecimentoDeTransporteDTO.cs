/*
 * Holds one freight bill record for data binding. The PropertyChanged weaver adds change
 * notification to its properties, and emission and entry dates are relabelled as UTC on every set.
 * Two read-only properties derive a display label and a classified total. Copia and Clona
 * duplicate a record field by field, replacing the nested accounting classification and
 * purchase-order data with their Clona results, and leave Id out. Weights and money totals are
 * stored as given; nothing here computes one from another.
 */
using System;
using System.Linq;

using Constants;
using PropertyChanged;

using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ConhecimentoDeTransporteDTO
    {
        private DateTime dataDeEmissao;

        private DateTime dataDeEntrada;

        private DateTime? dataFechamentoFrete;

        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public int IdEmpresa { get; set; }

        public int IdAnoAgricola { get; set; }

        public string NomeDoAnoAgricola { get; set; }

        /// <summary>
        /// SpecifyKind only changes the Kind flag and keeps the clock value, so 10:00 with Local
        /// kind is stored as 10:00 UTC, not shifted by the time zone offset.
        /// </summary>
        public DateTime DataDeEmissao { get => dataDeEmissao; set => dataDeEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc); }

        public DateTime DataDeEntrada { get => dataDeEntrada; set => dataDeEntrada = DateTime.SpecifyKind(value, DateTimeKind.Utc); }

        public int? Numero { get; set; }

        public string Serie { get; set; }

        public int? IdTransportadora { get; set; }

        public string NomeDaTransportadora { get; set; }

        public string NomeDoMotorista { get; set; }

        public string PlacaDoVeiculo1 { get; set; }

        public string PlacaDoVeiculo2 { get; set; }

        public int PesoBruto { get; set; }

        public int Tara { get; set; }

        public int PesoLiquido { get; set; }

        public decimal ValorPorTonelada { get; set; }

        public decimal ValorTotalBruto { get; set; }

        public decimal PesoBaseDesconto { get; set; }

        public decimal PrecoDesconto { get; set; }

        public decimal ValorDesconto { get; set; }

        public decimal ValorTotalLiquido { get; set; }

        public string Observacoes { get; set; }

        /// <summary>
        /// Unlike the two dates above, the nullable closing date goes through the ToUtc extension
        /// instead of SpecifyKind.
        /// </summary>
        public DateTime? DataDeFechamento { get => dataFechamentoFrete; set => dataFechamentoFrete = value.ToUtc(); }

        public int? IdAutorizacaoDePagamento { get; set; }

        public ClassificacaoContabilDTO ClassificacaoContabil { get; set; }

        public string Origem { get; set; }

        public int? IdOrigem { get; set; }

        public int? TipoDeSincronizacaoDePesos { get; set; }

        public OrdemDeCompraDTO OrdemDeCompra { get; set; }

        /// <summary>
        /// Builds a label from number and series. Numero 123 with Serie " A " gives "123 / A", a
        /// null number with Serie "A" gives "A", and a blank or null series gives "123". The
        /// separator is added only when both parts are non-empty, with the series trimmed.
        /// </summary>
        public string NumeroESerieDoDocumento
        {
            get
            {
                var ret = string.Empty;

                ret += Numero.HasValue ? Numero.Value.ToString() : string.Empty;

                if (!string.IsNullOrEmpty(ret)
                    && !string.IsNullOrEmpty(Serie)
                    && Serie.Trim().Length > 0) ret += " / ";

                ret += string.IsNullOrEmpty(Serie) ? string.Empty : Serie.Trim();

                return ret;
            }
        }

        /// <summary>
        /// Adds up only items that have an account set, and returns 0 when the classification or
        /// its item list is null; items of 100 with an account and 50 without give 100.
        /// </summary>
        public decimal ValorClassificado =>
            this.ClassificacaoContabil is null || this.ClassificacaoContabil.Itens is null
                ? 0M
                : this.ClassificacaoContabil.Itens.Where(i => i.IdContaContabil.HasValue).Sum(i => i.Valor);

        /// <summary>
        /// Both arguments must be non-null. Id is not copied, so destino keeps its own key.
        /// TimeStamp is assigned by reference, so the two objects then share one array. The dates
        /// pass through the setters again, so the UTC relabelling is reapplied.
        /// </summary>
        public static void Copia(ConhecimentoDeTransporteDTO origem, ConhecimentoDeTransporteDTO destino)
        {
            destino.ClassificacaoContabil = origem.ClassificacaoContabil == null ? null : origem.ClassificacaoContabil.Clona();
            destino.DataDeEmissao = origem.dataDeEmissao;
            destino.DataDeEntrada = origem.DataDeEntrada;
            destino.DataDeFechamento = origem.DataDeFechamento;
            destino.Origem = origem.Origem;
            destino.IdAnoAgricola = origem.IdAnoAgricola;
            destino.IdAutorizacaoDePagamento = origem.IdAutorizacaoDePagamento;
            destino.IdEmpresa = origem.IdEmpresa;
            destino.IdOrigem = origem.IdOrigem;
            destino.IdTransportadora = origem.IdTransportadora;
            destino.NomeDaTransportadora = origem.NomeDaTransportadora;
            destino.NomeDoAnoAgricola = origem.NomeDoAnoAgricola;
            destino.NomeDoMotorista = origem.NomeDoMotorista;
            destino.Numero = origem.Numero;
            destino.Observacoes = origem.Observacoes;
            // Null purchase-order data stays null through the null-conditional call.
            destino.OrdemDeCompra = origem.OrdemDeCompra?.Clona();
            destino.PesoBruto = origem.PesoBruto;
            destino.PesoLiquido = origem.PesoLiquido;
            destino.PlacaDoVeiculo1 = origem.PlacaDoVeiculo1;
            destino.PlacaDoVeiculo2 = origem.PlacaDoVeiculo2;
            destino.Serie = origem.Serie;
            destino.Tara = origem.Tara;
            destino.TimeStamp = origem.TimeStamp;
            destino.ValorPorTonelada = origem.ValorPorTonelada;
            destino.ValorTotalBruto = origem.ValorTotalBruto;
            destino.PesoBaseDesconto = origem.PesoBaseDesconto;
            destino.PrecoDesconto = origem.PrecoDesconto;
            destino.TipoDeSincronizacaoDePesos = origem.TipoDeSincronizacaoDePesos;
            destino.ValorDesconto = origem.ValorDesconto;
            destino.ValorTotalLiquido = origem.ValorTotalLiquido;
        }

        /// <summary>
        /// Returns a new object filled by Copia, so its Id is the default 0 whatever this record's
        /// Id is.
        /// </summary>
        public ConhecimentoDeTransporteDTO Clona()
        {
            var ret = new ConhecimentoDeTransporteDTO();

            ConhecimentoDeTransporteDTO.Copia(this, ret);

            return ret;
        }

        /// <summary>
        /// Purchase-order link data nested in the freight bill; its Copia copies all five
        /// properties and Clona wraps that in a new instance.
        /// </summary>
        public class OrdemDeCompraDTO
        {

            public int IdItemDeOrdem { get; set; }

            public int IdOrdem { get; set; }

            public string NumeroDoPedido { get; set; }

            public decimal ValorUnitarioMedio { get; set; }

            public decimal VariacaoPercentualPermitida { get; set; }

            public static void Copia(OrdemDeCompraDTO origem, OrdemDeCompraDTO destino)
            {

                destino.IdItemDeOrdem = origem.IdItemDeOrdem;
                destino.IdOrdem = origem.IdOrdem;
                destino.NumeroDoPedido = origem.NumeroDoPedido;
                destino.ValorUnitarioMedio = origem.ValorUnitarioMedio;
                destino.VariacaoPercentualPermitida = origem.VariacaoPercentualPermitida;

            }

            public OrdemDeCompraDTO Clona()
            {
                var ret = new OrdemDeCompraDTO();

                ConhecimentoDeTransporteDTO.OrdemDeCompraDTO.Copia(this, ret);

                return ret;
            }

        }

    }
}
