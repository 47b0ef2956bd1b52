/*
 * Carries a list of service invoices together with id-keyed lookup tables for the clients, revenue
 * accounts and business units those invoices point to. Normaliza builds the three tables from the
 * objects attached to each note, and Denormaliza puts objects back onto each note by looking its
 * ids up in those tables. Nota's object properties are excluded from its data contract, so across
 * serialization a note keeps only its ids; Denormaliza therefore needs tables that Normaliza (or
 * equivalent code) has already filled. Every Nota setter compares first and raises PropertyChanged
 * only when the value actually changes, and the date setters store the result of the ToUtc
 * extension.
 */
using Infra;
using Infra.TypeExtension;
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class NotasFiscaisDeServicosDTO
    {
        /// <summary>
        /// Both Normaliza and Denormaliza enumerate this list, so it must be non-null before either
        /// is called.
        /// </summary>
        public System.Collections.Generic.List<DataTransfer.DTO.NotasFiscaisDeServicosDTO.Nota> Notas { get; set; }
        /// <summary>
        /// Keyed by IdCliente. Normaliza fills it and Denormaliza reads it, so it must hold an
        /// entry for every client id used by Notas.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, DataTransfer.DTO.NotasFiscaisDeServicosDTO.Cliente> Clientes { get; set; }
        /// <summary>
        /// Keyed by IdContaDeReceita, with the notes' ContaDeCredito objects as values. Notes whose
        /// IdContaDeReceita is null have no entry here.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, DataTransfer.DTO.NotasFiscaisDeServicosDTO.ContaContabil> ContasContabeis { get; set; }
        public System.Collections.Generic.Dictionary<int, DataTransfer.DTO.NotasFiscaisDeServicosDTO.UnidadeDeNegocio> UnidadesDeNegocios { get; set; }

        /// <summary>
        /// Replaces all three tables with new empty ones, so earlier contents are dropped, then
        /// walks Notas in order. For each id the first note wins: if notes with IdCliente 7 carry
        /// objects A and then B, Clientes[7] is A and B is ignored. A note whose id is set but
        /// whose object is null stores null under that id.
        /// </summary>
        public void Normaliza()
        {
            this.Clientes = new System.Collections.Generic.Dictionary<int, DataTransfer.DTO.NotasFiscaisDeServicosDTO.Cliente>();
            this.ContasContabeis = new System.Collections.Generic.Dictionary<int, DataTransfer.DTO.NotasFiscaisDeServicosDTO.ContaContabil>();
            this.UnidadesDeNegocios = new System.Collections.Generic.Dictionary<int, DataTransfer.DTO.NotasFiscaisDeServicosDTO.UnidadeDeNegocio>();
            foreach (DataTransfer.DTO.NotasFiscaisDeServicosDTO.Nota nota in this.Notas)
            {
                // IdCliente is not nullable, so every note adds an entry, including id 0 when the
                // note never had a client id set.
                if (!this.Clientes.ContainsKey(nota.IdCliente)) this.Clientes.Add(nota.IdCliente, nota.Cliente);
                // A note without a revenue account id is skipped here. When Denormaliza runs
                // later, that note gets a null ContaDeCredito and the table is never read for it.
                if (nota.IdContaDeReceita.HasValue && !this.ContasContabeis.ContainsKey(nota.IdContaDeReceita.Value)) this.ContasContabeis.Add(nota.IdContaDeReceita.Value, nota.ContaDeCredito);
                if (nota.IdUnidadeDeNegocio.HasValue && !this.UnidadesDeNegocios.ContainsKey(nota.IdUnidadeDeNegocio.Value)) this.UnidadesDeNegocios.Add(nota.IdUnidadeDeNegocio.Value, nota.UnidadeDeNegocio);
            }
        }

        /// <summary>
        /// The reverse of Normaliza. Each note's Cliente, ContaDeCredito and UnidadeDeNegocio are
        /// taken from the tables by id, so notes that share an id end up holding the same instance.
        /// The tables must be non-null and contain every id the notes reference.
        /// </summary>
        public void Denormaliza()
        {
            foreach (DataTransfer.DTO.NotasFiscaisDeServicosDTO.Nota nota in this.Notas)
            {
                // The dictionary indexer throws KeyNotFoundException if IdCliente has no entry.
                // The whole loop then stops, and earlier notes stay updated.
                nota.Cliente = this.Clientes[nota.IdCliente];
                // A null id clears the object rather than keeping whatever the note held before.
                nota.ContaDeCredito = !nota.IdContaDeReceita.HasValue ? null : this.ContasContabeis[nota.IdContaDeReceita.Value];
                nota.UnidadeDeNegocio = !nota.IdUnidadeDeNegocio.HasValue ? null : this.UnidadesDeNegocios[nota.IdUnidadeDeNegocio.Value];
            }
        }

        /// <summary>
        /// Members serialize under the one-letter names A to U, so C# properties can be renamed
        /// freely, but changing a Name breaks data written with the old one. With EmitDefaultValue
        /// false, values such as 0, null and DateTime.MinValue are left out and come back as the
        /// type default.
        /// </summary>
        [DataContract(Name = "DC282", Namespace = "")]
        public class Nota : INotifyPropertyChanged
        {
            /// <summary>
            /// Backing fields for the properties below. Each one is written only through its
            /// setter, which is what keeps change notification consistent.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int id;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idEmpresa;
            private System.DateTime dataDeEmissao;
            private System.DateTime? dataDeReferencia;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int numeroDaNota;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string serie;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idCliente;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorTotalBruto;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorTotalLiquido;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idFatura;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? numeroDoRPS;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int numeroDoLoteDeRPS;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string codigoDeVerificacao;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string formaDeCobranca;
            private System.DateTime? dataDoCancelamento;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int situacaoDoLoteDeRPS;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private System.Collections.Generic.List<string> departamentos;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private System.Collections.Generic.List<string> unidades;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private System.Collections.Generic.List<string> centrosDeCustos;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idContaDeReceita;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idUnidadeDeNegocio;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DataTransfer.DTO.NotasFiscaisDeServicosDTO.Cliente cliente;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DataTransfer.DTO.NotasFiscaisDeServicosDTO.ContaContabil contaDeCredito;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DataTransfer.DTO.NotasFiscaisDeServicosDTO.UnidadeDeNegocio unidadeDeNegocio;

            /// <summary>
            /// The field target applies NonSerialized to the event's generated delegate field, so
            /// serializers that honor that attribute skip the subscriber list.
            /// </summary>
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id
            {
                get => id;
                set
                {
                    // Assigning the current value returns early, which means no event is raised.
                    if (id == value) return;
                    id = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
                }
            }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdEmpresa
            {
                get => idEmpresa;
                set
                {
                    if (idEmpresa == value) return;
                    idEmpresa = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
                }
            }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public System.DateTime DataDeEmissao
            {
                get
                {
                    return dataDeEmissao;
                }
                set
                {
                    // Equality is tested against the incoming value before conversion, while the
                    // stored value is the ToUtc result. DateTime.Equals compares ticks and ignores
                    // Kind.
                    if (System.DateTime.Equals(dataDeEmissao, value)) return;
                    dataDeEmissao = value.ToUtc();
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.DataDeEmissao);
                }
            }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public System.DateTime? DataDeReferencia
            {
                get
                {
                    return dataDeReferencia;
                }
                set
                {
                    // Nullable.Equals treats two nulls as equal and null versus a value as
                    // different. Clearing the date raises the event once, and a second clear does
                    // nothing.
                    if (System.Nullable.Equals<System.DateTime>(dataDeReferencia, value)) return;
                    dataDeReferencia = value.ToUtc();
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.DataDeReferencia);
                }
            }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int NumeroDaNota
            {
                get => numeroDaNota;
                set
                {
                    if (numeroDaNota == value) return;
                    numeroDaNota = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDaNota);
                }
            }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string Serie
            {
                get => serie;
                set
                {
                    // The comparison is ordinal, so "a1" and "A1" count as different and raise the
                    // event. Null and the empty string also count as different.
                    if (string.Equals(serie, value, System.StringComparison.Ordinal)) return;
                    serie = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Serie);
                }
            }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public int IdCliente
            {
                get => idCliente;
                set
                {
                    if (idCliente == value) return;
                    idCliente = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdCliente);
                }
            }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public decimal ValorTotalBruto
            {
                get => valorTotalBruto;
                set
                {
                    // decimal.Equals compares numeric value, not scale. If 1.0m is stored,
                    // assigning 1.00m returns early, and the stored value keeps scale 1.
                    if (decimal.Equals(valorTotalBruto, value)) return;
                    valorTotalBruto = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorTotalBruto);
                }
            }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal ValorTotalLiquido
            {
                get => valorTotalLiquido;
                set
                {
                    if (decimal.Equals(valorTotalLiquido, value)) return;
                    valorTotalLiquido = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorTotalLiquido);
                }
            }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int? IdFatura
            {
                get => idFatura;
                set
                {
                    // Same null-aware comparison as the other nullable ids, so null to 5 or 5 to
                    // null raises the event, and 5 to 5 does not.
                    if (System.Nullable.Equals<int>(idFatura, value)) return;
                    idFatura = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdFatura);
                }
            }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public int? NumeroDoRPS
            {
                get => numeroDoRPS;
                set
                {
                    if (System.Nullable.Equals<int>(numeroDoRPS, value)) return;
                    numeroDoRPS = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDoRPS);
                }
            }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public int NumeroDoLoteDeRPS
            {
                get => numeroDoLoteDeRPS;
                set
                {
                    if (numeroDoLoteDeRPS == value) return;
                    numeroDoLoteDeRPS = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDoLoteDeRPS);
                }
            }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public string CodigoDeVerificacao
            {
                get => codigoDeVerificacao;
                set
                {
                    if (string.Equals(codigoDeVerificacao, value, System.StringComparison.Ordinal)) return;
                    codigoDeVerificacao = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDeVerificacao);
                }
            }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public string FormaDeCobranca
            {
                get => formaDeCobranca;
                set
                {
                    if (string.Equals(formaDeCobranca, value, System.StringComparison.Ordinal)) return;
                    formaDeCobranca = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.FormaDeCobranca);
                }
            }

            [DataMember(Name = "O", EmitDefaultValue = false)]
            public System.DateTime? DataDoCancelamento
            {
                get
                {
                    return dataDoCancelamento;
                }
                set
                {
                    if (System.Nullable.Equals<System.DateTime>(dataDoCancelamento, value)) return;
                    dataDoCancelamento = value.ToUtc();
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.DataDoCancelamento);
                }
            }

            [DataMember(Name = "P", EmitDefaultValue = false)]
            public int SituacaoDoLoteDeRPS
            {
                get => situacaoDoLoteDeRPS;
                set
                {
                    if (situacaoDoLoteDeRPS == value) return;
                    situacaoDoLoteDeRPS = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.SituacaoDoLoteDeRPS);
                }
            }

            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public System.Collections.Generic.List<string> Departamentos
            {
                get => departamentos;
                set
                {
                    // object.Equals on a List compares references. Assigning a new list with the
                    // same items raises the event, while adding to or removing from the current
                    // list raises nothing.
                    if (object.Equals(departamentos, value)) return;
                    departamentos = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Departamentos);
                }
            }

            [DataMember(Name = "R", EmitDefaultValue = false)]
            public System.Collections.Generic.List<string> Unidades
            {
                get => unidades;
                set
                {
                    if (object.Equals(unidades, value)) return;
                    unidades = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Unidades);
                }
            }

            [DataMember(Name = "S", EmitDefaultValue = false)]
            public System.Collections.Generic.List<string> CentrosDeCustos
            {
                get => centrosDeCustos;
                set
                {
                    if (object.Equals(centrosDeCustos, value)) return;
                    centrosDeCustos = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.CentrosDeCustos);
                }
            }

            [DataMember(Name = "T", EmitDefaultValue = false)]
            public int? IdContaDeReceita
            {
                get => idContaDeReceita;
                set
                {
                    if (System.Nullable.Equals<int>(idContaDeReceita, value)) return;
                    idContaDeReceita = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaDeReceita);
                }
            }

            [DataMember(Name = "U", EmitDefaultValue = false)]
            public int? IdUnidadeDeNegocio
            {
                get => idUnidadeDeNegocio;
                set
                {
                    if (System.Nullable.Equals<int>(idUnidadeDeNegocio, value)) return;
                    idUnidadeDeNegocio = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdUnidadeDeNegocio);
                }
            }

            /// <summary>
            /// Not part of the data contract. Only IdCliente is serialized, and Denormaliza fills
            /// this property in again from Clientes.
            /// </summary>
            [IgnoreDataMember]
            public Cliente Cliente
            {
                get => cliente;
                set
                {
                    // Cliente does not override Equals, so this is a reference comparison. A
                    // different instance with the same Id and Nome still counts as a change.
                    if (object.Equals(cliente, value)) return;
                    cliente = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Cliente);
                }
            }

            [IgnoreDataMember]
            public ContaContabil ContaDeCredito
            {
                get => contaDeCredito;
                set
                {
                    if (object.Equals(contaDeCredito, value)) return;
                    contaDeCredito = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ContaDeCredito);
                }
            }

            [IgnoreDataMember]
            public UnidadeDeNegocio UnidadeDeNegocio
            {
                get => unidadeDeNegocio;
                set
                {
                    if (object.Equals(unidadeDeNegocio, value)) return;
                    unidadeDeNegocio = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.UnidadeDeNegocio);
                }
            }

            /// <summary>
            /// The handler is copied to a local first, so an unsubscribe between the null check and
            /// the call cannot leave a null delegate to invoke.
            /// </summary>
            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null) handler(this, eventArgs);
            }
        }

        /// <summary>
        /// A plain holder with no change notification, so edits to Id or Nome do not raise Nota's
        /// PropertyChanged. It has no Equals override, which leaves comparisons in Nota by
        /// reference.
        /// </summary>
        public class Cliente
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        /// <summary>
        /// Stored in ContasContabeis and set on notes as ContaDeCredito, using the note's
        /// IdContaDeReceita as the key.
        /// </summary>
        public class ContaContabil
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        /// <summary>
        /// Looked up through IdUnidadeDeNegocio. A note with no id gets null instead.
        /// </summary>
        public class UnidadeDeNegocio
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }
    }
}
