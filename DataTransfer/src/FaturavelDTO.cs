/*
 * Holds one billable entry's data and exchanges it through data-contract serialization under short
 * member codes. The data covers identifiers, quantities, amounts, dates, contract and invoice
 * references, and optional debit-note data in a nested type. Copia transfers every settable
 * property from one instance to another, and Clona builds a fresh instance through it, so any new
 * property must also be added to Copia to survive cloning. ValorTotalAjustado is derived on each
 * read from two stored amounts and is not serialized.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The wire form uses these short codes and an empty namespace, not the C# names. Renaming a
    /// property leaves the serialized form unchanged, but changing a Name code makes data
    /// serialized under the old code no longer map to that member.
    /// </summary>
    [DataContract(Name = "DC024", Namespace = "")]
    public class FaturavelDTO : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Assigns each property from origem to destino one by one, and throws
        /// NullReferenceException if either is null. TimeStamp and DadosParaND are reference types
        /// copied by reference, so afterwards both objects point to the same array and nested
        /// object. Assigning these auto-properties raises no PropertyChanged notification.
        /// </summary>
        public static void Copia(FaturavelDTO origem, FaturavelDTO destino)
        {
            destino.DataDeVencimento = origem.DataDeVencimento;
            destino.DataDeEmissaoNFSe = origem.DataDeEmissaoNFSe;
            destino.Descricao = origem.Descricao;
            destino.Id = origem.Id;
            destino.IdCliente = origem.IdCliente;
            destino.IdContaDeReceita = origem.IdContaDeReceita;
            destino.IdContrato = origem.IdContrato;
            destino.IdEmpresa = origem.IdEmpresa;
            destino.IdItemDeNotaFiscal = origem.IdItemDeNotaFiscal;
            destino.IdItemDeRecibo = origem.IdItemDeRecibo;
            destino.IdOrigem = origem.IdOrigem;
            destino.IdSacado = origem.IdSacado;
            destino.IdServico = origem.IdServico;
            destino.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
            destino.NumeroDaNotaFiscal = origem.NumeroDaNotaFiscal;
            destino.NumeroDoContrato = origem.NumeroDoContrato;
            destino.NumeroDoRecibo = origem.NumeroDoRecibo;
            destino.Origem = origem.Origem;
            destino.Quantidade = origem.Quantidade;
            destino.SaldoFaturamentoAntecipado = origem.SaldoFaturamentoAntecipado;
            destino.Situacao = origem.Situacao;
            // The array is shared, not duplicated, so changing an element through one object shows
            // in the other.
            destino.TimeStamp = origem.TimeStamp;
            destino.UnidadeDeMedida = origem.UnidadeDeMedida;
            destino.ValorMateriais = origem.ValorMateriais;
            destino.ValorServicos = origem.ValorServicos;
            destino.ValorTotal = origem.ValorTotal;
            destino.ValorUnitario = origem.ValorUnitario;
            destino.NumeroDaNotaDeEmpenho = origem.NumeroDaNotaDeEmpenho;
            destino.NumeroDaDotacao = origem.NumeroDaDotacao;
            destino.NomeDoDepartamento = origem.NomeDoDepartamento;
            destino.NomeDaUnidade = origem.NomeDaUnidade;
            destino.NomeDoCentroDeCustos = origem.NomeDoCentroDeCustos;
            destino.PlacaOuIdentificacao = origem.PlacaOuIdentificacao;
            destino.DataDeCriacao = origem.DataDeCriacao;
            destino.NumeroOuIdDoContrato = origem.NumeroOuIdDoContrato;
            destino.ValorNFsFornecedores = origem.ValorNFsFornecedores;
            destino.ValorNFsFornecedoresPecas = origem.ValorNFsFornecedoresPecas;
            destino.ValorNFsFornecedoresServicos = origem.ValorNFsFornecedoresServicos;
            destino.ValorRetencoes = origem.ValorRetencoes;
            // Observacoes is carried over even though it is excluded from serialization, so a
            // clone keeps notes that a serialized round trip loses.
            destino.Observacoes = origem.Observacoes;
            destino.ValorAjuste = origem.ValorAjuste;
            destino.NumeroDaOS = origem.NumeroDaOS;
            // The nested debit-note object is shared, so editing its fields through either
            // instance affects both.
            destino.DadosParaND = origem.DadosParaND;
        }

        /// <summary>
        /// With EmitDefaultValue false, a member holding its type's default is left out of the
        /// output and reads back as that same default. For example, Id 0 is simply absent, and an
        /// unset DateTime, which is MinValue, is omitted too.
        /// </summary>
        [DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
        [DataMember(Name = "B", EmitDefaultValue = false)] public byte[] TimeStamp { get; set; }
        [DataMember(Name = "C", EmitDefaultValue = false)] public int IdEmpresa { get; set; }
        [DataMember(Name = "D", EmitDefaultValue = false)] public int IdCliente { get; set; }
        [DataMember(Name = "E", EmitDefaultValue = false)] public string Origem { get; set; }
        [DataMember(Name = "F", EmitDefaultValue = false)] public int IdOrigem { get; set; }
        [DataMember(Name = "G", EmitDefaultValue = false)] public string Descricao { get; set; }
        [DataMember(Name = "H", EmitDefaultValue = false)] public decimal Quantidade { get; set; }
        [DataMember(Name = "I", EmitDefaultValue = false)] public string UnidadeDeMedida { get; set; }
        [DataMember(Name = "J", EmitDefaultValue = false)] public decimal ValorUnitario { get; set; }
        [DataMember(Name = "K", EmitDefaultValue = false)] public decimal ValorTotal { get; set; }
        [DataMember(Name = "L", EmitDefaultValue = false)] public DateTime DataDeVencimento { get; set; }
        [DataMember(Name = "M", EmitDefaultValue = false)] public int? IdItemDeNotaFiscal { get; set; }
        [DataMember(Name = "N", EmitDefaultValue = false)] public int? IdItemDeRecibo { get; set; }
        [DataMember(Name = "O", EmitDefaultValue = false)] public int IdSacado { get; set; }
        [DataMember(Name = "P", EmitDefaultValue = false)] public int? IdContrato { get; set; }
        [DataMember(Name = "Q", EmitDefaultValue = false)] public int IdServico { get; set; }
        [DataMember(Name = "R", EmitDefaultValue = false)] public int IdUnidadeDeNegocio { get; set; }
        [DataMember(Name = "S", EmitDefaultValue = false)] public int IdContaDeReceita { get; set; }
        [DataMember(Name = "T", EmitDefaultValue = false)] public string NumeroDoContrato { get; set; }
        [DataMember(Name = "U", EmitDefaultValue = false)] public string NumeroOuIdDoContrato { get; set; }
        [DataMember(Name = "V", EmitDefaultValue = false)] public string NumeroDaNotaFiscal { get; set; }
        [DataMember(Name = "X", EmitDefaultValue = false)] public int? NumeroDoRecibo { get; set; }
        [DataMember(Name = "Y", EmitDefaultValue = false)] public string Situacao { get; set; }
        [DataMember(Name = "Z", EmitDefaultValue = false)] public decimal SaldoFaturamentoAntecipado { get; set; }
        /// <summary>
        /// On nullable members only null is omitted. ValorMateriais set to 0 is still written,
        /// whereas the non-nullable ValorNFsFornecedores at 0 is not, so a reader can tell a zero
        /// from an absent value only on the nullable members.
        /// </summary>
        [DataMember(Name = "a", EmitDefaultValue = false)] public decimal? ValorMateriais { get; set; }
        [DataMember(Name = "b", EmitDefaultValue = false)] public decimal? ValorServicos { get; set; }
        [DataMember(Name = "c", EmitDefaultValue = false)] public string NumeroDaNotaDeEmpenho { get; set; }
        [DataMember(Name = "d", EmitDefaultValue = false)] public string NumeroDaDotacao { get; set; }
        [DataMember(Name = "e", EmitDefaultValue = false)] public string NomeDoDepartamento { get; set; }
        [DataMember(Name = "f", EmitDefaultValue = false)] public string NomeDaUnidade { get; set; }
        [DataMember(Name = "g", EmitDefaultValue = false)] public string NomeDoCentroDeCustos { get; set; }
        [DataMember(Name = "h", EmitDefaultValue = false)] public string PlacaOuIdentificacao { get; set; }
        [DataMember(Name = "i", EmitDefaultValue = false)] public DateTime? DataDeCriacao { get; set; }
        [DataMember(Name = "j", EmitDefaultValue = false)] public DateTime? DataDeEmissaoNFSe { get; set; }
        [DataMember(Name = "k", EmitDefaultValue = false)] public decimal ValorNFsFornecedores { get; set; }
        [DataMember(Name = "l", EmitDefaultValue = false)] public decimal ValorNFsFornecedoresPecas { get; set; }
        [DataMember(Name = "m", EmitDefaultValue = false)] public decimal ValorNFsFornecedoresServicos { get; set; }
        [DataMember(Name = "n", EmitDefaultValue = false)] public decimal ValorRetencoes { get; set; }
        [DataMember(Name = "o", EmitDefaultValue = false)] public decimal ValorAjuste { get; set; }
        [DataMember(Name = "p", EmitDefaultValue = false)] public int? NumeroDaOS { get; set; }
        [DataMember(Name = "q", EmitDefaultValue = false)] public DadosParaNotaDeDebito DadosParaND { get; set; }
        /// <summary>
        /// It is not serialized, so it is null on any instance produced by deserialization.
        /// </summary>
        [IgnoreDataMember] public string Observacoes { get; set; }

        /// <summary>
        /// Gives a shallow copy: TimeStamp and DadosParaND stay shared with the original. Handlers
        /// attached to PropertyChanged on the original are not attached to the clone.
        /// </summary>
        public FaturavelDTO Clona()
        {
            var clone = new FaturavelDTO();
            Copia(this, clone);
            return clone;
        }

        /// <summary>
        /// Its member codes A to H belong to this separate contract and do not clash with the outer
        /// type's codes of the same letter. For example, a Valor of 0 or an IdItemDeEstoque of null
        /// is not written.
        /// </summary>
        [DataContract(Name = "DC024a", Namespace = "")]
        public class DadosParaNotaDeDebito
        {
            [DataMember(Name = "A", EmitDefaultValue = false)] public int Id { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)] public int NumeroNotaFiscal { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)] public DateTime DataDeEmissao { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)] public int IdFornecedor { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)] public string NomeDoFornecedor { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)] public int? IdItemDeEstoque { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)] public decimal Valor { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)] public decimal ValorRetencoes { get; set; }
        }

        /// <summary>
        /// Computed on every read as ValorTotal plus ValorAjuste, with no rounding. For example,
        /// 100.00 plus an adjustment of -15.50 gives 84.50. Having no DataMember attribute, it is
        /// not serialized, and Copia needs no line for it because it follows from the two copied
        /// amounts.
        /// </summary>
        public decimal ValorTotalAjustado
        {
            get { return this.ValorTotal + this.ValorAjuste; }
        }
    }
}
