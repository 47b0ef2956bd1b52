/*
 * Carries one scale weighing record (ticket, vehicle plates, entry and exit times and weights, net
 * weight, stock item, field, farm and crop data) together with the documents linked to it,
 * serialized through data contracts with short element names. Read-only properties derive display
 * text and the net weight still left to link on entry or exit from the stored fields. The
 * remaining-balance properties depend on the movement-type flags, which compare TipoDeMovimentacao
 * to fixed strings, so the text must match exactly for any balance to appear.
 */
using Constants;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DataTransfer.Proxy
{
    /// <summary>
    /// Element names are single letters, so renaming a C# property does not change the wire format,
    /// but changing a Name string does; with EmitDefaultValue false, nulls and zeros such as Id 0
    /// are left out of the output.
    /// </summary>
    [DataContract(Name = "DC064", Namespace = "")]
    public class PesagemProxy : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        [DataMember(Name = "A", EmitDefaultValue = false)]
        public string Guid { get; set; }
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public int Id { get; set; }
        [DataMember(Name = "C", EmitDefaultValue = false)]
        public string PrefixoDaBalanca { get; set; }
        [DataMember(Name = "D", EmitDefaultValue = false)]
        public int NumeroDoTicket { get; set; }
        [DataMember(Name = "E", EmitDefaultValue = false)]
        public string TipoDeMovimentacao { get; set; }
        [DataMember(Name = "F", EmitDefaultValue = false)]
        public string NomeDoMotorista { get; set; }
        [DataMember(Name = "G", EmitDefaultValue = false)]
        public string PrimeiraPlaca { get; set; }
        [DataMember(Name = "H", EmitDefaultValue = false)]
        public string SegundaPlaca { get; set; }
        [DataMember(Name = "I", EmitDefaultValue = false)]
        public DateTime? DataEHoraDaEntrada { get; set; }
        [DataMember(Name = "J", EmitDefaultValue = false)]
        public DateTime? DataEHoraDaSaida { get; set; }
        [DataMember(Name = "K", EmitDefaultValue = false)]
        public int? PesoNaEntrada { get; set; }
        [DataMember(Name = "L", EmitDefaultValue = false)]
        public int? PesoNaSaida { get; set; }
        [DataMember(Name = "M", EmitDefaultValue = false)]
        public int? PesoLiquido { get; set; }
        [DataMember(Name = "N", EmitDefaultValue = false)]
        public DateTime? DataEHoraDaEmissaoDoTicket { get; set; }
        [DataMember(Name = "O", EmitDefaultValue = false)]
        public DateTime? DataEHoraDoCancelamento { get; set; }
        [DataMember(Name = "P", EmitDefaultValue = false)]
        public int? IdItemDeEstoque { get; set; }
        [DataMember(Name = "Q", EmitDefaultValue = false)]
        public string NomeDoItemDeEstoque { get; set; }
        [DataMember(Name = "R", EmitDefaultValue = false)]
        public int? IdUnidadeDeMedida { get; set; }
        [DataMember(Name = "S", EmitDefaultValue = false)]
        public string AbreviaturaDaUnidadeDeMedida { get; set; }
        [DataMember(Name = "X", EmitDefaultValue = false)]
        public int? IdLavoura { get; set; }
        [DataMember(Name = "Y", EmitDefaultValue = false)]
        public int? IdFazenda { get; set; }
        [DataMember(Name = "Z", EmitDefaultValue = false)]
        public int? IdCultura { get; set; }
        [DataMember(Name = "a", EmitDefaultValue = false)]
        public string NomeDoAnoAgricola { get; set; }
        [DataMember(Name = "b", EmitDefaultValue = false)]
        public string Safra { get; set; }
        [DataMember(Name = "c", EmitDefaultValue = false)]
        public string CodigoDoTalhao { get; set; }
        [DataMember(Name = "d", EmitDefaultValue = false)]
        public string NomeDaFazenda { get; set; }
        [DataMember(Name = "e", EmitDefaultValue = false)]
        public string NomeDaCultura { get; set; }
        [DataMember(Name = "f", EmitDefaultValue = false)]
        public string NomeDaVariedade { get; set; }
        [DataMember(Name = "g", EmitDefaultValue = false)]
        public decimal? AreaDaLavoura { get; set; }
        [DataMember(Name = "h", EmitDefaultValue = false)]
        public int? IdClassificacao { get; set; }
        [DataMember(Name = "i", EmitDefaultValue = false)]
        public int? IdAnaliseDeMilho { get; set; }
        [DataMember(Name = "j", EmitDefaultValue = false)]
        public decimal PesoVinculadoEntrada { get; set; }
        [DataMember(Name = "k", EmitDefaultValue = false)]
        public decimal PesoVinculadoSaida { get; set; }
        [DataMember(Name = "l", EmitDefaultValue = false)]
        public int NumeroDeDocumentosVinculados { get; set; }
        [DataMember(Name = "m", EmitDefaultValue = false)]
        public string Observacoes { get; set; }
        [DataMember(Name = "n", EmitDefaultValue = false)]
        public List<DocumentoVinculado> DocumentosVinculados { get; set; }
        /// <summary>
        /// Excluded from serialization, so it only exists in memory and reads as 0 after
        /// deserialization.
        /// </summary>
        [IgnoreDataMember]
        public int IdBalanca { get; set; }

        public string DescricaoDaLavoura
        {
            get
            {
                // With no field id the whole description is empty, even if names and area are
                // filled in.
                if (!IdLavoura.HasValue) return string.Empty;
                // For year X, safra Y, plot T3, crop C, no variety and area 12.5 this yields "X-Y
                // - T3 - C - 12.50 ha"; with a null area the text ends in " -  ha".
                return NomeDoAnoAgricola + "-" + Safra + " - " + CodigoDoTalhao + " - " + NomeDaCultura + (NomeDaVariedade == null ? string.Empty : " - " + NomeDaVariedade) + " - " + (AreaDaLavoura == null ? string.Empty : AreaDaLavoura.Value.ToString("##0.00")) + " ha";
            }
        }
        /// <summary>
        /// Calls .Value on both nullable members, so reading this throws InvalidOperationException
        /// unless the issue time and net weight are set; ticket 7 prints as "007", and the
        /// separators in the date and weight come from the current culture.
        /// </summary>
        public string Descricao { get { return string.Format("{0:000} - {1:dd/MM/yyyy HH:mm} - {2} - {3:#,##0} Kg", NumeroDoTicket, DataEHoraDaEmissaoDoTicket.Value, PrimeiraPlaca, PesoLiquido.Value); } }
        /// <summary>
        /// These four checks are case and accent sensitive, and any other value makes all four
        /// false.
        /// </summary>
        public bool IsRecepcao { get { return TipoDeMovimentacao == "Recepção"; } }
        public bool IsExpedicao { get { return TipoDeMovimentacao == "Expedição"; } }
        public bool IsRecepcaoExpedicao { get { return TipoDeMovimentacao == "Recepção/Expedição"; } }
        public bool IsPesagemAvulsa { get { return TipoDeMovimentacao == "Pesagem avulsa"; } }
        /// <summary>
        /// Recepção with net 30000 and 12000.5 already linked gives 17999.5; a null net weight
        /// counts as 0, and other movement types give 0.
        /// </summary>
        public decimal SaldoAVincularEntrada { get { return IsRecepcao || IsRecepcaoExpedicao ? (PesoLiquido ?? 0) - this.PesoVinculadoEntrada : 0; } }
        /// <summary>
        /// Same as the entry balance but for Expedição; a combined Recepção/Expedição weighing has
        /// both balances, each measured against the full net weight.
        /// </summary>
        public decimal SaldoAVincularSaida { get { return IsExpedicao || IsRecepcaoExpedicao ? (PesoLiquido ?? 0) - this.PesoVinculadoSaida : 0; } }

        /// <summary>
        /// Nested contract, so it serializes as its own contract name inside the
        /// DocumentosVinculados list.
        /// </summary>
        [DataContract(Name = "DC064a", Namespace = "")]
        public class DocumentoVinculado
        {
            /// <summary>
            /// Has no DataMember attribute, so the contract serializer skips it and it stays 0
            /// after deserialization.
            /// </summary>
            public int IdPesagem { get; set; }
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public string Tipo { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int Id { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Numero { get; set; }
            /// <summary>
            /// Non-nullable, so with EmitDefaultValue false the value DateTime.MinValue is omitted
            /// and comes back as that same default.
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public DateTime DataDeReferencia { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public decimal Peso { get; set; }
        }
    }
}
