/*
 * Carries a service payment authorization and its installments between layers as a data contract
 * whose members serialize under short letter names; on the outer class, members holding default
 * values are omitted from the message. Every date passes through ToUtc when assigned. Copia fills
 * an existing instance field by field, and each installment gets its own clone, so later edits to
 * the source's Parcelas do not reach the destination.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO;

[DataContract(Name = "DC152", Namespace = "")]
public class AutorizacaoDePagamentoDeServicosDTO
{
    /// <summary>
    /// Backing field holding the value already passed through ToUtc; Copia reads it directly
    /// instead of going through the property.
    /// </summary>
    private DateTime data;

    /// <summary>
    /// With EmitDefaultValue false, an Id of 0 is left out of the message and reads back as 0.
    /// </summary>
    [DataMember(Name = "A", EmitDefaultValue = false)]
    public int Id { get; set; }

    [DataMember(Name = "B", EmitDefaultValue = false)]
    public byte[]? TimeStamp { get; set; }

    [DataMember(Name = "C", EmitDefaultValue = false)]
    public DateTime Data
    {
        get => data;
        // ToUtc runs on every assignment, so values set through this property are stored already
        // converted.
        set => data = value.ToUtc();
    }

    [DataMember(Name = "D", EmitDefaultValue = false)]
    public int IdEmpresa { get; set; }

    [DataMember(Name = "E", EmitDefaultValue = false)]
    public int IdFornecedor { get; set; }

    [DataMember(Name = "F", EmitDefaultValue = false)]
    public string? TipoDeServico { get; set; }

    [DataMember(Name = "G", EmitDefaultValue = false)]
    public decimal ValorAutorizado { get; set; }

    [DataMember(Name = "H", EmitDefaultValue = false)]
    public int? IdUnidadeDeNegocio { get; set; }

    [DataMember(Name = "I", EmitDefaultValue = false)]
    public string? NumeroDocumento { get; set; }

    [DataMember(Name = "J", EmitDefaultValue = false)]
    public int NumeroDeParcelas { get; set; }

    [DataMember(Name = "K", EmitDefaultValue = false)]
    public string? Observacoes { get; set; }

    [DataMember(Name = "L", EmitDefaultValue = false)]
    public string? FormaDeCobranca { get; set; }

    [DataMember(Name = "M", EmitDefaultValue = false)]
    public List<int>? IdsOrigens { get; set; }

    [DataMember(Name = "N", EmitDefaultValue = false)]
    public List<Parcela>? Parcelas { get; set; }

    [DataMember(Name = "O", EmitDefaultValue = false)]
    public string? NomeDaUnidadeDeNegocio { get; set; }

    [DataMember(Name = "P", EmitDefaultValue = false)]
    public string? NomeDaEmpresa { get; set; }

    [DataMember(Name = "Q", EmitDefaultValue = false)]
    public string? NomeDoFornecedor { get; set; }

    [DataContract(Name = "DC153", Namespace = "")]
    public class Parcela
    {
        private DateTime dataVencimento;

        /// <summary>
        /// Unlike the outer class, these members always serialize, so a Valor of 0 still appears in
        /// the message.
        /// </summary>
        [DataMember(Name = "A")]
        public int NumeroParcela { get; set; }

        [DataMember(Name = "B")]
        public DateTime DataVencimento
        {
            get => dataVencimento;
            set => dataVencimento = value.ToUtc();
        }

        [DataMember(Name = "C")]
        public decimal Valor { get; set; }

        /// <summary>
        /// Assigns through the DataVencimento setter, so ToUtc runs again on a value that went
        /// through it on the source.
        /// </summary>
        public static void Copia(Parcela origem, Parcela destino)
        {
            destino.DataVencimento = origem.DataVencimento;
            destino.NumeroParcela = origem.NumeroParcela;
            destino.Valor = origem.Valor;
        }

        /// <summary>
        /// Returns a new Parcela with the same three values, letting the outer Copia build an
        /// independent list.
        /// </summary>
        public Parcela Clona()
        {
            var clone = new Parcela();
            Copia(this, clone);
            return clone;
        }
    }

    public static void Copia(AutorizacaoDePagamentoDeServicosDTO origem, AutorizacaoDePagamentoDeServicosDTO destino)
    {
        // Uses the source's backing field, and the destination's setter applies ToUtc again.
        destino.Data = origem.data;
        destino.FormaDeCobranca = origem.FormaDeCobranca;
        destino.Id = origem.Id;
        destino.IdEmpresa = origem.IdEmpresa;
        destino.IdFornecedor = origem.IdFornecedor;
        // Stays null when the source has no IdsOrigens list, for example when it was absent from the
        // message.
        destino.IdsOrigens = origem.IdsOrigens?.ToList();
        destino.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
        destino.NomeDaEmpresa = origem.NomeDaEmpresa;
        destino.NomeDaUnidadeDeNegocio = origem.NomeDaUnidadeDeNegocio;
        destino.NomeDoFornecedor = origem.NomeDoFornecedor;
        destino.NumeroDeParcelas = origem.NumeroDeParcelas;
        destino.Observacoes = origem.Observacoes;
        // Assigns the same array reference, so both instances share the bytes of the timestamp.
        destino.TimeStamp = origem.TimeStamp;
        destino.TipoDeServico = origem.TipoDeServico;
        destino.ValorAutorizado = origem.ValorAutorizado;

        // A fresh list replaces whatever the destination held, so it never shares the source's
        // list.
        destino.Parcelas = new List<Parcela>();
        // Left empty when origem.Parcelas is null.
        if (origem.Parcelas != null)
        foreach (var parcela in origem.Parcelas)
            destino.Parcelas.Add(parcela.Clona());
    }
}
