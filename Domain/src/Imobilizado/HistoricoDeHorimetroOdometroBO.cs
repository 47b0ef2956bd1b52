/*
 * Keeps the reading history of a fixed-asset item's hour meter or odometer and checks that a new
 * reading fits into it by date. Valida compares a candidate value with the readings just before
 * and just after its date, so Item and Leituras must be set before it is called. Each Leitura is a
 * change-notifying record that holds a date, a value and where the reading came from.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Imobilizado
{
    public class HistoricoDeHorimetroOdometroBO : BasicBO
    {
        private ItemDeImobilizado item;
        public ItemDeImobilizado Item
        {
            get { return this.item; }
            set
            {
                // Equality here falls back to reference comparison unless ItemDeImobilizado
                // overrides Equals, so assigning an equal-looking new instance still raises the
                // notification.
                if (Object.Equals(this.item, value)) return;
                this.item = value;
                this.OnPropertyChanged(PropertyNames.Item);
            }
        }

        private List<Leitura> leituras;
        /// <summary>
        /// List&lt;T&gt; does not override Equals, so the setter only skips notification when the
        /// same list instance is assigned again; changes to the list's contents raise nothing.
        /// </summary>
        public List<Leitura> Leituras
        {
            get { return this.leituras; }
            set
            {
                if (Object.Equals(this.leituras, value)) return;
                this.leituras = value;
                this.OnPropertyChanged(PropertyNames.Leituras);
            }
        }

        public class ItemDeImobilizado
        {
            public Int32 Id { get; set; }
            public String CodigoDeFrota { get; set; }
            public String Descricao { get; set; }
        }

        /// <summary>
        /// Throws if the value would break the increasing sequence of readings; returns normally
        /// otherwise. Example with readings of 100 on day 1 and 200 on day 10, checking day 5: 90
        /// fails the lower bound, 250 fails the upper bound, and 150 passes.
        /// </summary>
        public void Valida(DateTime dataDeReferencia, Decimal valor)
        {
            // The strict comparison leaves out readings on the same date, so such a reading never
            // constrains the new value; a null Leituras makes this query throw.
            var leituraCronologicaAnterior = this.Leituras
                .Where(l => l.DataDeReferencia < dataDeReferencia)
                .OrderByDescending(l => l.DataDeReferencia)
                .FirstOrDefault();
            if (leituraCronologicaAnterior != null && valor < leituraCronologicaAnterior.Valor)
                throw new Exception("Leitura de horímetro/odômetro de " +
                    this.Item.CodigoDeFrota + " - " + this.Item.Descricao +
                    " inconsistente!");
            var leituraCronologicaPosterior = this.Leituras
                .Where(l => l.DataDeReferencia > dataDeReferencia)
                .OrderBy(l => l.DataDeReferencia)
                .FirstOrDefault();
            // A later reading of zero or less is skipped as an upper bound, so after day 10 = 0
            // any value on day 5 passes this check.
            if (leituraCronologicaPosterior != null && leituraCronologicaPosterior.Valor > 0 &&
                valor > leituraCronologicaPosterior.Valor)
                throw new Exception("Leitura de horímetro/odômetro de " +
                    this.Item.CodigoDeFrota + " - " + this.Item.Descricao +
                    " inconsistente!");
        }

        public class Leitura : BasicBO
        {
            private Int32 idItemDeImobilizado;
            public Int32 IdItemDeImobilizado
            {
                get { return this.idItemDeImobilizado; }
                set
                {
                    if (this.idItemDeImobilizado == value) return;
                    this.idItemDeImobilizado = value;
                    this.OnPropertyChanged(PropertyNames.IdItemDeImobilizado);
                }
            }

            private DateTime dataDeReferencia;
            public DateTime DataDeReferencia
            {
                get { return this.dataDeReferencia; }
                set
                {
                    // DateTime equality compares ticks only and ignores Kind, so a value with the
                    // same ticks but a different Kind returns early and keeps the stored Kind.
                    if (DateTime.Equals(this.dataDeReferencia, value)) return;
                    // SpecifyKind only relabels the value as UTC and does not convert it, so a
                    // local time keeps its clock reading.
                    this.dataDeReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    this.OnPropertyChanged(PropertyNames.DataDeReferencia);
                }
            }

            private string origem;
            public string Origem
            {
                get { return this.origem; }
                set
                {
                    if (String.Equals(this.origem, value, StringComparison.Ordinal)) return;
                    this.origem = value;
                    this.OnPropertyChanged(PropertyNames.Origem);
                }
            }

            private int idOrigem;
            public int IdOrigem
            {
                get { return this.idOrigem; }
                set
                {
                    if (this.idOrigem == value) return;
                    this.idOrigem = value;
                    this.OnPropertyChanged(PropertyNames.IdOrigem);
                }
            }

            private string detalhes;
            public string Detalhes
            {
                get { return this.detalhes; }
                set
                {
                    if (String.Equals(this.detalhes, value, StringComparison.Ordinal)) return;
                    this.detalhes = value;
                    this.OnPropertyChanged(PropertyNames.Detalhes);
                }
            }

            private decimal valor;
            public decimal Valor
            {
                get { return this.valor; }
                set
                {
                    if (Decimal.Equals(this.valor, value)) return;
                    this.valor = value;
                    this.OnPropertyChanged(PropertyNames.Valor);
                }
            }
        }
    }
}
