/*
 * Holds the inputs for posting depreciation: a posting date, a frequency string, an optional
 * IdAnoAgricola, a reference month and year, and a list of per-asset items. Each setter stores a
 * value only when it differs from the current one, then calls OnPropertyChanged. Setting the
 * frequency, month or year also announces the computed IsFrequenciaAnual, IsFrequenciaMensal and
 * DataDeReferencia properties that read them. The nested Item carries its own data contract
 * attributes and is a plain holder without notifications.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    public class ContabilizacaoDeDepreciacoesDTO : DTOBase
    {

        DateTime dataDoLancamento;

        /// <summary>
        /// The Is properties compare this case-sensitively against "Anual" and "Mensal"; any other
        /// value, null included, makes both false and DataDeReferencia null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string frequenciaDeDepreciacao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Nullable<int> idAnoAgricola;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int mesDeReferencia;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int anoDeReferencia;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        System.Collections.Generic.List<Item> itens;

        public string FrequenciaDeDepreciacao
        {
            get
            {
                return this.frequenciaDeDepreciacao;
            }
            set
            {
                // Ordinal comparison, so "mensal" replacing "Mensal" counts as a change, matching
                // the case-sensitive == used by the Is properties.
                if ((string.Equals(this.frequenciaDeDepreciacao, value, StringComparison.Ordinal) != true))
                {
                    this.frequenciaDeDepreciacao = value;
                    // The three computed properties read this field, so they are announced too;
                    // otherwise listeners would not learn that their values changed.
                    this.OnPropertyChanged("IsFrequenciaAnual");
                    this.OnPropertyChanged("IsFrequenciaMensal");
                    this.OnPropertyChanged("DataDeReferencia");
                    this.OnPropertyChanged("FrequenciaDeDepreciacao");
                }
            }
        }

        public Nullable<int> IdAnoAgricola
        {
            get
            {
                return this.idAnoAgricola;
            }
            set
            {
                if ((Nullable.Equals(this.idAnoAgricola, value) != true))
                {
                    this.idAnoAgricola = value;
                    this.OnPropertyChanged("IdAnoAgricola");
                }
            }
        }

        public int MesDeReferencia
        {
            get
            {
                return this.mesDeReferencia;
            }
            set
            {
                if ((this.mesDeReferencia != value))
                {
                    this.mesDeReferencia = value;
                    // DataDeReferencia is built from both month and year, so either setter
                    // re-announces it.
                    this.OnPropertyChanged("DataDeReferencia");
                    this.OnPropertyChanged("MesDeReferencia");
                }
            }
        }

        public int AnoDeReferencia
        {
            get
            {
                return this.anoDeReferencia;
            }
            set
            {
                if ((this.anoDeReferencia != value))
                {
                    this.anoDeReferencia = value;
                    this.OnPropertyChanged("DataDeReferencia");
                    this.OnPropertyChanged("AnoDeReferencia");
                }
            }
        }

        public DateTime DataDoLancamento
        {
            get
            {
                return this.dataDoLancamento;
            }
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind, so assigning the same
                // instant with another Kind raises nothing and keeps the stored value.
                if ((DateTime.Equals(this.dataDoLancamento, value) != true))
                {
                    // SpecifyKind relabels without converting: 10:00 Local is stored as 10:00 Utc,
                    // the clock time unchanged.
                    this.dataDoLancamento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    this.OnPropertyChanged("DataDoLancamento");
                }
            }
        }

        public List<Item> Itens
        {
            get
            {
                return this.itens;
            }
            set
            {
                // List does not override Equals, so this is a reference check: reassigning the
                // same edited list raises nothing, and adding or removing items never notifies.
                if ((object.Equals(this.itens, value) != true))
                {
                    this.itens = value;
                    this.OnPropertyChanged("Itens");
                }
            }
        }

        public bool IsFrequenciaAnual
        {
            get
            {
                return this.FrequenciaDeDepreciacao == "Anual";
            }
        }

        public bool IsFrequenciaMensal
        {
            get
            {
                return this.FrequenciaDeDepreciacao == "Mensal";
            }
        }

        public DateTime? DataDeReferencia
        {
            get
            {
                // Only monthly frequency yields a date, the first of the reference month;
                // AnoDeReferencia 2023 with MesDeReferencia 5 gives 2023-05-01. A month outside 1
                // to 12, or a year outside 1 to 9999, gives null, which can happen while binding
                // before both values are set.
                return this.IsFrequenciaMensal
                    && this.AnoDeReferencia >= 1 && this.AnoDeReferencia <= 9999
                    && this.MesDeReferencia >= 1 && this.MesDeReferencia <= 12
                    ? new DateTime(this.AnoDeReferencia, this.MesDeReferencia, 1) : null;
            }
        }

        /// <summary>
        /// With EmitDefaultValue false, zero ids, a zero ValorDaDepreciacao and null strings are
        /// left out of the output and read back as those defaults.
        /// </summary>
        [DataContract(Name = "DC149", Namespace = "")]
        public class Item
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdItem { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdEmpresa { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdContaContabilImobilizado { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int IdContaContabilDepreciacao { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int IdCentroDeCustoDepreciacao { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int IdUnidadeDeNegocioDaDepreciacao { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string CodigoDeFrota { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string Descricao { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal ValorDaDepreciacao { get; set; }

            /// <summary>
            /// Excluded from serialization, so IdMovimento does not survive a round trip and
            /// arrives as 0.
            /// </summary>
            [IgnoreDataMember]
            public int IdMovimento { get; set; }
        }
    }
}
