/*
 * Holds a list of rows, each with two integer ids, a name, five decimal figures and a reference
 * date, where every property setter stores the new value and raises PropertyChanged only when it
 * differs from the stored one. The outer object and each row keep separate events, so a listener
 * on the outer object hears only when the whole list is replaced, not when a row changes or rows
 * are added or removed. Row members carry single-letter data-member names and ask for default
 * values to be left out.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;

using PropertyChanged;
using System.Diagnostics;

using Constants;
using Infra;

namespace DataTransfer.DTO
{
    public class ProducaoPorEmbaladeiraDTO : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Item> itens;

        /// <summary>
        /// List does not override Equals, so object.Equals falls back to reference equality here:
        /// assigning the same list instance, or null over null, raises nothing, while a different
        /// list holding the same items still raises the event.
        /// </summary>
        public List<Item> Itens
        {
            get { return this.itens; }
            set
            {
                if (object.Equals(this.itens, value))
                    return;

                this.itens = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Itens)));
            }
        }

        /// <summary>
        /// The field: target puts NonSerialized on the event's backing field, so subscribers are
        /// not carried along when the object goes through a formatter that honors that attribute.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [DebuggerNonUserCode]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, eventArgs);
        }


        /// <summary>
        /// Each row raises its own PropertyChanged, and nothing forwards these notifications to the
        /// outer object's event.
        /// </summary>
        public class Item : INotifyPropertyChanged
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idEmbaladeira;

            /// <summary>
            /// With EmitDefaultValue false, a data-contract serializer leaves the member out when
            /// it holds the default, so an id of 0 is absent from the output and reads back as 0.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdEmbaladeira
            {
                get { return this.idEmbaladeira; }
                set
                {
                    if (idEmbaladeira == value)
                        return;

                    idEmbaladeira = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdEmbaladeira)));
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idOrdemDeServico;

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdOrdemDeServico
            {
                get { return this.idOrdemDeServico; }
                set
                {
                    if (idOrdemDeServico == value)
                        return;

                    idOrdemDeServico = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdOrdemDeServico)));
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDoFuncionario;

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string NomeDoFuncionario
            {
                get { return this.nomeDoFuncionario; }
                set
                {
                    // Ordinal comparison is case-sensitive: changing "ana" to "Ana" raises the
                    // event, while assigning null when null is stored does not.
                    if (String.Equals(this.nomeDoFuncionario, value, StringComparison.Ordinal))
                        return;

                    nomeDoFuncionario = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDoFuncionario)));
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal producao;

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public decimal Producao
            {
                get { return this.producao; }
                set
                {
                    // Decimal equality ignores scale, so assigning 5.00 when 5.0 is stored counts
                    // as no change: the event is skipped and the stored value keeps its single
                    // decimal place.
                    if (decimal.Equals(this.producao, value))
                        return;

                    producao = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Producao)));
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal meta;

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public decimal Meta
            {
                get { return this.meta; }
                set
                {
                    if (decimal.Equals(this.meta, value))
                        return;

                    meta = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Meta)));
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal producaoAcimaDaMeta;

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public decimal ProducaoAcimaDaMeta
            {
                get { return this.producaoAcimaDaMeta; }
                set
                {
                    if (decimal.Equals(this.producaoAcimaDaMeta, value))
                        return;

                    producaoAcimaDaMeta = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(ProducaoAcimaDaMeta)));
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal produtividade;

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal Produtividade
            {
                get { return this.produtividade; }
                set
                {
                    if (decimal.Equals(this.produtividade, value))
                        return;

                    produtividade = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Produtividade)));
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorDaProducao;

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public decimal ValorDaProducao
            {
                get { return this.valorDaProducao; }
                set
                {
                    if (decimal.Equals(this.valorDaProducao, value))
                        return;

                    valorDaProducao = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(ValorDaProducao)));
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DateTime dataDeReferencia;

            /// <summary>
            /// Here the default left out of serialized output is DateTime.MinValue.
            /// </summary>
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public DateTime DataDeReferencia
            {
                get { return this.dataDeReferencia; }
                set
                {
                    // DateTime equality compares ticks only, so a value with the same ticks but a
                    // different Kind is treated as unchanged and the stored Kind stays.
                    if (DateTime.Equals(this.dataDeReferencia, value))
                        return;

                    dataDeReferencia = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataDeReferencia)));
                }
            }

            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            [DebuggerNonUserCode]
            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                // Same local-copy pattern as the outer class; an exception thrown by a handler
                // propagates out of whichever setter triggered the notification, after the new
                // value is already stored.
                PropertyChangedEventHandler handler = this.PropertyChanged;
                if (handler != null)
                    handler(this, eventArgs);
            }
        }
    }
}
