/*
 * Wraps a list of rows in which only the nested Item type is a data contract. It is serialized
 * with short member names, and optional members are left out while they hold their default. The
 * four date setters on Item store the value relabelled as UTC and raise PropertyChanged through
 * OnPropertyChanged. Every other property is a plain auto-property and raises nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using PropertyChanged;

using Constants;

namespace DataTransfer.DTO
{
    public class ContratosDeServicosDTO
    {
        public List<Item> Itens { get; set; }

        public ContratosDeServicosDTO() { }

        /// <summary>
        /// The contract name and the one-letter member names below are the wire names. Renaming a
        /// C# property leaves the payload unchanged, but changing one of these strings changes it.
        /// </summary>
        [DataContract(Name = "DC017", Namespace = "")]

        public class Item : INotifyPropertyChanged
        {
            private DateTime dataContratacao;
            private DateTime dataInicio;
            private DateTime dataTermino;
            private DateTime? dataDoUltimoReajuste;

            public event PropertyChangedEventHandler PropertyChanged;

            [DataMember(Name = "A")]
            public int Id { get; set; }

            [DataMember(Name = "B")]
            public int IdEmpresa { get; set; }

            [DataMember(Name = "C")]
            public DateTime DataContratacao
            {
                get { return this.dataContratacao; }
                set
                {
                    // DateTime.Equals compares ticks only and ignores Kind, so the same clock time
                    // with a different Kind returns early. SpecifyKind does not convert the time:
                    // a local 09:00 is stored as 09:00 UTC.
                    if (DateTime.Equals(this.dataContratacao, value)) return;
                    this.dataContratacao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.DataContratacao);
                }
            }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string NumeroContrato { get; set; }

            [DataMember(Name = "F")]
            public int IdUnidadeDeNegocio { get; set; }

            [DataMember(Name = "G")]
            public int IdCliente { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public int? IdRepresentante { get; set; }

            [DataMember(Name = "I")]
            public DateTime DataInicio
            {
                get { return this.dataInicio; }
                set
                {
                    if (DateTime.Equals(this.dataInicio, value)) return;
                    // Only the date part is kept. The early-return check runs on the raw value, so
                    // assigning 14:30 on the day already stored passes that check, stores the same
                    // midnight again and still raises the event.
                    this.dataInicio = DateTime.SpecifyKind(value.Date, DateTimeKind.Utc);
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.DataInicio);
                }
            }

            [DataMember(Name = "J")]
            public DateTime DataTermino
            {
                get { return this.dataTermino; }
                set
                {
                    if (DateTime.Equals(this.dataTermino, value)) return;
                    this.dataTermino = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.DataTermino);
                }
            }

            [DataMember(Name = "K")]
            public string FormaDeCobranca { get; set; }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public string NomeDoIndiceDeReajuste { get; set; }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public DateTime? DataDoUltimoReajuste
            {
                get { return this.dataDoUltimoReajuste; }
                set
                {
                    if (DateTime.Equals(this.dataDoUltimoReajuste, value)) return;
                    // Null stays null, and assigning null over null returns early above; a
                    // non-null value is relabelled as UTC like the other dates.
                    this.dataDoUltimoReajuste = value == null ? null : DateTime.SpecifyKind(value.Value, DateTimeKind.Utc);
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.DataDoUltimoReajuste);
                }
            }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public string NomeDoProjeto { get; set; }

            [DataMember(Name = "O", EmitDefaultValue = false)]
            public string SituacaoDoProjeto { get; set; }

            [DataMember(Name = "P")]
            public bool Ativo { get; set; }

            [DataMember(Name = "Q")]
            public string FormaDeRemuneracao { get; set; }

            /// <summary>
            /// With EmitDefaultValue = false, a nullable member is left out of the payload while it
            /// is null. ValorFaturado and ValorRecebido lack the flag, so a zero there is still
            /// written.
            /// </summary>
            [DataMember(Name = "R", EmitDefaultValue = false)]
            public Decimal? Valor { get; set; }

            [DataMember(Name = "S")]
            public decimal ValorFaturado { get; set; }

            [DataMember(Name = "T")]
            public decimal ValorRecebido { get; set; }

            [DataMember(Name = "U", EmitDefaultValue = false)]
            public int? NumeroDeArquivos { get; set; }

            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                // Copying the delegate first means that a handler removed on another thread
                // between the null check and the call cannot cause a NullReferenceException.
                PropertyChangedEventHandler handler = this.PropertyChanged;
                if (handler != null) handler(this, eventArgs);
            }
        }
    }
}
