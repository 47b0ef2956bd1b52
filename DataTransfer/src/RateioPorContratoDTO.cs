/*
 * Splits one amount across a list of contracts, either by each contract's percentage or in
 * proportion to the billed value of the checked contracts, and keeps each contract's Valor and the
 * running totals current as inputs change. Changing ValorARatear or Metodo, reloading billing with
 * AtualizaFaturamento, or checking contracts in bulk recomputes every Valor and then moves any
 * rounding remainder onto the first nonzero contract. Per-contract percentage and check events are
 * hooked up when items are added to the list, and list change events refresh the totals. Valida
 * collects every problem, including each contract's own, into a single exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Infra.Type;
using PropertyChanged;

namespace DataTransfer.DTO
{
    public class RateioPorContratoDTO : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Event signatures raised by the nested Contrato, with the contract itself as the source.
        /// </summary>
        public delegate void PercentagemChanged(Contrato source, EventArgs e);

        public delegate void IsCheckedChanged(Contrato source, EventArgs e);

        private ExtendedBindingList<Contrato> contratos;
        private decimal valorARatear;
        private string metodo;
        private DateTime dataDeReferencia;
        private DateTime dataInicialFaturamento;
        private DateTime dataFinalFaturamento;

        public ContaContabilDTO ContaDeOrigem { get; set; }
        /// <summary>
        /// DateTime.Equals compares ticks only and ignores Kind, so a value with the same ticks is
        /// skipped; otherwise the clock value is kept as it is and only marked as UTC, with no
        /// conversion.
        /// </summary>
        public DateTime DataDeReferencia { get => dataDeReferencia; set { if (DateTime.Equals(dataDeReferencia, value)) return; dataDeReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc); } }
        public int IdEmpresa { get; set; }
        public int IdCentroDeCustos { get; set; }
        public int? IdUnidadeDeNegocio { get; set; }
        public int IdAnoAgricola { get; set; }
        /// <summary>
        /// A new amount recomputes every contract's share and then pushes the rounding remainder;
        /// assigning the same value does nothing.
        /// </summary>
        public decimal ValorARatear
        {
            get { return valorARatear; }
            set
            {
                if (value == valorARatear) return;
                valorARatear = value;
                calculaRateio();
                arredondaRateio();
            }
        }
        public string Metodo
        {
            get { return metodo; }
            set
            {
                if (value == metodo) return;
                metodo = value;
                calculaRateio();
                arredondaRateio();
            }
        }
        public DateTime DataInicialFaturamento { get => dataInicialFaturamento; set { if (DateTime.Equals(dataInicialFaturamento, value)) return; dataInicialFaturamento = DateTime.SpecifyKind(value, DateTimeKind.Utc); } }
        public DateTime DataFinalFaturamento { get => dataFinalFaturamento; set { if (DateTime.Equals(dataFinalFaturamento, value)) return; dataFinalFaturamento = DateTime.SpecifyKind(value, DateTimeKind.Utc); } }
        /// <summary>
        /// These three totals are written only by calculaTotais, and both the allocation and the
        /// remainder step read the values it last stored.
        /// </summary>
        public decimal ValorFaturamentoTotal { get; set; }
        public decimal PercentagemTotal { get; set; }
        public decimal ValorTotal { get; set; }

        /// <summary>
        /// Subscribing here is what lets contratos_ListChanged wire the per-contract events as
        /// items are added.
        /// </summary>
        public ExtendedBindingList<Contrato> Contratos
        {
            get { return contratos; }
            set
            {
                if (Equals(contratos, value)) return;
                contratos = value;

                contratos.ListChanged += contratos_ListChanged;
            }
        }

        public RateioPorContratoDTO()
        {
            // Goes through the property instead of the field so the ListChanged handler is
            // attached from the start.
            Contratos = new ExtendedBindingList<Contrato>();
        }
        
        /// <summary>
        /// ToDictionary throws if two entries share an IdContrato; a contract with no entry gets 0
        /// as its billed value.
        /// </summary>
        public void AtualizaFaturamento(List<FaturamentoPorContratoDTO> faturamento)
        {
            var faturamentoDic = faturamento.ToDictionary(f => f.IdContrato);

            foreach(var contrato in contratos)
            {
                contrato.ValorFaturamento = faturamentoDic.ContainsKey(contrato.IdContrato) ? faturamentoDic[contrato.IdContrato].ValorFaturado : 0;
            }

            calculaRateio();
            arredondaRateio();
        }

        public void MarcaContratos(bool marcar)
        {
            // List events are muted so the loop does not rerun calculaTotais for every item; the
            // totals are recomputed once afterwards.
            contratos.RaiseListChangedEvents = false;

            foreach (var contrato in contratos)
            {
                contrato.IsChecked = marcar;
            }

            contratos.RaiseListChangedEvents = true;
            // Totals come first because the Faturamento split divides by ValorFaturamentoTotal and
            // the remainder step compares against ValorTotal; ResetBindings then refreshes bound
            // views in one go.
            calculaTotais();
            calculaRateio();
            arredondaRateio();
            contratos.ResetBindings();
        }

        public void Valida()
        {
            var exceptionMsg = new StringBuilder();

            // The date must lie strictly inside the SqlDateTime range, so a default DateTime and
            // the range bounds themselves are both rejected.
            if (DataDeReferencia <= (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue || DataDeReferencia >= (DateTime)System.Data.SqlTypes.SqlDateTime.MaxValue)
                exceptionMsg.AppendLine("Data inválida!");

            if (ValorARatear == 0)
                exceptionMsg.AppendLine("Valor a ratear inválido!");

            // Under Faturamento, a zero billed total means the split would give every contract 0.
            if (metodo == "Faturamento" && ValorFaturamentoTotal == 0)
                exceptionMsg.AppendLine("Nenhum contrato com faturamento foi selecionado!");

            if (metodo == "Percentagem" && PercentagemTotal != 100)
                exceptionMsg.AppendLine("Percentagem total diferente de 100!");

            // Every contract is passed to Contrato.Valida.
            for (var i = 0; i < contratos.Count; i++)
            {
                var contrato = contratos[i];

                try
                {
                    contrato.Valida(metodo);
                }
                catch (Exception e)
                {
                    // Append is enough because the contract's message already ends with a line
                    // break from its AppendLine.
                    exceptionMsg.Append(e.Message);
                }
            }

            if (exceptionMsg.Length > 0)
                throw new Exception(exceptionMsg.ToString());
        }

        private void calculaRateio()
        {
            foreach (var contrato in contratos)
            {
                calculaRateio(contrato);
            }
        }

        /// <summary>
        /// Percentagem: 1000 at 33.33% gives 333.30. Faturamento: a checked contract billed 200 out
        /// of 600 in total gives 1000 * 200/600 = 333.33; an unchecked contract, or a zero total,
        /// gives 0. Any other method leaves Valor unchanged.
        /// </summary>
        private void calculaRateio(Contrato contrato)
        {
            if (Metodo == "Percentagem")
                contrato.Valor = Math.Round(ValorARatear * contrato.Percentagem / 100, 2);
            else if (Metodo == "Faturamento")
                contrato.Valor = !(ValorFaturamentoTotal != 0 && contrato.IsChecked)
                                     ? 0
                                     : Math.Round(ValorARatear * (contrato.ValorFaturamento / ValorFaturamentoTotal),
                                                  2);

            contratos.ResetBindings();
        }

        /// <summary>
        /// Example: three shares of 333.33 against 1000 give a total of 999.99, so the remaining
        /// 0.01 goes to the first nonzero contract, which becomes 333.34. Nothing moves while the
        /// percentages do not add up to 100, or when no contract has a value.
        /// </summary>
        private void arredondaRateio()
        {
            if (ValorTotal == ValorARatear) return;
            if (metodo == "Percentagem" && PercentagemTotal != 100) return;

            var resto = ValorARatear - ValorTotal;
            var contrato = contratos.Where(c => c.Valor != 0).FirstOrDefault();

            if (contrato == null) return;

            contrato.Valor += resto;
        }

        /// <summary>
        /// Billed value counts only checked contracts, while percentage and value sum over all
        /// contracts.
        /// </summary>
        private void calculaTotais()
        {
            ValorFaturamentoTotal = contratos.Where(c => c.IsChecked).Select(c => c.ValorFaturamento).Sum();
            PercentagemTotal = contratos.Select(c => c.Percentagem).Sum();
            ValorTotal = contratos.Select(c => c.Valor).Sum();
        }

        /// <summary>
        /// A percentage only affects its own contract's share, so only that contract is recomputed
        /// before the remainder step.
        /// </summary>
        private void contrato_PercentagemChanged(Contrato contrato, EventArgs e)
        {
            calculaRateio(contrato);
            arredondaRateio();
        }

        /// <summary>
        /// Checking or unchecking changes the billed total that every share is divided by, so all
        /// shares are recomputed.
        /// </summary>
        private void contrato_IsCheckedChanged(Contrato contrato, EventArgs e)
        {
            calculaRateio();
            arredondaRateio();
        }

        private void contratos_ListChanged(object sender, ListChangedEventArgs e)
        {
            // NewIndex points at the added item, which is subscribed once, when it enters the
            // list.
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                contratos[e.NewIndex].PercentagemChanged += contrato_PercentagemChanged;
                contratos[e.NewIndex].IsCheckedChanged += contrato_IsCheckedChanged;
            }

            // Reset notifications, such as those from ResetBindings, do not recompute totals.
            if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemChanged || e.ListChangedType == ListChangedType.ItemDeleted)
                calculaTotais();
        }

        public class Contrato : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public event PercentagemChanged PercentagemChanged;

            public event IsCheckedChanged IsCheckedChanged;

            private bool isChecked;
            private decimal percentagem;


            /// <summary>
            /// IsCheckedChanged fires only on an actual change, not when the same value is
            /// assigned.
            /// </summary>
            public bool IsChecked { get { return isChecked; } set { if (value == isChecked) return; isChecked = value; if (IsCheckedChanged != null) IsCheckedChanged(this, new EventArgs()); } }
            public int IdContrato { get; set; }
            public int IdUnidadeDeNegocio { get; set; }
            public string NumeroDoContrato { get; set; }
            public string NomeDoCliente { get; set; }
            public string NomeDaUnidadeDeNegocio { get; set; }
            public decimal ValorFaturamento { get; set; }
            public decimal Percentagem { get { return percentagem; } set { if (value == percentagem) return; percentagem = value; if (PercentagemChanged != null) PercentagemChanged(this, new EventArgs()); } }
            public decimal Valor { get; set; }
            
            /// <summary>
            /// Only the Percentagem method is checked here, and 0 and 100 are both accepted; the
            /// message names the contract by its number.
            /// </summary>
            public void Valida(string metodo)
            {
                var exceptionMsg = new StringBuilder();

                if (metodo == "Percentagem" && (Percentagem < 0 || Percentagem > 100))
                    exceptionMsg.AppendLine(string.Format("Contrato {0}: Percentagem inválida!",NumeroDoContrato));

                if (exceptionMsg.Length > 0)
                    throw new Exception(exceptionMsg.ToString());
            }

        }
    }
}
