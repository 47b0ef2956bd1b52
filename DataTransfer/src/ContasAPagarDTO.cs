/*
 * Carries a list of payable items between serialized form and the program, with repeated
 * descriptive text moved out of the items into lookup dictionaries. Before serializing, Normaliza
 * scans Itens and builds one dictionary keyed by Id for each referenced entity, and one keyed by a
 * string hash for each free-text label, writing those hashes back onto every item. The item name
 * properties are IgnoreDataMember, so items travel with only ids and hashes. After deserializing,
 * Denormaliza walks Itens and fills the names back in from the dictionaries. Item also derives
 * balances and display text from its stored values.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
	/// <summary>
	/// Pairs the item list with the lookup dictionaries that Normaliza builds from it and
	/// Denormaliza reads back into it.
	/// </summary>
	public class ContasAPagarDTO
	{
		/// <summary>
		/// One payable entry. The short DataMember names below are the serialized element names, so
		/// changing a Name changes the wire format, while renaming the C# property does not.
		/// </summary>
		[DataContract(Name = "DC139", Namespace="")]
		public class Item : INotifyPropertyChanged
		{
			/// <summary>
			/// Backing fields for the date properties, whose setters store the value after passing
			/// it through the ToUtc extension.
			/// </summary>
			private System.DateTime dataVencimento;
			private System.DateTime dataFluxoDeCaixa;
			private System.DateTime? dataEmissao;
			private System.DateTime? dataDoUltimoPagamento;
			/// <summary>
			/// Cache for RaizDoCnpjDoFornecedor. It is filled on the first successful read and
			/// never cleared.
			/// </summary>
			private string raizDoCnpjDoFornecedor;

			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// With EmitDefaultValue = false, a member holding its default (0, null or false) is
			/// left out of the output and reads back as that same default, so an Id of 0 and a
			/// missing Id cannot be told apart.
			/// </summary>
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Id { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public int IdEmpresa { get; set; }

			[DataMember(Name = "C", EmitDefaultValue = false)]
			public int IdFornecedor { get; set; }

			[DataMember(Name = "D", EmitDefaultValue = false)]
			public int IdAnoAgricola { get; set; }

			[DataMember(Name = "E", EmitDefaultValue = false)]
			public int IdMoeda { get; set; }

			/// <summary>
			/// The getter returns what ToUtc produced, not the value that was assigned. Copia
			/// assigns through this setter too, so the value goes through ToUtc again there.
			/// </summary>
			[DataMember(Name = "G", EmitDefaultValue = false)]
			public System.DateTime DataVencimento { get { return dataVencimento; } set { dataVencimento = value.ToUtc(); } }

			[DataMember(Name = "H", EmitDefaultValue = false)]
			public System.DateTime DataFluxoDeCaixa { get { return dataFluxoDeCaixa; } set { dataFluxoDeCaixa = value.ToUtc(); } }

			[DataMember(Name = "I", EmitDefaultValue = false)]
			public System.DateTime? DataEmissao { get { return dataEmissao; } set { dataEmissao = value.ToUtc(); } }

			[DataMember(Name = "J", EmitDefaultValue = false)]
			public System.DateTime? DataDoUltimoPagamento { get { return dataDoUltimoPagamento; } set { dataDoUltimoPagamento = value.ToUtc(); } }

			[DataMember(Name = "K", EmitDefaultValue = false)]
			public string NumeroDocumento { get; set; }

			[DataMember(Name = "L", EmitDefaultValue = false)]
			public string NumeroDoPedido { get; set; }

			[DataMember(Name = "M", EmitDefaultValue = false)]
			public string NumeroParcela { get; set; }

			/// <summary>
			/// This foreign-currency principal, together with the interest fields N1, R1 and R2,
			/// feeds ValorTotalEmMoedaEstrangeira and SaldoAPagarEmMoedaEstrangeira.
			/// </summary>
			[DataMember(Name = "N", EmitDefaultValue = false)]
			public decimal? ValorPrincipalEmMoedaEstrangeira { get; set; }

			[DataMember(Name = "N1", EmitDefaultValue = false)]
			public decimal? ValorOriginalDosJurosEmMoedaEstrangeira { get; set; }

			[DataMember(Name = "O", EmitDefaultValue = false)]
			public decimal Valor { get; set; }

			[DataMember(Name = "P", EmitDefaultValue = false)]
			public decimal ValorPrincipal { get; set; }

			[DataMember(Name = "Q", EmitDefaultValue = false)]
			public decimal? ValorPago { get; set; }

			[DataMember(Name = "R1", EmitDefaultValue = false)]
			public decimal? ValorPrincipalPagoEmMoedaEstrangeira { get; set; }

			[DataMember(Name = "R2", EmitDefaultValue = false)]
			public decimal? ValorDosJurosPagosEmMoedaEstrangeira { get; set; }


			[DataMember(Name = "S", EmitDefaultValue = false)]
			public decimal SaldoDeAdiantamentos { get; set; }

			[DataMember(Name = "T", EmitDefaultValue = false)]
			public decimal? ValorPrincipalPago { get; set; }

			[DataMember(Name = "U", EmitDefaultValue = false)]
			public decimal? ValorAutorizado { get; set; }

			[DataMember(Name = "V", EmitDefaultValue = false)]
			public string Observacoes { get; set; }

			[DataMember(Name = "W", EmitDefaultValue = false)]
			public string HistoricoLCDPR { get; set; }

			[DataMember(Name = "X", EmitDefaultValue = false)]
			public string IdsCategorias { get; set; }

			[DataMember(Name = "Y", EmitDefaultValue = false)]
			public int? IdContratoDeFinanciamento { get; set; }

			[DataMember(Name = "Z", EmitDefaultValue = false)]
			public string NumeroDoContratoDeFinanciamento { get; set; }

			[DataMember(Name = "a", EmitDefaultValue = false)]
			public int? ContagemDeAnotacoes { get; set; }

			[DataMember(Name = "b", EmitDefaultValue = false)]
			public int? IdUnidadeDeNegocio { get; set; }

			/// <summary>
			/// The hash of Tipo, written by normalizaTipos and used by Denormaliza as the key into
			/// Tipos. A null Tipo becomes 0, which Denormaliza then finds in no dictionary.
			/// </summary>
			[DataMember(Name = "c", EmitDefaultValue = false)]
			public int HashTipo { get; set; }

			[DataMember(Name = "d", EmitDefaultValue = false)]
			public int HashFormaDeContabilizacao { get; set; }

			[DataMember(Name = "e", EmitDefaultValue = false)]
			public int HashFormaDeCobranca { get; set; }

			[DataMember(Name = "f", EmitDefaultValue = false)]
			public int HashTag1 { get; set; }

			[DataMember(Name = "g", EmitDefaultValue = false)]
			public int HashTag2 { get; set; }

			[DataMember(Name = "h", EmitDefaultValue = false)]
			public int HashSituacaoDoCodigoDeBarras { get; set; }

			[DataMember(Name = "i", EmitDefaultValue = false)]
			public int? IdBanco { get; set; }

			[DataMember(Name = "j", EmitDefaultValue = false)]
			public string Origem { get; set; }

			[DataMember(Name = "k", EmitDefaultValue = false)]
			public int? IdOrigem { get; set; }

			[DataMember(Name = "l", EmitDefaultValue = false)]
			public string CodigoDeBarras { get; set; }

			[DataMember(Name = "m", EmitDefaultValue = false)]
			public bool IsOrigemConferida { get; set; }

			[DataMember(Name = "n", EmitDefaultValue = false)]
			public int? ContagemDeArquivos { get; set; }

			[DataMember(Name = "o", EmitDefaultValue = false)]
			public int? IdContaCredito { get; set; }

			[DataMember(Name = "p", EmitDefaultValue = false)]
			public int? IdContaDebito { get; set; }


			/// <summary>
			/// These names are not serialized. They travel once per distinct value in the
			/// dictionaries, and Denormaliza copies them back into the item.
			/// </summary>
			[IgnoreDataMember]
			public string NomeDoAnoAgricola { get; set; }

			[IgnoreDataMember]
			public string NomeDoFornecedor { get; set; }

			[IgnoreDataMember]
			public string NomeFantasiaDoFornecedor { get; set; }

			[IgnoreDataMember]
			public string NomeDaEmpresa { get; set; }

			[IgnoreDataMember]
			public string NomeDaUnidadeDeNegocio { get; set; }

			[IgnoreDataMember]
			public string NomeDaMoeda { get; set; }

			[IgnoreDataMember]
			public string NomesDasCategorias { get; set; }

			/// <summary>
			/// Yields an empty string when either the id is 0 or the name is missing. For example,
			/// NomeDoFornecedor "Alfa" with IdFornecedor 42 gives "Alfa (42)".
			/// </summary>
			public string NomeECodigoDoFornecedor { get { return (IdFornecedor == 0 || string.IsNullOrEmpty(NomeDoFornecedor)) ? string.Empty : string.Format("{0} ({1})", NomeDoFornecedor, IdFornecedor); } }

			/// <summary>
			/// A positive result is an addition on top of principal and a negative one a discount.
			/// For example, Valor 1050 and ValorPrincipal 1000 give 50.
			/// </summary>
			public decimal ValorAcrescimosEDescontos { get { return Valor - ValorPrincipal; } }

			/// <summary>
			/// A null ValorPrincipalPago counts as 0, so an unpaid item returns its whole
			/// ValorPrincipal.
			/// </summary>
			public decimal SaldoPrincipalAPagar { get { return ValorPrincipal - ValorPrincipalPago.GetValueOrDefault(); } }

			/// <summary>
			/// Returns the first eight characters of CnpjDoFornecedor, or null when it is empty or
			/// those characters are all zeros. For example, "12345678000199" gives "12345678".
			/// </summary>
			public string RaizDoCnpjDoFornecedor
			{
				get
				{
					// Only a non-null result is cached. Once cached, later changes to
					// CnpjDoFornecedor are not reflected here.
					if (raizDoCnpjDoFornecedor != null)
						return raizDoCnpjDoFornecedor;

					if (string.IsNullOrEmpty(CnpjDoFornecedor))
						return null;

					// A prefix of eight zeros is treated as having no root and returns null.
					// Because nothing is cached in that case, the check runs again on every read.
					if (CnpjDoFornecedor.Left(8) == "00000000")
						return null;

					raizDoCnpjDoFornecedor = CnpjDoFornecedor.Left(8);

					return raizDoCnpjDoFornecedor;
				}
			}

			public bool IsPossuiAnotacoes
			{
				get
				{
					// The lifted comparison on int? is false when ContagemDeAnotacoes is null, so
					// null and 0 both give false.
					return ContagemDeAnotacoes > 0 == true;
				}
			}

			/// <summary>
			/// Works like SaldoPrincipalAPagar but on the total. For example, Valor 1050 with
			/// ValorPago null gives 1050, and with ValorPago 300 gives 750.
			/// </summary>
			public decimal SaldoAPagar { get { return Valor - ValorPago.GetValueOrDefault(); } }

			/// <summary>
			/// Interest already paid replaces the original interest once it is above zero.
			/// Principal 100, original interest 10 and paid interest 0 give 110. With paid interest
			/// 12 the result is 112 instead.
			/// </summary>
			public decimal ValorTotalEmMoedaEstrangeira
			{
				get
				{
					if (ValorDosJurosPagosEmMoedaEstrangeira.GetValueOrDefault() > 0)
						return ValorPrincipalEmMoedaEstrangeira.GetValueOrDefault() + ValorDosJurosPagosEmMoedaEstrangeira.GetValueOrDefault();
					return ValorPrincipalEmMoedaEstrangeira.GetValueOrDefault() + ValorOriginalDosJurosEmMoedaEstrangeira.GetValueOrDefault();
				}
			}

			public decimal SaldoAPagarEmMoedaEstrangeira
			{
				get
				{
					// Continuing the example, 112 − 60 principal paid − 12 interest paid gives 40.
					// When interest has been paid, it is added in the total and taken off here, so
					// the balance reduces to principal minus principal paid.
					return ValorTotalEmMoedaEstrangeira - ValorPrincipalPagoEmMoedaEstrangeira.GetValueOrDefault() - ValorDosJurosPagosEmMoedaEstrangeira.GetValueOrDefault();
				}
			}

			/// <summary>
			/// After Denormaliza this holds the name found in Tipos for HashTipo, or null when no
			/// entry matches. IsPrevisao and IsTitulo compare against it.
			/// </summary>
			[IgnoreDataMember]
			public string Tipo { get; set; }

			[IgnoreDataMember]
			public string Contabilizacao { get; set; }

			[IgnoreDataMember]
			public string FormaDeCobranca { get; set; }

			[IgnoreDataMember]
			public string Tag1 { get; set; }

			[IgnoreDataMember]
			public string Tag2 { get; set; }

			/// <summary>
			/// Source for RaizDoCnpjDoFornecedor. It is not serialized and is not part of any
			/// dictionary, so it is lost across Normaliza and Denormaliza.
			/// </summary>
			[IgnoreDataMember]
			public string CnpjDoFornecedor { get; set; }

			/// <summary>
			/// Yields "Ok" when a barcode is present and null otherwise. It is computed on each
			/// read and is not stored.
			/// </summary>
			public string SituacaoDoCodigoDeBarras { get { return string.IsNullOrEmpty(CodigoDeBarras) ? null : "Ok"; } }

			[IgnoreDataMember]
			public string CodigoDoBanco { get; set; }

			[IgnoreDataMember]
			public string NomeDoBanco { get; set; }

			/// <summary>
			/// Case-sensitive match on the text in Tipo, so both IsPrevisao and IsTitulo are false
			/// when Tipo is null or holds any other value.
			/// </summary>
			public bool IsPrevisao { get { return Tipo == "Previsao"; } }

			public bool IsTitulo { get { return Tipo == "Titulo"; } }

			/// <summary>
			/// Set by Denormaliza from ContasContabeis using IdContaCredito, and null when that id
			/// is absent or has no matching entry.
			/// </summary>
			[IgnoreDataMember]
			public ContaContabilDTO ContaCredito { get; set; }

			[IgnoreDataMember]
			public ContaContabilDTO ContaDebito { get; set; }

			/// <summary>
			/// Copies stored and name fields from origem onto destino, overwriting every one of
			/// them. The Hash* fields are not copied, and Normaliza rebuilds them from the copied
			/// names. The cached CNPJ root is also not copied, so destino computes its own.
			/// </summary>
			public static void Copia(Item origem, Item destino)
			{
				destino.CnpjDoFornecedor = origem.CnpjDoFornecedor;
				destino.CodigoDeBarras = origem.CodigoDeBarras;
				destino.CodigoDoBanco = origem.CodigoDoBanco;
				// Account objects are reference types, so after the copy both items share the same
				// ContaContabilDTO instances.
				destino.ContaCredito = origem.ContaCredito;
				destino.ContaDebito = origem.ContaDebito;
				destino.Contabilizacao = origem.Contabilizacao;
				destino.ContagemDeAnotacoes = origem.ContagemDeAnotacoes;
				destino.ContagemDeArquivos = origem.ContagemDeArquivos;
				// These assignments run through the date setters, so each value is passed through
				// ToUtc again on destino.
				destino.DataDoUltimoPagamento = origem.DataDoUltimoPagamento;
				destino.DataEmissao = origem.DataEmissao;
				destino.DataFluxoDeCaixa = origem.DataFluxoDeCaixa;
				destino.DataVencimento = origem.DataVencimento;
				destino.FormaDeCobranca = origem.FormaDeCobranca;
				destino.HistoricoLCDPR = origem.HistoricoLCDPR;
				destino.Id = origem.Id;
				destino.IdAnoAgricola = origem.IdAnoAgricola;
				destino.IdMoeda = origem.IdMoeda;
				destino.IdBanco = origem.IdBanco;
				destino.IdContaCredito = origem.IdContaCredito;
				destino.IdContaDebito = origem.IdContaDebito;
				destino.IdContratoDeFinanciamento = origem.IdContratoDeFinanciamento;
				destino.IdEmpresa = origem.IdEmpresa;
				destino.IdFornecedor = origem.IdFornecedor;
				destino.IdOrigem = origem.IdOrigem;
				destino.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
				destino.IdsCategorias = origem.IdsCategorias;
				destino.IsOrigemConferida = origem.IsOrigemConferida;
				destino.NomeDaEmpresa = origem.NomeDaEmpresa;
				destino.NomeDaMoeda = origem.NomeDaMoeda;
				destino.NomeDaUnidadeDeNegocio = origem.NomeDaUnidadeDeNegocio;
				destino.NomeDoAnoAgricola = origem.NomeDoAnoAgricola;
				destino.NomeDoBanco = origem.NomeDoBanco;
				destino.NomeDoFornecedor = origem.NomeDoFornecedor;
				destino.NomeFantasiaDoFornecedor = origem.NomeFantasiaDoFornecedor;
				destino.NomesDasCategorias = origem.NomesDasCategorias;
				destino.NumeroDoContratoDeFinanciamento = origem.NumeroDoContratoDeFinanciamento;
				destino.NumeroDoPedido = origem.NumeroDoPedido;
				destino.NumeroDocumento = origem.NumeroDocumento;
				destino.NumeroParcela = origem.NumeroParcela;
				destino.Observacoes = origem.Observacoes;
				destino.Origem = origem.Origem;
				destino.SaldoDeAdiantamentos = origem.SaldoDeAdiantamentos;
				destino.Tag1 = origem.Tag1;
				destino.Tag2 = origem.Tag2;
				destino.Tipo = origem.Tipo;
				destino.Valor = origem.Valor;
				destino.ValorPrincipal = origem.ValorPrincipal;
				destino.ValorAutorizado = origem.ValorAutorizado;
				destino.ValorPago = origem.ValorPago;
				destino.ValorPrincipalPago = origem.ValorPrincipalPago;
				destino.ValorPrincipalEmMoedaEstrangeira = origem.ValorPrincipalEmMoedaEstrangeira;
				destino.ValorOriginalDosJurosEmMoedaEstrangeira = origem.ValorOriginalDosJurosEmMoedaEstrangeira;
				destino.ValorPrincipalPagoEmMoedaEstrangeira = origem.ValorPrincipalPagoEmMoedaEstrangeira;
				destino.ValorDosJurosPagosEmMoedaEstrangeira = origem.ValorDosJurosPagosEmMoedaEstrangeira;
			}
		}

		/// <summary>
		/// A lookup entry built by normalizaFornecedores and keyed by Id in Fornecedores. The
		/// remaining Id-keyed entry types follow the same pattern.
		/// </summary>
		[DataContract(Name = "DC139a", Namespace = "")]
		public class Fornecedor
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Id { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public string Nome { get; set; }

			[DataMember(Name = "C", EmitDefaultValue = false)]
			public string NomeFantasia { get; set; }
		}

		[DataContract(Name = "DC139b", Namespace = "")]
		public class Empresa
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Id { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public string Nome { get; set; }
		}

		[DataContract(Name = "DC139c", Namespace = "")]
		public class AnoAgricola
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Id { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public string AnoFormatado { get; set; }
		}

		[DataContract(Name = "DC139d", Namespace = "")]
		public class UnidadeDeNegocio
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Id { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public string Nome { get; set; }
		}

		[DataContract(Name = "DC139e", Namespace = "")]
		public class Moeda
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Id { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public string Nome { get; set; }
		}

		/// <summary>
		/// A lookup entry keyed by the string hash stored on the items, not by a database id.
		/// FormaDeContabilizacao, FormaDeCobrancaDeTitulo and Tag work the same way.
		/// </summary>
		[DataContract(Name = "DC139f", Namespace = "")]
		public class TipoDeContaAPagar
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Hash { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public string Nome { get; set; }
		}

		[DataContract(Name = "DC139g", Namespace = "")]
		public class FormaDeContabilizacao
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Hash { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public string Nome { get; set; }
		}

		[DataContract(Name = "DC139h", Namespace = "")]
		public class FormaDeCobrancaDeTitulo
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Hash { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public string Nome { get; set; }
		}

		[DataContract(Name = "DC139i", Namespace = "")]
		public class Tag
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Hash { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public string Valor { get; set; }
		}

		[DataContract(Name = "DC139j", Namespace = "")]
		public class SituacaoDeCodigoDeBarras
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Hash { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public string Valor { get; set; }
		}

		[DataContract(Name = "DC139k", Namespace = "")]
		public class Banco
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Id { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public string Codigo { get; set; }

			[DataMember(Name = "C", EmitDefaultValue = false)]
			public string Nome { get; set; }
		}

		/// <summary>
		/// An account entry referenced from items through IdContaCredito and IdContaDebito.
		/// Denormaliza assigns the whole object, not just a name.
		/// </summary>
		[DataContract(Name = "DC139l", Namespace = "")]
		public class ContaContabilDTO
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Id { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public int CodigoReduzido { get; set; }

			[DataMember(Name = "C", EmitDefaultValue = false)]
			public string Nome { get; set; }

			[DataMember(Name = "D", EmitDefaultValue = false)]
			public string Classificacao { get; set; }
		}

		/// <summary>
		/// Normaliza and Denormaliza both enumerate this list, so it must be non-null before either
		/// is called. An empty list gives empty dictionaries.
		/// </summary>
		public List<Item> Itens { get; set; }

		/// <summary>
		/// Keyed by IdFornecedor, and filled either by Normaliza or by deserialization.
		/// </summary>
		public Dictionary<int, Fornecedor> Fornecedores { get; set; }

		public Dictionary<int, Empresa> Empresas { get; set; }

		public Dictionary<int, AnoAgricola> AnosAgricolas { get; set; }

		public Dictionary<int, UnidadeDeNegocio> UnidadesDeNegocio { get; set; }

		public Dictionary<int, Moeda> Moedas { get; set; }

		/// <summary>
		/// Keyed by the hash in Item.HashTipo. Tags1 and Tags2 share the Tag type but are separate
		/// dictionaries, because HashTag1 and HashTag2 are looked up independently.
		/// </summary>
		public Dictionary<int, TipoDeContaAPagar> Tipos { get; set; }

		public Dictionary<int, FormaDeContabilizacao> FormasDeContabilizacao { get; set; }

		public Dictionary<int, FormaDeCobrancaDeTitulo> FormasDeCobranca { get; set; }

		public Dictionary<int, Tag> Tags1 { get; set; }

		public Dictionary<int, Tag> Tags2 { get; set; }

		public Dictionary<int, Banco> Bancos { get; set; }

		/// <summary>
		/// Read by Denormaliza but not built by Normaliza. It must be assigned before Denormaliza
		/// runs, or the lookup for any item that has an IdContaCredito or IdContaDebito will fail.
		/// </summary>
		public Dictionary<int, ContaContabilDTO> ContasContabeis { get; set; }

		/// <summary>
		/// Rebuilds every dictionary except ContasContabeis from the current item names. The steps
		/// do not depend on one another, but each hash-based step overwrites its Hash field on
		/// every item, so Normaliza must run after the names are final.
		/// </summary>
		public void Normaliza()
		{
			normalizaFornecedores();
			normalizaEmpresas();
			normalizaAnosAgricolas();
			normalizaUnidadesDeNegocio();
			normalizaMoedas();
			normalizaTipos();
			normalizaFormasDeContabilizacao();
			normalizaFormasDeCobranca();
			normalizaTag1();
			normalizaTag2();
			normalizaBancos();
		}

		/// <summary>
		/// Restores the non-serialized names on each item from the dictionaries. Every lookup first
		/// checks ContainsKey, so an id or hash with no entry yields null rather than an exception.
		/// Every dictionary itself must be non-null.
		/// </summary>
		public void Denormaliza()
		{
			foreach (var item in Itens)
			{
				// Item ids are plain ints here, so an item whose IdFornecedor is 0 still looks up
				// key 0, which Normaliza creates whenever some item has that id.
				item.NomeDoFornecedor = Fornecedores.ContainsKey(item.IdFornecedor) ? Fornecedores[item.IdFornecedor].Nome : null;
				item.NomeFantasiaDoFornecedor = Fornecedores.ContainsKey(item.IdFornecedor) ? Fornecedores[item.IdFornecedor].NomeFantasia : null;
				item.NomeDaEmpresa = Empresas.ContainsKey(item.IdEmpresa) ? Empresas[item.IdEmpresa].Nome : null;
				item.NomeDoAnoAgricola = AnosAgricolas.ContainsKey(item.IdAnoAgricola) ? AnosAgricolas[item.IdAnoAgricola].AnoFormatado : null;
				// Nullable ids are checked for HasValue first, mirroring
				// normalizaUnidadesDeNegocio, which leaves items without a value out of the
				// dictionary.
				item.NomeDaUnidadeDeNegocio = item.IdUnidadeDeNegocio.HasValue == false ? null : UnidadesDeNegocio.ContainsKey(item.IdUnidadeDeNegocio.Value) ? UnidadesDeNegocio[item.IdUnidadeDeNegocio.Value].Nome : null;
				item.NomeDaMoeda = Moedas.ContainsKey(item.IdMoeda) ? Moedas[item.IdMoeda].Nome : null;
				// The hashes received on the wire are used as keys as they are and never
				// recomputed, so they only have to agree between the items and the dictionaries of
				// this same DTO.
				item.Tipo = Tipos.ContainsKey(item.HashTipo) ? Tipos[item.HashTipo].Nome : null;
				item.Contabilizacao = FormasDeContabilizacao.ContainsKey(item.HashFormaDeContabilizacao) ? FormasDeContabilizacao[item.HashFormaDeContabilizacao].Nome : null;
				item.FormaDeCobranca = FormasDeCobranca.ContainsKey(item.HashFormaDeCobranca) ? FormasDeCobranca[item.HashFormaDeCobranca].Nome : null;
				item.Tag1 = Tags1.ContainsKey(item.HashTag1) ? Tags1[item.HashTag1].Valor : null;
				item.Tag2 = Tags2.ContainsKey(item.HashTag2) ? Tags2[item.HashTag2].Valor : null;
				item.CodigoDoBanco = item.IdBanco.HasValue == false ? null : Bancos.ContainsKey(item.IdBanco.Value) ? Bancos[item.IdBanco.Value].Codigo : null;
				item.NomeDoBanco = item.IdBanco.HasValue == false ? null : Bancos.ContainsKey(item.IdBanco.Value) ? Bancos[item.IdBanco.Value].Nome : null;
				// Hands out the dictionary's own instance, so items with the same account id share
				// one ContaContabilDTO object.
				item.ContaCredito = item.IdContaCredito.HasValue == false ? null : ContasContabeis.ContainsKey(item.IdContaCredito.Value) ? ContasContabeis[item.IdContaCredito.Value] : null;
				item.ContaDebito = item.IdContaDebito.HasValue == false ? null : ContasContabeis.ContainsKey(item.IdContaDebito.Value) ? ContasContabeis[item.IdContaDebito.Value] : null;
			}
		}

		/// <summary>
		/// Groups by id together with both names, so one Id appearing with two different name pairs
		/// forms two groups. ToDictionary then throws ArgumentException on the duplicate key. Every
		/// item with the same IdFornecedor must therefore carry identical names.
		/// </summary>
		void normalizaFornecedores()
		{
			var campos = Itens.GroupBy(item => new { item.IdFornecedor, item.NomeDoFornecedor, item.NomeFantasiaDoFornecedor });

			var c = campos.Select(grupo => new Fornecedor() { Id = grupo.Key.IdFornecedor, Nome = grupo.Key.NomeDoFornecedor, NomeFantasia = grupo.Key.NomeFantasiaDoFornecedor });

			// The dictionary always holds one entry per distinct IdFornecedor, including 0. The
			// company, year and currency methods below follow the same grouping and the same
			// duplicate-key rule.
			Fornecedores = c.ToDictionary(c1 => c1.Id);
		}

		void normalizaEmpresas()
		{
			var campos = Itens.GroupBy(item => new { item.IdEmpresa, item.NomeDaEmpresa });

			var c = campos.Select(grupo => new Empresa() { Id = grupo.Key.IdEmpresa, Nome = grupo.Key.NomeDaEmpresa });

			Empresas = c.ToDictionary(c1 => c1.Id);
		}

		void normalizaAnosAgricolas()
		{
			var campos = Itens.GroupBy(item => new { item.IdAnoAgricola, item.NomeDoAnoAgricola });

			var c = campos.Select(grupo => new AnoAgricola() { Id = grupo.Key.IdAnoAgricola, AnoFormatado = grupo.Key.NomeDoAnoAgricola });

			AnosAgricolas = c.ToDictionary(c1 => c1.Id);
		}

		void normalizaUnidadesDeNegocio()
		{
			// Items without a business unit are left out. The value is unwrapped so that the
			// dictionary key is a plain int.
			var campos = Itens.Where(item => item.IdUnidadeDeNegocio.HasValue).GroupBy(item => new { IdUnidadeDeNegocio = item.IdUnidadeDeNegocio.Value, item.NomeDaUnidadeDeNegocio });

			var c = campos.Select(grupo => new UnidadeDeNegocio() { Id = grupo.Key.IdUnidadeDeNegocio, Nome = grupo.Key.NomeDaUnidadeDeNegocio });

			UnidadesDeNegocio = c.ToDictionary(c1 => c1.Id);
		}

		void normalizaMoedas()
		{
			var campos = Itens.GroupBy(item => new { item.IdMoeda, item.NomeDaMoeda });

			var c = campos.Select(grupo => new Moeda() { Id = grupo.Key.IdMoeda, Nome = grupo.Key.NomeDaMoeda });

			Moedas = c.ToDictionary(c1 => c1.Id);
		}

		void normalizaTipos()
		{
			foreach (var item in Itens)
			{
				// Tipo is hashed for every item before grouping, and a null Tipo gets hash 0. The
				// Hash fields must be written here because the grouping below keys on them.
				item.HashTipo = item.Tipo?.GetHashCode() ?? 0;
			}

			// Null labels are excluded, so hash 0 from a null Tipo never gets an entry. If two
			// different Tipo strings produced the same hash code, they would form two groups with
			// one key, and ToDictionary would throw.
			var campos = Itens.Where(item => item.Tipo != null).GroupBy(item => new { item.HashTipo, item.Tipo });

			var c = campos.Select(grupo => new TipoDeContaAPagar() { Hash = grupo.Key.HashTipo, Nome = grupo.Key.Tipo });

			Tipos = c.ToDictionary(c1 => c1.Hash);
		}

		void normalizaFormasDeContabilizacao()
		{
			foreach (var item in Itens)
			{
				// Same scheme as normalizaTipos, and it must also come before the grouping. For
				// example, two items with Contabilizacao "X" share one hash and one dictionary
				// entry.
				item.HashFormaDeContabilizacao = item.Contabilizacao?.GetHashCode() ?? 0;
			}

			var campos = Itens.Where(item => item.Contabilizacao != null).GroupBy(item => new { item.HashFormaDeContabilizacao, item.Contabilizacao });

			var c = campos.Select(grupo => new FormaDeContabilizacao() { Hash = grupo.Key.HashFormaDeContabilizacao, Nome = grupo.Key.Contabilizacao });

			FormasDeContabilizacao = c.ToDictionary(c1 => c1.Hash);
		}

		void normalizaFormasDeCobranca()
		{
			foreach (var item in Itens)
			{
				item.HashFormaDeCobranca = item.FormaDeCobranca?.GetHashCode() ?? 0;
			}

			var campos = Itens.Where(item => item.FormaDeCobranca != null).GroupBy(item => new { item.HashFormaDeCobranca, item.FormaDeCobranca });

			var c = campos.Select(grupo => new FormaDeCobrancaDeTitulo() { Hash = grupo.Key.HashFormaDeCobranca, Nome = grupo.Key.FormaDeCobranca });

			FormasDeCobranca = c.ToDictionary(c1 => c1.Hash);
		}

		void normalizaTag1()
		{
			foreach (var item in Itens)
			{
				item.HashTag1 = item.Tag1?.GetHashCode() ?? 0;
			}

			// Tag1 and Tag2 get their own hash fields and dictionaries, so the same text in both
			// slots is stored twice, once in Tags1 and once in Tags2.
			var campos = Itens.Where(item => item.Tag1 != null).GroupBy(item => new { item.HashTag1, item.Tag1 });

			var c = campos.Select(grupo => new Tag() { Hash = grupo.Key.HashTag1, Valor = grupo.Key.Tag1 });

			Tags1 = c.ToDictionary(c1 => c1.Hash);
		}

		void normalizaTag2()
		{
			foreach (var item in Itens)
			{
				item.HashTag2 = item.Tag2?.GetHashCode() ?? 0;
			}

			var campos = Itens.Where(item => item.Tag2 != null).GroupBy(item => new { item.HashTag2, item.Tag2 });

			var c = campos.Select(grupo => new Tag() { Hash = grupo.Key.HashTag2, Valor = grupo.Key.Tag2 });

			Tags2 = c.ToDictionary(c1 => c1.Hash);
		}

		void normalizaBancos()
		{
			// Groups by IdBanco, CodigoDoBanco and NomeDoBanco together, so one bank id seen with
			// a different code or name makes ToDictionary throw on the duplicate Id.
			var campos = Itens.Where(item => item.IdBanco.HasValue).GroupBy(item => new { IdBanco = item.IdBanco.Value, item.CodigoDoBanco, item.NomeDoBanco });

			var c = campos.Select(grupo => new Banco() { Id = grupo.Key.IdBanco, Codigo = grupo.Key.CodigoDoBanco, Nome = grupo.Key.NomeDoBanco });

			Bancos = c.ToDictionary(c1 => c1.Id);
		}
	}
}
