/*
 * Moves one record's fields through data-contract serialization under short member names. It also
 * raises property-change notifications, which the PropertyChanged package weaves in at build time.
 */
using System;
using System.Runtime.Serialization;
using PropertyChanged;


namespace DataTransfer.DTO;


/// <summary>
/// Contract and member names are single letters, so renaming a property leaves the wire format
/// unchanged. Changing a Name value breaks compatibility with existing peers.
/// </summary>
[DataContract(Name = "DC261", Namespace = "")]
[AddINotifyPropertyChangedInterface]
public class OcorrenciaDeCobrancaDTO {

    /// <summary>
    /// Because EmitDefaultValue is false, a zero Id is left out of the payload and reads back as
    /// zero, so absent and zero look the same. Every member below follows this rule.
    /// </summary>
    [DataMember(Name = "A", EmitDefaultValue = false)]
    public int Id { get; set; }

    [DataMember(Name = "B", EmitDefaultValue = false)]
    public int IdArquivo { get; set; }

    [DataMember(Name = "C", EmitDefaultValue = false)]
    public int SequenciaDoArquivo { get; set; }

    [DataMember(Name = "D", EmitDefaultValue = false)]
    public string NomeDoArquivo { get; set; }

    /// <summary>
    /// A date left at DateTime.MinValue is omitted rather than sent.
    /// </summary>
    [DataMember(Name = "E", EmitDefaultValue = false)]
    public DateTime DataDaGravacao { get; set; }

    [DataMember(Name = "F", EmitDefaultValue = false)]
    public DateTime DataDaImportacao { get; set; }

    [DataMember(Name = "G", EmitDefaultValue = false)]
    public DateTime DataDaOcorrencia { get; set; }

    [DataMember(Name = "H", EmitDefaultValue = false)]
    public string NumeroDaContaCorrente { get; set; }

    [DataMember(Name = "I", EmitDefaultValue = false)]
    public string NossoNumero { get; set; }

    /// <summary>
    /// False is the default, so only true is written.
    /// </summary>
    [DataMember(Name = "J", EmitDefaultValue = false)]
    public bool IsPagamento { get; set; }

    [DataMember(Name = "K", EmitDefaultValue = false)]
    public string Codigo { get; set; }

    [DataMember(Name = "L", EmitDefaultValue = false)]
    public int? IdTipo { get; set; }

    [DataMember(Name = "M", EmitDefaultValue = false)]
    public string Descricao { get; set; }

    [DataMember(Name = "N", EmitDefaultValue = false)]
    public int? IdContaAReceber { get; set; }

    [DataMember(Name = "O", EmitDefaultValue = false)]
    public int? IdOrigem { get; set; }

    [DataMember(Name = "P", EmitDefaultValue = false)]
    public string NomeDoCliente { get; set; }

    [DataMember(Name = "Q", EmitDefaultValue = false)]
    public DateTime? DataDeVencimento { get; set; }

    [DataMember(Name = "R", EmitDefaultValue = false)]
    public decimal? Valor { get; set; }

    [DataMember(Name = "S", EmitDefaultValue = false)]
    public string Mensagem { get; set; }

    [DataMember(Name = "T", EmitDefaultValue = false)]
    public string SituacaoDeRegistro { get; set; }

    /// <summary>
    /// Excluded from the contract, so it is never sent and reads back as zero.
    /// </summary>
    [IgnoreDataMember]
    public int IdContaCorrente { get; set; }

}
