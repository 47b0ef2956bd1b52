/*
 * Carries a supplier invoice between processes as a data contract, with its dates, totals,
 * supplier and customer details, freight data and the balance still to be integrated with finance.
 * Each serialized member has a one-letter wire name, and members holding their default value are
 * left out of the output. NomeDaEmpresa is not serialized. The entry-type object and its name are
 * computed from IdTipoDeEntrada on each read.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Constants.VO;

namespace DataTransfer.Proxy
{
	/// <summary>
	/// Both ends must agree on the contract name "DC009", the empty namespace and every member
	/// letter, so renaming any of them breaks exchange with the other side.
	/// </summary>
	[DataContract(Name = "DC009", Namespace = "")]
	public class NotaFiscalDeFornecedorProxy : INotifyPropertyChanged
	{
		public NotaFiscalDeFornecedorProxy()
		{
		}

		/// <summary>
		/// With EmitDefaultValue false, an Id of 0 is not written, and the reader leaves the
		/// property at its default 0, so the value still round-trips.
		/// </summary>
		[DataMember(Name = "A", EmitDefaultValue = false)]
		public int Id { get; set; }

		[DataMember(Name = "B", EmitDefaultValue = false)]
		public int IdEmpresa { get; set; }

		[DataMember(Name = "C", EmitDefaultValue = false)]
		public int IdFornecedor { get; set; }

		/// <summary>
		/// A DateTime equal to DateTime.MinValue counts as the default, so it is omitted and read
		/// back as MinValue.
		/// </summary>
		[DataMember(Name = "D", EmitDefaultValue = false)]
		public DateTime DataDeEmissao { get; set; }

		[DataMember(Name = "E", EmitDefaultValue = false)]
		public DateTime DataDeEntrada { get; set; }

		/// <summary>
		/// Nullable members are omitted only when null. A set date is always written.
		/// </summary>
		[DataMember(Name = "F", EmitDefaultValue = false)]
		public DateTime? DataDeVencimento { get; set; }

		[DataMember(Name = "G", EmitDefaultValue = false)]
		public int NumeroNotaFiscal { get; set; }

		[DataMember(Name = "H", EmitDefaultValue = false)]
		public string SerieNotaFiscal { get; set; }

		/// <summary>
		/// A zero amount is omitted and read back as 0m.
		/// </summary>
		[DataMember(Name = "I", EmitDefaultValue = false)]
		public decimal ValorBruto { get; set; }

		[DataMember(Name = "J", EmitDefaultValue = false)]
		public decimal ValorLiquido { get; set; }

		[DataMember(Name = "K", EmitDefaultValue = false)]
		public string NumerosDasOrdensDeCompra { get; set; }

		[DataMember(Name = "L", EmitDefaultValue = false)]
		public string NumerosDosPedidos { get; set; }

		[DataMember(Name = "M", EmitDefaultValue = false)]
		public string NomeDoFornecedor { get; set; }

		[DataMember(Name = "N", EmitDefaultValue = false)]
		public string NomeFantasiaDoFornecedor { get; set; }

		[DataMember(Name = "O", EmitDefaultValue = false)]
		public string CnpjCpfDoFornecedor { get; set; }

		[DataMember(Name = "P", EmitDefaultValue = false)]
		public string InscricaoEstadualDoFornecedor { get; set; }

		[DataMember(Name = "Q", EmitDefaultValue = false)]
		public string NomeDoLocalDeArmazenagem { get; set; }

		[DataMember(Name = "R", EmitDefaultValue = false)]
		public string NomeDaUnidadeDeNegocio { get; set; }

		[DataMember(Name = "S", EmitDefaultValue = false)]
		public decimal ValorIntegrado { get; set; }

		[DataMember(Name = "T", EmitDefaultValue = false)]
		public decimal SaldoAIntegrarComFinanceiro { get; set; }

		[DataMember(Name = "U", EmitDefaultValue = false)]
		public string Contabilizada { get; set; }

		[DataMember(Name = "V", EmitDefaultValue = false)]
		public string Tag1 { get; set; }

		[DataMember(Name = "W", EmitDefaultValue = false)]
		public int IdTipoDeEntrada { get; set; }

		[DataMember(Name = "X", EmitDefaultValue = false)]
		public int? IdCliente { get; set; }

		[DataMember(Name = "Y", EmitDefaultValue = false)]
		public string NomeDoCliente { get; set; }

		[DataMember(Name = "Z", EmitDefaultValue = false)]
		public string NumeroDaInscricaoEstadual { get; set; }

		[DataMember(Name = "a", EmitDefaultValue = false)]
		public string CodigoDocumentoFiscalIcms { get; set; }

		[DataMember(Name = "b", EmitDefaultValue = false)]
		public int? ModalidadeFrete { get; set; }

		[DataMember(Name = "c", EmitDefaultValue = false)]
		public int? IdConhecimentoDeTransporte { get; set; }

		[DataMember(Name = "d", EmitDefaultValue = false)]
		public decimal? ValorTotalLiquidoFrete { get; set; }

		[DataMember(Name = "e", EmitDefaultValue = false)]
		public string ChaveDeAcesso { get; set; }

		[DataMember(Name = "f", EmitDefaultValue = false)]
		public int? NumeroDeArquivos { get; set; }

		/// <summary>
		/// This member is not serialized, so on the receiving side it stays null until code there
		/// sets it.
		/// </summary>
		[IgnoreDataMember]
		public string NomeDaEmpresa { get; set; }

		/// <summary>
		/// This is not stored and has no DataMember, so it is not sent. The lookup runs again on
		/// every read.
		/// </summary>
		public TipoDeEntradaVO TipoDeEntrada => TipoDeEntradaVO.Tipo(IdTipoDeEntrada);

		/// <summary>
		/// This returns an empty string when the lookup yields null, and it calls the lookup twice
		/// per read.
		/// </summary>
		public string NomeDoTipoDeEntrada =>TipoDeEntrada == null ? string.Empty : TipoDeEntrada.Nome;

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
