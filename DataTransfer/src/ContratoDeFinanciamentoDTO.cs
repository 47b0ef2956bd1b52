/*
 * Models a financing contract and the records attached to it as objects in which every type except
 * TaxaReferencialDTO reports property changes through INotifyPropertyChanged. Each notifying
 * setter compares the new value with its backing field. Only when they differ does it store the
 * value and call RaisePropertyChanged with an argument object from PropertyChangedEventArgsCache,
 * so an assignment of an equal value is silent. The contract points to nested DTOs and holds lists
 * of installments, releases, payables and attachments. Copia fills one contract from another,
 * mixing new copies, clones and shared references, and Clona wraps it. A change inside a nested
 * object is raised only by that object, never by the contract.
 */
namespace DataTransfer.DTO
{
	using Constants;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Root contract object. No constructor is declared, so a new instance starts with type
	/// defaults: 0, false, default DateTime, and null for every list and nested object until a
	/// caller or Copia assigns them. There is no batching or suspension of notifications. A
	/// multi-property update produces one event per property whose value actually changed, in
	/// assignment order.
	/// </summary>
	public class ContratoDeFinanciamentoDTO : INotifyPropertyChanged
	{
		#region Constructors

		#endregion Constructors

		#region Properties

		#region [Id]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		int id;
		public  int Id
		{
			get
			{
				return this.id;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Plain integer comparison. Assigning the current value, for example 5 over 5,
				// returns without raising anything, while 5 to 6 stores 6 and raises one event.
				// The same check, store and raise shape repeats in every notifying setter below;
				// only the equality test changes with the field type.
				if (id != value)
				{
					this.id = value;
					// The event args come from PropertyChangedEventArgsCache, so each raise reuses one shared
					// instance per property name instead of allocating a new one.
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Id);
				}
			}
		}
		#endregion

		#region [TimeStamp]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		byte[] timeStamp;
		public byte[] TimeStamp
		{
			get
			{
				return this.timeStamp;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// object.Equals on two byte arrays compares references, not contents. Assigning a
				// different array holding identical bytes counts as a change and raises the event,
				// while reassigning the very same array instance is silent. Writing into the bytes
				// through the getter raises nothing, because the setter never runs.
				if (!object.Equals(timeStamp, value))
				{
					this.timeStamp = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
				}
			}
		}
		#endregion

		#region [DataDaContratacao]

		/// <summary>
		/// This backing field lacks the DebuggerBrowsable(Never) attribute that most fields here
		/// carry, so the debugger lists it next to the property.
		/// </summary>
		DateTime dataDaContratacao;
		public DateTime DataDaContratacao
		{
			get
			{
				return this.dataDaContratacao;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// DateTime.Equals compares only the tick count and ignores Kind. A value with the
				// same ticks but another Kind is treated as unchanged, so the stored Utc label
				// stays and nothing is raised.
				if (!DateTime.Equals(dataDaContratacao, value))
				{
					// SpecifyKind relabels the value as Utc without shifting it: a Local or
					// Unspecified 10:00 is stored as 10:00 Utc, not converted. Once this line has
					// stored a value, the getter returns a Utc-kind value. A field never written
					// here keeps default(DateTime), whose Kind is Unspecified.
					this.dataDaContratacao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.DataDaContratacao);
				}
			}
		}
		#endregion

		#region [NumeroDoContrato]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		string numeroDoContrato;
		public string NumeroDoContrato
		{
			get
			{
				return this.numeroDoContrato;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Ordinal comparison matches exact characters. Going from abc to ABC raises an
				// event, null to null is silent, and null to an empty string counts as a change
				// because string.Equals treats them as different. No trimming or validation
				// happens, so any string, including null, is accepted.
				if (!string.Equals(numeroDoContrato, value, global::System.StringComparison.Ordinal))
				{
					this.numeroDoContrato = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.NumeroDoContrato);
				}
			}
		}
		#endregion

		#region [Objeto]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		string objeto;
		public string Objeto
		{
			get
			{
				return this.objeto;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Same ordinal rule as NumeroDoContrato. The text is stored exactly as given, with
				// no length or content check in this setter.
				if (!string.Equals(objeto, value, global::System.StringComparison.Ordinal))
				{
					this.objeto = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Objeto);
				}
			}
		}
		#endregion

		#region [ValorTomado]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		decimal valorTomado;
		public decimal ValorTomado
		{
			get
			{
				return this.valorTomado;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// decimal.Equals compares numeric value, not scale. With 1.0 stored, assigning
				// 1.00 counts as equal, so the field keeps 1.0 and its ToString output stays 1.0.
				// Only a numerically different amount, such as 1.01, is stored and raised. No sign
				// or range check is made, so zero and negative amounts are accepted.
				if (!decimal.Equals(valorTomado, value))
				{
					this.valorTomado = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.ValorTomado);
				}
			}
		}
		#endregion

		#region [NumeroDeParcelas]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		int numeroDeParcelas;
		public int NumeroDeParcelas
		{
			get
			{
				return this.numeroDeParcelas;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Any int is accepted, including zero and negative counts. This setter does not
				// relate the count to the length of the Parcelas list, so nothing here keeps the
				// two in step.
				if (numeroDeParcelas != value)
				{
					this.numeroDeParcelas = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.NumeroDeParcelas);
				}
			}
		}
		#endregion

		#region [Carencia]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		int carencia;
		public int Carencia
		{
			get
			{
				return this.carencia;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Also accepts any int, with no check against NumeroDeParcelas. A value larger
				// than the installment count is stored unchanged.
				if (carencia != value)
				{
					this.carencia = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Carencia);
				}
			}
		}
		#endregion

		#region [PagaJurosNaCarencia]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		bool pagaJurosNaCarencia;
		public bool PagaJurosNaCarencia
		{
			get
			{
				return this.pagaJurosNaCarencia;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Boolean inequality test: toggling raises one event, and reassigning the same
				// flag raises none. The flag is stored independently of Carencia, so it can be
				// true while Carencia is zero.
				if (pagaJurosNaCarencia != value)
				{
					this.pagaJurosNaCarencia = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.PagaJurosNaCarencia);
				}
			}
		}
		#endregion

		#region [TaxaAnualDeJuros]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		decimal taxaAnualDeJuros;
		public decimal TaxaAnualDeJuros
		{
			get
			{
				return this.taxaAnualDeJuros;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// The three rate properties are independent decimals. Setting TaxaAnualDeJuros
				// does not recompute TaxaEfetivaDeJuros or TaxaReferencialDeJuros, and each raises
				// only its own event, with the same scale-insensitive comparison as ValorTomado.
				if (!decimal.Equals(taxaAnualDeJuros, value))
				{
					this.taxaAnualDeJuros = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.TaxaAnualDeJuros);
				}
			}
		}
		#endregion

		#region [TaxaReferencialDeJuros]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		decimal taxaReferencialDeJuros;
		public decimal TaxaReferencialDeJuros
		{
			get
			{
				return this.taxaReferencialDeJuros;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// This decimal is separate from IdTaxaReferencial and from the TaxaReferencial
				// object. Changing any one of the three leaves the other two as they were.
				if (!decimal.Equals(taxaReferencialDeJuros, value))
				{
					this.taxaReferencialDeJuros = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.TaxaReferencialDeJuros);
				}
			}
		}
		#endregion

		#region [TaxaEfetivaDeJuros]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		decimal taxaEfetivaDeJuros;
		public decimal TaxaEfetivaDeJuros
		{
			get
			{
				return this.taxaEfetivaDeJuros;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Stored as given. The setter does not derive it from the annual or reference
				// rate, so an effective rate only appears here when a caller assigns it
				// explicitly.
				if (!decimal.Equals(taxaEfetivaDeJuros, value))
				{
					this.taxaEfetivaDeJuros = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.TaxaEfetivaDeJuros);
				}
			}
		}
		#endregion

		#region [DataDoPrimeiroVencimento]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		DateTime? dataDoPrimeiroVencimento;
		public DateTime? DataDoPrimeiroVencimento
		{
			get
			{
				return this.dataDoPrimeiroVencimento;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Nullable.Equals treats two nulls as equal and a null against any value as
				// different, then compares ticks like DateTime.Equals. Unlike DataDaContratacao,
				// the value keeps the Kind it arrived with, so one contract can hold due dates
				// with different Kinds.
				if (!Nullable.Equals(dataDoPrimeiroVencimento, value))
				{
					this.dataDoPrimeiroVencimento = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.DataDoPrimeiroVencimento);
				}
			}
		}
		#endregion

		#region [DataDoPrimeiroVencimentoJuros]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		DateTime? dataDoPrimeiroVencimentoJuros;
		public DateTime? DataDoPrimeiroVencimentoJuros
		{
			get
			{
				return this.dataDoPrimeiroVencimentoJuros;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Same nullable comparison, and likewise no Kind adjustment. This date is stored
				// independently of DataDoPrimeiroVencimento, with no ordering check between the
				// two.
				if (!Nullable.Equals(dataDoPrimeiroVencimentoJuros, value))
				{
					this.dataDoPrimeiroVencimentoJuros = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.DataDoPrimeiroVencimentoJuros);
				}
			}
		}
		#endregion

		#region [FrequenciaAmortizacoes]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		string frequenciaAmortizacoes;
		public string FrequenciaAmortizacoes
		{
			get
			{
				return this.frequenciaAmortizacoes;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Free text compared ordinally. The setter checks it against no list of allowed
				// values, so any spelling is accepted, and only a different spelling or letter
				// case raises an event.
				if (!string.Equals(frequenciaAmortizacoes, value, global::System.StringComparison.Ordinal))
				{
					this.frequenciaAmortizacoes = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.FrequenciaAmortizacoes);
				}
			}
		}
		#endregion

		#region [FrequenciaPgtoJuros]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		string frequenciaPgtoJuros;
		public string FrequenciaPgtoJuros
		{
			get
			{
				return this.frequenciaPgtoJuros;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Independent of FrequenciaAmortizacoes. The two strings may differ, and neither
				// setter reads the other.
				if (!string.Equals(frequenciaPgtoJuros, value, global::System.StringComparison.Ordinal))
				{
					this.frequenciaPgtoJuros = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.FrequenciaPgtoJuros);
				}
			}
		}
		#endregion

		#region [SistemaDeAmortizacao]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		string sistemaDeAmortizacao;
		public string SistemaDeAmortizacao
		{
			get
			{
				return this.sistemaDeAmortizacao;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Another free-text field with ordinal comparison. Null and an empty string are
				// distinct values here, so switching between them raises.
				if (!string.Equals(sistemaDeAmortizacao, value, global::System.StringComparison.Ordinal))
				{
					this.sistemaDeAmortizacao = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.SistemaDeAmortizacao);
				}
			}
		}
		#endregion

		#region [TaxaDeCambioInicial]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		decimal? taxaDeCambioInicial;
		public decimal? TaxaDeCambioInicial
		{
			get
			{
				return this.taxaDeCambioInicial;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Nullable.Equals on decimal? combines the null rules with numeric equality. Null
				// to null is silent, null to 0 raises, and 2.5 to 2.50 is silent because the
				// amounts are numerically equal.
				if (!Nullable.Equals(taxaDeCambioInicial, value))
				{
					this.taxaDeCambioInicial = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.TaxaDeCambioInicial);
				}
			}
		}
		#endregion

		#region [ValorTotalDoInvestimento]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		decimal valorTotalDoInvestimento;
		public decimal ValorTotalDoInvestimento
		{
			get
			{
				return this.valorTotalDoInvestimento;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Stored independently of ValorTomado and SaldoAPagar. No amount in this class is
				// derived from another one.
				if (!decimal.Equals(valorTotalDoInvestimento, value))
				{
					this.valorTotalDoInvestimento = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.ValorTotalDoInvestimento);
				}
			}
		}
		#endregion

		#region [TipoDeRecurso]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		string tipoDeRecurso;
		public string TipoDeRecurso
		{
			get
			{
				return this.tipoDeRecurso;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Free text compared ordinally, like the other classification strings. Nothing
				// here restricts it to a fixed set of values.
				if (!string.Equals(tipoDeRecurso, value, global::System.StringComparison.Ordinal))
				{
					this.tipoDeRecurso = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.TipoDeRecurso);
				}
			}
		}
		#endregion

		#region [Garantia]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		string garantia;
		public string Garantia
		{
			get
			{
				return this.garantia;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Same ordinal string rule. A null assignment over a non-null value raises and
				// stores null.
				if (!string.Equals(garantia, value, global::System.StringComparison.Ordinal))
				{
					this.garantia = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Garantia);
				}
			}
		}
		#endregion

		#region [FormaDeCobranca]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		string formaDeCobranca;
		public string FormaDeCobranca
		{
			get
			{
				return this.formaDeCobranca;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Same ordinal string rule, with no validation of the content.
				if (!string.Equals(formaDeCobranca, value, global::System.StringComparison.Ordinal))
				{
					this.formaDeCobranca = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.FormaDeCobranca);
				}
			}
		}
		#endregion

		#region [SaldoAPagar]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		decimal saldoAPagar;
		public decimal SaldoAPagar
		{
			get
			{
				return this.saldoAPagar;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Not recalculated from the Parcelas or ContasAPagar lists. Whatever value is
				// assigned is kept, so it matches the installments only if callers keep it so.
				if (!decimal.Equals(saldoAPagar, value))
				{
					this.saldoAPagar = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.SaldoAPagar);
				}
			}
		}
		#endregion

		#region [Empresa]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		EmpresaDTO empresa;
		public EmpresaDTO Empresa
		{
			get
			{
				return this.empresa;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// EmpresaDTO overrides no Equals, so object.Equals falls back to reference
				// equality. A new EmpresaDTO with the same Id and Nome still raises, and Copia
				// always assigns such a new instance. Null is accepted. Renaming through
				// Empresa.Nome raises only on the EmpresaDTO, so a handler on the contract must
				// also subscribe to the nested object to see it.
				if (!object.Equals(empresa, value))
				{
					this.empresa = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Empresa);
				}
			}
		}
		#endregion

		#region [Fornecedor]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		FornecedorDTO fornecedor;
		public FornecedorDTO Fornecedor
		{
			get
			{
				return this.fornecedor;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Reference comparison again. This setter accepts null, while Copia reads the
				// source's Fornecedor fields without a null check.
				if (!object.Equals(fornecedor, value))
				{
					this.fornecedor = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Fornecedor);
				}
			}
		}
		#endregion

		#region [UnidadeDeNegocio]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		UnidadeDeNegocioDTO unidadeDeNegocio;
		public UnidadeDeNegocioDTO UnidadeDeNegocio
		{
			get
			{
				return this.unidadeDeNegocio;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Reference comparison. Replacing the object does not detach handlers callers
				// attached to the previous instance; those stay on that instance.
				if (!object.Equals(unidadeDeNegocio, value))
				{
					this.unidadeDeNegocio = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.UnidadeDeNegocio);
				}
			}
		}
		#endregion

		#region [Categoria]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		CategoriaDTO categoria;
		public CategoriaDTO Categoria
		{
			get
			{
				return this.categoria;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Null is a normal value here. Copia checks for it and leaves the destination's
				// Categoria null when the source has none.
				if (!object.Equals(categoria, value))
				{
					this.categoria = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Categoria);
				}
			}
		}
		#endregion

		#region [Moeda]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		MoedaDTO moeda;
		public MoedaDTO Moeda
		{
			get
			{
				return this.moeda;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Reference comparison on MoedaDTO. Copia needs a non-null source Moeda, because
				// it reads Id, Nome and Simbolo directly.
				if (!object.Equals(moeda, value))
				{
					this.moeda = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Moeda);
				}
			}
		}
		#endregion

		#region [IdTaxaReferencial]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		int? idTaxaReferencial;
		public int? IdTaxaReferencial
		{
			get
			{
				return this.idTaxaReferencial;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Nullable int comparison: null to null is silent, and null to 0 raises. This Id
				// is not kept in step with TaxaReferencial.Id. Copia copies both separately, so
				// any mismatch between them is carried along.
				if (!Nullable.Equals(idTaxaReferencial, value))
				{
					this.idTaxaReferencial = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.IdTaxaReferencial);
				}
			}
		}
		#endregion

		#region [TaxaReferencial]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		TaxaReferencialDTO taxaReferencial;
		public TaxaReferencialDTO TaxaReferencial
		{
			get
			{
				return this.taxaReferencial;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// TaxaReferencialDTO raises no change events of its own, so editing its Id or Nome
				// in place reaches no handler. Only replacing the whole object through this setter
				// raises.
				if (!object.Equals(taxaReferencial, value))
				{
					this.taxaReferencial = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.TaxaReferencial);
				}
			}
		}
		#endregion

		#region [ContaDebitoCapital]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		ContaContabilDTO contaDebitoCapital;
		public ContaContabilDTO ContaDebitoCapital
		{
			get
			{
				return this.contaDebitoCapital;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// The three ledger-account properties may even hold the same instance, and each
				// has its own event. Copia treats them differently: it clones ContaCredito and
				// ContaDebitoCapital and shares ContaDebitoProvisaoJuros.
				if (!object.Equals(contaDebitoCapital, value))
				{
					this.contaDebitoCapital = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.ContaDebitoCapital);
				}
			}
		}
		#endregion

		#region [ContaDebitoProvisaoJuros]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		ContaContabilDTO contaDebitoProvisaoJuros;
		public ContaContabilDTO ContaDebitoProvisaoJuros
		{
			get
			{
				return this.contaDebitoProvisaoJuros;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (!object.Equals(contaDebitoProvisaoJuros, value))
				{
					this.contaDebitoProvisaoJuros = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.ContaDebitoProvisaoJuros);
				}
			}
		}
		#endregion

		#region [ContaCredito]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		ContaContabilDTO contaCredito;
		public ContaContabilDTO ContaCredito
		{
			get
			{
				return this.contaCredito;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (!object.Equals(contaCredito, value))
				{
					this.contaCredito = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.ContaCredito);
				}
			}
		}
		#endregion

		#region [Imovel]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		ImovelDTO imovel;
		public ImovelDTO Imovel
		{
			get
			{
				return this.imovel;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Reference comparison. Null means no ImovelDTO is linked, and Copia preserves
				// that null.
				if (!object.Equals(imovel, value))
				{
					this.imovel = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Imovel);
				}
			}
		}
		#endregion

		#region [Parcelas]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		List<ParcelaDTO> parcelas;
		public List<ParcelaDTO> Parcelas
		{
			get
			{
				return this.parcelas;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Reference comparison on the list. Add, Remove or Clear on the existing list
				// never pass through this setter and raise nothing. Only assigning a different
				// List instance raises, even when its items are identical.
				if (!object.Equals(parcelas, value))
				{
					this.parcelas = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Parcelas);
				}
			}
		}
		#endregion

		#region [Liberacoes]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		List<LiberacaoDTO> liberacoes;
		public List<LiberacaoDTO> Liberacoes
		{
			get
			{
				return this.liberacoes;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Same list rule. Copia does not clone LiberacaoDTO items, so a copied list still
				// points at the same release objects.
				if (!object.Equals(liberacoes, value))
				{
					this.liberacoes = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Liberacoes);
				}
			}
		}
		#endregion

		#region [ContasAPagar]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		List<ContaAPagarDTO> contasAPagar;
		public List<ContaAPagarDTO> ContasAPagar
		{
			get
			{
				return this.contasAPagar;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Same list rule as Parcelas. The ContaAPagarDTO items are shared between source
				// and destination by Copia.
				if (!object.Equals(contasAPagar, value))
				{
					this.contasAPagar = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.ContasAPagar);
				}
			}
		}
		#endregion

		#region [Anexos]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		List<AnexoDTO> anexos;
		public List<AnexoDTO> Anexos
		{
			get
			{
				return this.anexos;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Reference-compared list. Null is accepted here, while Copia needs a non-null
				// source list because it calls ToList on it.
				if (!object.Equals(anexos, value))
				{
					this.anexos = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Anexos);
				}
			}
		}
		#endregion

		#region [LogUltimaAtualizacao]

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		LogDTO logUltimaAtualizacao;
		public LogDTO LogUltimaAtualizacao
		{
			get
			{
				return this.logUltimaAtualizacao;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Copia assigns the source's LogDTO itself, so an edit to the log through one
				// contract shows on every copy that shares it.
				if (!object.Equals(logUltimaAtualizacao, value))
				{
					this.logUltimaAtualizacao = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.LogUltimaAtualizacao);
				}
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Copia os dados de um objeto de origem para outro de destino.
		/// </summary>
		/// <param name="origem">A origem dos dados.</param>
		/// <param name="destino">O destino dos dados.</param>
		public static void Copia(ContratoDeFinanciamentoDTO origem, ContratoDeFinanciamentoDTO destino)
		{
			// Copia is a series of independent setter calls on destino, each raising
			// PropertyChanged when its value differs, so subscribers see the destination
			// half-updated between statements. Both arguments must be non-null. The source's
			// Anexos, ContasAPagar, Liberacoes, Parcelas, Empresa, Fornecedor, Moeda,
			// UnidadeDeNegocio, ContaCredito and ContaDebitoCapital must be non-null too, since
			// each is used without a check. ToList builds a new list holding the same AnexoDTO
			// objects.
			destino.Anexos = origem.Anexos.ToList();
			destino.Carencia = origem.Carencia;
			// A null source yields null. Otherwise a new CategoriaDTO gets the same Id and Nome.
			// Being a new instance, it never reference-equals the destination's current value, so
			// this line raises a Categoria event whenever the source has a category.
			destino.Categoria = origem.Categoria == null ? null : new ContratoDeFinanciamentoDTO.CategoriaDTO()
			{
				Id = origem.Categoria.Id,
				Nome = origem.Categoria.Nome
			};
			// Clona gives the destination its own ContaContabilDTO with the four copied fields, so
			// later edits to either contract's account stay separate.
			destino.ContaCredito = origem.ContaCredito.Clona();
			destino.ContaDebitoCapital = origem.ContaDebitoCapital.Clona();
			// This account is assigned by reference, so source and destination share one
			// ContaContabilDTO and an edit through either shows in both. A null source value is
			// copied as null.
			destino.ContaDebitoProvisaoJuros = origem.ContaDebitoProvisaoJuros;
			// ToList copies the list but not its ContaAPagarDTO items. Adding or removing on the
			// destination's list leaves the source's list alone, but editing an item changes it in
			// both.
			destino.ContasAPagar = origem.ContasAPagar.ToList();
			// Going through the setter applies SpecifyKind Utc again, which leaves an already-Utc
			// value as it was.
			destino.DataDaContratacao = origem.DataDaContratacao;
			destino.DataDoPrimeiroVencimento = origem.DataDoPrimeiroVencimento;
			destino.DataDoPrimeiroVencimentoJuros = origem.DataDoPrimeiroVencimentoJuros;
			// Empresa, Fornecedor, Moeda and UnidadeDeNegocio are rebuilt without a null check. If
			// the source lacks one, the resulting NullReferenceException leaves destino holding
			// whatever was assigned above this point.
			destino.Empresa = new ContratoDeFinanciamentoDTO.EmpresaDTO()
			{
				Id = origem.Empresa.Id,
				Nome = origem.Empresa.Nome
			};
			destino.FormaDeCobranca = origem.FormaDeCobranca;
			// All six supplier fields go into a fresh FornecedorDTO, so the destination's supplier
			// can be edited without touching the source's.
			destino.Fornecedor = new ContratoDeFinanciamentoDTO.FornecedorDTO()
			{
				Cnpj = origem.Fornecedor.Cnpj,
				Cpf = origem.Fornecedor.Cpf,
				Id = origem.Fornecedor.Id,
				IsJuridica = origem.Fornecedor.IsJuridica,
				Nome = origem.Fornecedor.Nome,
				NomeFantasia = origem.Fornecedor.NomeFantasia
			};
			destino.FrequenciaAmortizacoes = origem.FrequenciaAmortizacoes;
			destino.FrequenciaPgtoJuros = origem.FrequenciaPgtoJuros;
			destino.Garantia = origem.Garantia;
			// The Id is copied unchanged, so source and copy carry the same identifier.
			destino.Id = origem.Id;
			// Same pattern as Categoria: null stays null, and otherwise a new ImovelDTO carries
			// Id, Matricula and Nome.
			destino.Imovel = origem.Imovel == null ? null : new ContratoDeFinanciamentoDTO.ImovelDTO()
			{
				Id = origem.Imovel.Id,
				Matricula = origem.Imovel.Matricula,
				Nome = origem.Imovel.Nome
			};
			destino.IdTaxaReferencial = origem.IdTaxaReferencial;
            // The list is new, but every LiberacaoDTO in it is the source's own object.
            destino.Liberacoes = origem.Liberacoes.ToList();
			// The LogDTO instance is shared, so source and destination point at the same log
			// object.
			destino.LogUltimaAtualizacao = origem.LogUltimaAtualizacao;
			// Rebuilt with Id, Nome and Simbolo. MoedaDTO keeps reference equality, so this
			// assignment raises a Moeda change on destino every time it runs.
			destino.Moeda = new ContratoDeFinanciamentoDTO.MoedaDTO()
			{
				Id = origem.Moeda.Id,
				Nome = origem.Moeda.Nome,
				Simbolo = origem.Moeda.Simbolo
			};
			destino.NumeroDeParcelas = origem.NumeroDeParcelas;
			destino.NumeroDoContrato = origem.NumeroDoContrato;
			destino.Objeto = origem.Objeto;
			destino.PagaJurosNaCarencia = origem.PagaJurosNaCarencia;
			destino.SaldoAPagar = origem.SaldoAPagar;
			destino.SistemaDeAmortizacao = origem.SistemaDeAmortizacao;
			destino.TaxaAnualDeJuros = origem.TaxaAnualDeJuros;
			destino.TaxaEfetivaDeJuros = origem.TaxaEfetivaDeJuros;
			destino.TaxaReferencialDeJuros = origem.TaxaReferencialDeJuros;
			destino.TaxaDeCambioInicial = origem.TaxaDeCambioInicial;
			// IdTaxaReferencial was copied separately above. This line builds a TaxaReferencialDTO
			// from the source's object, or null when there is none, without comparing it to that
			// Id.
			destino.TaxaReferencial = origem.TaxaReferencial == null ? null : new ContratoDeFinanciamentoDTO.TaxaReferencialDTO()
			{
				Id = origem.TaxaReferencial.Id,
				Nome = origem.TaxaReferencial.Nome
			};
			// The byte array is shared, not duplicated. Writing into it through either object
			// changes the bytes seen by both.
			destino.TimeStamp = origem.TimeStamp;
			destino.TipoDeRecurso = origem.TipoDeRecurso;
			// UnidadeDeNegocio.Id is nullable, so a source unit whose Id is null copies across as
			// null rather than 0.
			destino.UnidadeDeNegocio = new ContratoDeFinanciamentoDTO.UnidadeDeNegocioDTO()
			{
				Id = origem.UnidadeDeNegocio.Id,
				Nome = origem.UnidadeDeNegocio.Nome
			};
			destino.ValorTomado = origem.ValorTomado;
			destino.ValorTotalDoInvestimento = origem.ValorTotalDoInvestimento;
            // A new, empty list is assigned before the loop fills it, so the Parcelas event fires
            // while the list is still empty. A handler reading Parcelas at that moment sees zero
            // items, and no further event follows as clones are added.
            destino.Parcelas = new List<ParcelaDTO>();
            // Each installment is cloned through ParcelaDTO.Clona, so the destination owns
            // independent copies in the same order. A null source list throws at the foreach, and
            // a null entry makes its Clona call throw.
            foreach (var parcela in origem.Parcelas)
            {
                destino.Parcelas.Add(parcela.Clona());
            }
		}

		/// <summary>
		/// Clona um objeto.
		/// </summary>
		/// <returns>O objeto clonado.</returns>
		public ContratoDeFinanciamentoDTO Clona()
		{
			// Clona starts from a default instance and lets Copia set everything, so it has the
			// same null requirements and the same mix of cloned and shared members. Events raised
			// during that Copia reach no one, because the new instance has no subscribers yet.
			var t = new ContratoDeFinanciamentoDTO();
			ContratoDeFinanciamentoDTO.Copia(this, t);
			return t;
		}

		/// <summary>
		/// Currency attached to the contract. Copia builds a fresh MoedaDTO from Id, Nome and
		/// Simbolo instead of sharing the source's instance.
		/// </summary>
		public class MoedaDTO : INotifyPropertyChanged
		{
			#region Constructors

			#endregion Constructors

			#region Properties

			#region [Id]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int id;
			public  int Id
			{
				get
				{
					return this.id;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (id != value)
					{
						this.id = value;
						// Nested classes use the same PropertyChangedEventArgsCache entries as the outer class,
						// so a handler tells them apart by sender, not by property name.
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Id);
					}
				}
			}
			#endregion

			#region [Nome]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string nome;
			public  string Nome
			{
				get
				{
					return this.nome;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// Nome and Simbolo use the same ordinal rule as the contract's strings, so a
					// change only in letter case, such as x to X, raises an event.
					if (!string.Equals(nome, value, global::System.StringComparison.Ordinal))
					{
						this.nome = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Nome);
					}
				}
			}
			#endregion

			#region [Simbolo]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string simbolo;
			public  string Simbolo
			{
				get
				{
					return this.simbolo;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(simbolo, value, global::System.StringComparison.Ordinal))
					{
						this.simbolo = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Simbolo);
					}
				}
			}
			#endregion
			#endregion

			#region INotifyPropertyChanged Members

			/// <summary>
			/// This event is raised when a property of this object is changed.
			/// </summary>
			[field: NonSerialized]
			[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the <see cref="PropertyChanged"/> event.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
			{
				// Copying the event into a local first means a handler removed on another thread
				// between the null check and the call cannot leave a null delegate to invoke. With
				// no subscribers, the method does nothing.
				var propertyChanged = PropertyChanged;
				if (propertyChanged != null)
				{
					// The nested object itself is passed as sender.
					propertyChanged(this, eventArgs);
				}
			}

			#endregion
		}

		/// <summary>
		/// The only nested type here without change notification. Id and Nome are auto-properties,
		/// so assignments raise nothing and equal values are not filtered. The contract reports
		/// TaxaReferencial only when the whole object is replaced.
		/// </summary>
		public class TaxaReferencialDTO
		{
			#region Constructors

			#endregion Constructors

			#region Properties

			#region [Id]

			public int Id
			{
				get ; set ; 
			}
			#endregion

			#region [Nome]

			public string Nome
			{
				get ; set ; 
			}
			#endregion
			#endregion
		}

		/// <summary>
		/// Company reference holding only Id and Nome. Copia copies both into a new instance, so
		/// the destination never shares the source's EmpresaDTO.
		/// </summary>
		public class EmpresaDTO : INotifyPropertyChanged
		{
			#region Constructors

			#endregion Constructors

			#region Properties

			#region [Id]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int id;
			public  int Id
			{
				get
				{
					return this.id;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (id != value)
					{
						this.id = value;
						// An int Id, so 0 is the unset state here, unlike the nullable Id of
						// UnidadeDeNegocioDTO.
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Id);
					}
				}
			}
			#endregion

			#region [Nome]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string nome;
			public  string Nome
			{
				get
				{
					return this.nome;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(nome, value, global::System.StringComparison.Ordinal))
					{
						this.nome = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Nome);
					}
				}
			}
			#endregion
			#endregion

			#region INotifyPropertyChanged Members

			/// <summary>
			/// This event is raised when a property of this object is changed.
			/// </summary>
			[field: NonSerialized]
			[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the <see cref="PropertyChanged"/> event.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
			{
				var propertyChanged = PropertyChanged;
				if (propertyChanged != null)
				{
					propertyChanged(this, eventArgs);
				}
			}

			#endregion
		}

		/// <summary>
		/// Business-unit reference. Its Id is int?, unlike EmpresaDTO's int, so null and 0 are
		/// distinct values and the setter compares with Nullable.Equals.
		/// </summary>
		public class UnidadeDeNegocioDTO : INotifyPropertyChanged
		{
			#region Constructors

			#endregion Constructors

			#region Properties

			#region [Id]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int? id;
			public  int? Id
			{
				get
				{
					return this.id;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// Null to null is silent, while null to 0 or 0 to null raises.
					if (!Nullable.Equals(id, value))
					{
						this.id = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Id);
					}
				}
			}
			#endregion

			#region [Nome]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string nome;
			public  string Nome
			{
				get
				{
					return this.nome;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(nome, value, global::System.StringComparison.Ordinal))
					{
						this.nome = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Nome);
					}
				}
			}
			#endregion
			#endregion

			#region INotifyPropertyChanged Members

			/// <summary>
			/// This event is raised when a property of this object is changed.
			/// </summary>
			[field: NonSerialized]
			[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the <see cref="PropertyChanged"/> event.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
			{
				var propertyChanged = PropertyChanged;
				if (propertyChanged != null)
				{
					propertyChanged(this, eventArgs);
				}
			}

			#endregion
		}

		/// <summary>
		/// Supplier record with a flag, IsJuridica, and two strings, Cnpj and Cpf. No setter
		/// relates the strings to the flag, so both strings can be filled whatever the flag says.
		/// </summary>
		public class FornecedorDTO : INotifyPropertyChanged
		{
			#region Constructors

			#endregion Constructors

			#region Properties

			#region [Id]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int id;
			public  int Id
			{
				get
				{
					return this.id;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (id != value)
					{
						this.id = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Id);
					}
				}
			}
			#endregion

			#region [IsJuridica]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			bool isJuridica;
			public  bool IsJuridica
			{
				get
				{
					return this.isJuridica;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// Boolean inequality check. Toggling raises, and repeating the same value does
					// not.
					if (isJuridica != value)
					{
						this.isJuridica = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.IsJuridica);
					}
				}
			}
			#endregion

			#region [Cnpj]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string cnpj;
			public  string Cnpj
			{
				get
				{
					return this.cnpj;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(cnpj, value, global::System.StringComparison.Ordinal))
					{
						this.cnpj = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Cnpj);
					}
				}
			}
			#endregion

			#region [Cpf]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string cpf;
			public  string Cpf
			{
				get
				{
					return this.cpf;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(cpf, value, global::System.StringComparison.Ordinal))
					{
						this.cpf = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Cpf);
					}
				}
			}
			#endregion

			#region [Nome]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string nome;
			public  string Nome
			{
				get
				{
					return this.nome;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(nome, value, global::System.StringComparison.Ordinal))
					{
						this.nome = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Nome);
					}
				}
			}
			#endregion

			#region [NomeFantasia]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string nomeFantasia;
			public  string NomeFantasia
			{
				get
				{
					return this.nomeFantasia;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(nomeFantasia, value, global::System.StringComparison.Ordinal))
					{
						this.nomeFantasia = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.NomeFantasia);
					}
				}
			}
			#endregion
			#endregion

			#region INotifyPropertyChanged Members

			/// <summary>
			/// This event is raised when a property of this object is changed.
			/// </summary>
			[field: NonSerialized]
			[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the <see cref="PropertyChanged"/> event.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
			{
				var propertyChanged = PropertyChanged;
				if (propertyChanged != null)
				{
					propertyChanged(this, eventArgs);
				}
			}

			#endregion
		}

		/// <summary>
		/// Release record kept in the contract's Liberacoes list. Copia copies that list but shares
		/// these items, so editing a release through a copied contract edits the original's too.
		/// </summary>
		public class LiberacaoDTO : INotifyPropertyChanged
		{
			#region Constructors

			#endregion Constructors

			#region Properties

			#region [IdContrato]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int idContrato;
			public int IdContrato
			{
				get
				{
					return this.idContrato;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// Stored independently. Nothing ties it to the Id of the contract whose list
					// holds this item.
					if (idContrato != value)
					{
						this.idContrato = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.IdContrato);
					}
				}
			}
			#endregion

			#region [IdMovimentacaoFinanceira]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int idMovimentacaoFinanceira;
			public int IdMovimentacaoFinanceira
			{
				get
				{
					return this.idMovimentacaoFinanceira;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (idMovimentacaoFinanceira != value)
					{
						this.idMovimentacaoFinanceira = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.IdMovimentacaoFinanceira);
					}
				}
			}
			#endregion

			#region [Data]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			DateTime data;
			public DateTime Data
			{
				get
				{
					return this.data;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// Unlike DataDaContratacao, this date keeps its incoming Kind. DateTime.Equals
					// ignores Kind, so reassigning the same ticks with another Kind is silent and
					// the old Kind stays.
					if (!DateTime.Equals(data, value))
					{
						this.data = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Data);
					}
				}
			}
			#endregion

			#region [NomeDaContaCorrente]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string nomeDaContaCorrente;
			public string NomeDaContaCorrente
			{
				get
				{
					return this.nomeDaContaCorrente;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(nomeDaContaCorrente, value, global::System.StringComparison.Ordinal))
					{
						this.nomeDaContaCorrente = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.NomeDaContaCorrente);
					}
				}
			}
			#endregion

			#region [Valor]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			decimal valor;
			public decimal Valor
			{
				get
				{
					return this.valor;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// Numeric decimal equality, as elsewhere. Any amount is accepted, including
					// zero and negatives.
					if (!decimal.Equals(valor, value))
					{
						this.valor = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Valor);
					}
				}
			}
			#endregion
			#endregion

			#region INotifyPropertyChanged Members

			/// <summary>
			/// This event is raised when a property of this object is changed.
			/// </summary>
			[field: NonSerialized]
			[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the <see cref="PropertyChanged"/> event.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
			{
				var propertyChanged = PropertyChanged;
				if (propertyChanged != null)
				{
					propertyChanged(this, eventArgs);
				}
			}

			#endregion
		}

		/// <summary>
		/// Installment record. It is the only list item type here with its own Copia and Clona,
		/// which the contract's Copia uses to give each copied contract independent installments.
		/// </summary>
		public class ParcelaDTO : INotifyPropertyChanged
		{
			#region Constructors

			#endregion Constructors

			#region Properties

			#region [Id]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int id;
			public  int Id
			{
				get
				{
					return this.id;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (id != value)
					{
						this.id = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Id);
					}
				}
			}
			#endregion

			#region [IdContrato]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int idContrato;
			public  int IdContrato
			{
				get
				{
					return this.idContrato;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (idContrato != value)
					{
						this.idContrato = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.IdContrato);
					}
				}
			}
			#endregion

			#region [Sequencia]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int sequencia;
			public  int Sequencia
			{
				get
				{
					return this.sequencia;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (sequencia != value)
					{
						// Sequencia is not checked for uniqueness or order. The list keeps items
						// in the order they were added, whatever this number says.
						this.sequencia = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Sequencia);
					}
				}
			}
			#endregion

			#region [IsPagarAmortizacao]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			bool isPagarAmortizacao;
			/// <summary>
			/// Virtual, so a subclass can change how the flag is read or written. Clona still
			/// builds a plain ParcelaDTO, so a subclass instance clones to the base type and the
			/// override does not apply to the copy.
			/// </summary>
			public virtual bool IsPagarAmortizacao
			{
				get
				{
					return this.isPagarAmortizacao;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (isPagarAmortizacao != value)
					{
						this.isPagarAmortizacao = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.IsPagarAmortizacao);
					}
				}
			}
			#endregion

			#region [IsPagarJuros]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			bool isPagarJuros;
			public virtual bool IsPagarJuros
			{
				get
				{
					return this.isPagarJuros;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (isPagarJuros != value)
					{
						this.isPagarJuros = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.IsPagarJuros);
					}
				}
			}
			#endregion

			#region [DataDeVencimento]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			DateTime dataDeVencimento;
			public DateTime DataDeVencimento
			{
				get
				{
					return this.dataDeVencimento;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// The Kind is kept as given, as in the other dates outside the contract and
					// payable classes.
					if (!DateTime.Equals(dataDeVencimento, value))
					{
						this.dataDeVencimento = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.DataDeVencimento);
					}
				}
			}
			#endregion

			#region [DiasTranscorridos]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int diasTranscorridos;
			public  int DiasTranscorridos
			{
				get
				{
					return this.diasTranscorridos;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// A stored value only. It is not derived from DataDeVencimento or from any
					// other date in this class.
					if (diasTranscorridos != value)
					{
						this.diasTranscorridos = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.DiasTranscorridos);
					}
				}
			}
			#endregion

			#region [PercentagemDeJuros]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			decimal percentagemDeJuros;
			public  decimal PercentagemDeJuros
			{
				get
				{
					return this.percentagemDeJuros;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// Independent of the contract's rates and of ValorDosJuros. No setter here
					// recomputes one from another.
					if (!decimal.Equals(percentagemDeJuros, value))
					{
						this.percentagemDeJuros = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.PercentagemDeJuros);
					}
				}
			}
			#endregion

			#region [ValorDosJuros]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			decimal valorDosJuros;
			public  decimal ValorDosJuros
			{
				get
				{
					return this.valorDosJuros;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// ValorDosJuros and ValorDosJurosAPagar are separate fields. Neither setter
					// reads the other, so the two may differ.
					if (!decimal.Equals(valorDosJuros, value))
					{
						this.valorDosJuros = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.ValorDosJuros);
					}
				}
			}
			#endregion

			#region [ValorDosJurosAPagar]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			decimal valorDosJurosAPagar;
			public  decimal ValorDosJurosAPagar
			{
				get
				{
					return this.valorDosJurosAPagar;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!decimal.Equals(valorDosJurosAPagar, value))
					{
						this.valorDosJurosAPagar = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.ValorDosJurosAPagar);
					}
				}
			}
			#endregion

			#region [ValorDaAmortizacao]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			decimal valorDaAmortizacao;
			public  decimal ValorDaAmortizacao
			{
				get
				{
					return this.valorDaAmortizacao;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!decimal.Equals(valorDaAmortizacao, value))
					{
						this.valorDaAmortizacao = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.ValorDaAmortizacao);
					}
				}
			}
			#endregion

			#region [ValorDaPrestacao]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			decimal valorDaPrestacao;
			public  decimal ValorDaPrestacao
			{
				get
				{
					return this.valorDaPrestacao;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// ValorDaPrestacao is not computed from ValorDaAmortizacao and ValorDosJuros.
					// Each amount is whatever was assigned.
					if (!decimal.Equals(valorDaPrestacao, value))
					{
						this.valorDaPrestacao = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.ValorDaPrestacao);
					}
				}
			}
			#endregion

			#region [ValorDoSaldoDevedor]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			decimal valorDoSaldoDevedor;
			public  decimal ValorDoSaldoDevedor
			{
				get
				{
					return this.valorDoSaldoDevedor;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// Also assigned, not derived from earlier installments or from the contract's
					// SaldoAPagar.
					if (!decimal.Equals(valorDoSaldoDevedor, value))
					{
						this.valorDoSaldoDevedor = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.ValorDoSaldoDevedor);
					}
				}
			}
			#endregion
			#endregion

			/// <summary>
			/// Copia os dados de um objeto de origem para outro de destino.
			/// </summary>
			/// <param name="origem">A origem dos dados.</param>
			/// <param name="destino">O destino dos dados.</param>
			public static void Copia(ParcelaDTO origem, ParcelaDTO destino)
			{
				// Only the fields listed here are carried over.
				destino.DataDeVencimento = origem.DataDeVencimento;
				// Each assignment runs the destination's setter, so a destination with subscribers
				// gets one event per field that differs. When called from Clona, the fresh target
				// has no subscribers.
				destino.IsPagarAmortizacao = origem.IsPagarAmortizacao;
				destino.IsPagarJuros = origem.IsPagarJuros;
				destino.DiasTranscorridos = origem.DiasTranscorridos;
				// Id and IdContrato are copied unchanged, so a clone carries the same identifiers
				// as its source.
				destino.Id = origem.Id;
				destino.IdContrato = origem.IdContrato;
				destino.PercentagemDeJuros = origem.PercentagemDeJuros;
				destino.Sequencia = origem.Sequencia;
				destino.ValorDaAmortizacao = origem.ValorDaAmortizacao;
				destino.ValorDaPrestacao = origem.ValorDaPrestacao;
				destino.ValorDoSaldoDevedor = origem.ValorDoSaldoDevedor;
				destino.ValorDosJuros = origem.ValorDosJuros;
				destino.ValorDosJurosAPagar = origem.ValorDosJurosAPagar;
			}

			/// <summary>
			/// Clona um objeto.
			/// </summary>
			/// <returns>O objeto clonado.</returns>
			public ParcelaDTO Clona()
			{
				// A new default ParcelaDTO is filled by Copia. Every copied field is a value type,
				// so the clone shares no mutable state with its source.
				var t = new ContratoDeFinanciamentoDTO.ParcelaDTO();
				ParcelaDTO.Copia(this, t);
				return t;
			}

			#region INotifyPropertyChanged Members

			/// <summary>
			/// This event is raised when a property of this object is changed.
			/// </summary>
			[field: NonSerialized]
			[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the <see cref="PropertyChanged"/> event.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
			{
				var propertyChanged = PropertyChanged;
				if (propertyChanged != null)
				{
					propertyChanged(this, eventArgs);
				}
			}

			#endregion
		}

		/// <summary>
		/// Payable record in the contract's ContasAPagar list. It has no Copia or Clona, and the
		/// contract's Copia shares these objects between source and destination.
		/// </summary>
		public class ContaAPagarDTO : INotifyPropertyChanged
		{
			#region Constructors

			#endregion Constructors

			#region Properties

			#region [IdContrato]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int idContrato;
			public  int IdContrato
			{
				get
				{
					return this.idContrato;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (idContrato != value)
					{
						this.idContrato = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.IdContrato);
					}
				}
			}
			#endregion

			#region [IdContaAPagar]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int? idContaAPagar;
			public  int? IdContaAPagar
			{
				get
				{
					return this.idContaAPagar;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// int? comparison. Null means no IdContaAPagar is set, and switching between
					// null and 0 raises.
					if (!Nullable.Equals(idContaAPagar, value))
					{
						this.idContaAPagar = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.IdContaAPagar);
					}
				}
			}
			#endregion

			#region [DataVencimento]

			/// <summary>
			/// Like DataDaContratacao's field, this one has no DebuggerBrowsable(Never) attribute.
			/// </summary>
			DateTime? dataVencimento;
			public  DateTime? DataVencimento
			{
				get
				{
					return this.dataVencimento;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// The comparison runs before normalisation and ignores Kind. An equal tick
					// count counts as unchanged, so the stored Kind is not rewritten.
					if (!Nullable.Equals(dataVencimento, value))
					{
						// A present value is relabelled Utc without shifting its clock time, and
						// null stays null. Example: an Unspecified 08:30 is stored as 08:30 Utc.
						this.dataVencimento = 
	value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.DataVencimento);
					}
				}
			}
			#endregion

			#region [DataDoUltimoPagamento]

			DateTime? dataDoUltimoPagamento;
			public  DateTime? DataDoUltimoPagamento
			{
				get
				{
					return this.dataDoUltimoPagamento;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!Nullable.Equals(dataDoUltimoPagamento, value))
					{
						// Same normalisation as DataVencimento, written with an explicit DateTime?
						// construction, which gives the same result.
						this.dataDoUltimoPagamento = 
	value.HasValue ? new DateTime?(DateTime.SpecifyKind(value.Value, DateTimeKind.Utc)) : null;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.DataDoUltimoPagamento);
					}
				}
			}
			#endregion

			#region [ValorPrincipal]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			decimal valorPrincipal;
			public  decimal ValorPrincipal
			{
				get
				{
					return this.valorPrincipal;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// ValorPrincipal, ValorAcrescimosEDescontos and ValorTotal are stored
					// independently. Setting the first two does not update ValorTotal, and no sum
					// check runs.
					if (!decimal.Equals(valorPrincipal, value))
					{
						this.valorPrincipal = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.ValorPrincipal);
					}
				}
			}
			#endregion

			#region [ValorAcrescimosEDescontos]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			decimal valorAcrescimosEDescontos;
			public  decimal ValorAcrescimosEDescontos
			{
				get
				{
					return this.valorAcrescimosEDescontos;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!decimal.Equals(valorAcrescimosEDescontos, value))
					{
						this.valorAcrescimosEDescontos = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.ValorAcrescimosEDescontos);
					}
				}
			}
			#endregion

			#region [ValorTotal]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			decimal valorTotal;
			public  decimal ValorTotal
			{
				get
				{
					return this.valorTotal;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!decimal.Equals(valorTotal, value))
					{
						this.valorTotal = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.ValorTotal);
					}
				}
			}
			#endregion

			#region [ValorPrincipalPago]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			decimal valorPrincipalPago;
			public  decimal ValorPrincipalPago
			{
				get
				{
					return this.valorPrincipalPago;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// Paid amounts are not compared with amounts due. A paid value larger than
					// ValorTotal is stored as given.
					if (!decimal.Equals(valorPrincipalPago, value))
					{
						this.valorPrincipalPago = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.ValorPrincipalPago);
					}
				}
			}
			#endregion

			#region [ValorTotalPago]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			decimal valorTotalPago;
			public  decimal ValorTotalPago
			{
				get
				{
					return this.valorTotalPago;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!decimal.Equals(valorTotalPago, value))
					{
						this.valorTotalPago = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.ValorTotalPago);
					}
				}
			}
			#endregion
			#endregion

			#region INotifyPropertyChanged Members

			/// <summary>
			/// This event is raised when a property of this object is changed.
			/// </summary>
			[field: NonSerialized]
			[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the <see cref="PropertyChanged"/> event.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
			{
				var propertyChanged = PropertyChanged;
				if (propertyChanged != null)
				{
					propertyChanged(this, eventArgs);
				}
			}

			#endregion
		}

		/// <summary>
		/// Ledger account referenced three times by the contract. Its Copia and Clona carry all
		/// four fields, which are ints or immutable strings, so a clone shares nothing mutable with
		/// its source.
		/// </summary>
		public class ContaContabilDTO : INotifyPropertyChanged
		{
			#region Constructors

			#endregion Constructors

			#region Properties

			#region [Id]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int id;
			public  int Id
			{
				get
				{
					return this.id;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (id != value)
					{
						this.id = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Id);
					}
				}
			}
			#endregion

			#region [CodigoReduzido]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int codigoReduzido;
			public  int CodigoReduzido
			{
				get
				{
					return this.codigoReduzido;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (codigoReduzido != value)
					{
						this.codigoReduzido = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.CodigoReduzido);
					}
				}
			}
			#endregion

			#region [Classificacao]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string classificacao;
			public  string Classificacao
			{
				get
				{
					return this.classificacao;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(classificacao, value, global::System.StringComparison.Ordinal))
					{
						this.classificacao = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Classificacao);
					}
				}
			}
			#endregion

			#region [Nome]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string nome;
			public  string Nome
			{
				get
				{
					return this.nome;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(nome, value, global::System.StringComparison.Ordinal))
					{
						this.nome = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Nome);
					}
				}
			}
			#endregion
			#endregion

			/// <summary>
			/// Copia os dados de um objeto de origem para outro de destino.
			/// </summary>
			/// <param name="origem">A origem dos dados.</param>
			/// <param name="destino">O destino dos dados.</param>
			public static void Copia(ContratoDeFinanciamentoDTO.ContaContabilDTO origem, ContratoDeFinanciamentoDTO.ContaContabilDTO destino)
			{
				// Four setter calls, each raising on destino if its value differs. Both origem and
				// destino must be non-null.
				destino.Classificacao = origem.Classificacao;
				destino.CodigoReduzido = origem.CodigoReduzido;
				destino.Id = origem.Id;
				destino.Nome = origem.Nome;
			}

			/// <summary>
			/// Clona um objeto.
			/// </summary>
			/// <returns>O objeto clonado.</returns>
			public ContratoDeFinanciamentoDTO.ContaContabilDTO Clona()
			{
				// Used by the contract's Copia for ContaCredito and ContaDebitoCapital. Calling it
				// through a null account reference throws before the method runs.
				var t = new ContratoDeFinanciamentoDTO.ContaContabilDTO();
				ContratoDeFinanciamentoDTO.ContaContabilDTO.Copia(this, t);
				return t;
			}

			#region INotifyPropertyChanged Members

			/// <summary>
			/// This event is raised when a property of this object is changed.
			/// </summary>
			[field: NonSerialized]
			[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the <see cref="PropertyChanged"/> event.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
			{
				var propertyChanged = PropertyChanged;
				if (propertyChanged != null)
				{
					propertyChanged(this, eventArgs);
				}
			}

			#endregion
		}

		/// <summary>
		/// Last-update record with a nullable timestamp and a name. The contract's Copia shares
		/// this object instead of copying it.
		/// </summary>
		public class LogDTO : INotifyPropertyChanged
		{
			#region Constructors

			#endregion Constructors

			#region Properties

			#region [DataEHora]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			DateTime? dataEHora;
			public  DateTime? DataEHora
			{
				get
				{
					return this.dataEHora;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// DataEHora keeps its incoming Kind. A null and a value compare as different,
					// and two nulls as equal.
					if (!Nullable.Equals(dataEHora, value))
					{
						this.dataEHora = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.DataEHora);
					}
				}
			}
			#endregion

			#region [NomeDoUsuario]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string nomeDoUsuario;
			public  string NomeDoUsuario
			{
				get
				{
					return this.nomeDoUsuario;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(nomeDoUsuario, value, global::System.StringComparison.Ordinal))
					{
						this.nomeDoUsuario = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.NomeDoUsuario);
					}
				}
			}
			#endregion
			#endregion

			#region INotifyPropertyChanged Members

			/// <summary>
			/// This event is raised when a property of this object is changed.
			/// </summary>
			[field: NonSerialized]
			[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the <see cref="PropertyChanged"/> event.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
			{
				var propertyChanged = PropertyChanged;
				if (propertyChanged != null)
				{
					propertyChanged(this, eventArgs);
				}
			}

			#endregion
		}

		/// <summary>
		/// Attachment data in the contract's Anexos list. Copia copies that list but keeps these
		/// objects shared.
		/// </summary>
		public class AnexoDTO : INotifyPropertyChanged
		{
			#region Constructors

			#endregion Constructors

			#region Properties

			#region [Id]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int id;
			public  int Id
			{
				get
				{
					return this.id;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (id != value)
					{
						this.id = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Id);
					}
				}
			}
			#endregion

			#region [IdOrigem]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int? idOrigem;
			public  int? IdOrigem
			{
				get
				{
					return this.idOrigem;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!Nullable.Equals(idOrigem, value))
					{
						this.idOrigem = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.IdOrigem);
					}
				}
			}
			#endregion

			#region [Nome]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string nome;
			public  string Nome
			{
				get
				{
					return this.nome;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(nome, value, global::System.StringComparison.Ordinal))
					{
						this.nome = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Nome);
					}
				}
			}
			#endregion

			#region [Extensao]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string extensao;
			public  string Extensao
			{
				get
				{
					return this.extensao;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(extensao, value, global::System.StringComparison.Ordinal))
					{
						this.extensao = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Extensao);
					}
				}
			}
			#endregion

			#region [Tamanho]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int tamanho;
			public  int Tamanho
			{
				get
				{
					return this.tamanho;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// Accepts any int, including zero and negatives. The value is stored as given
					// and not computed here.
					if (tamanho != value)
					{
						this.tamanho = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Tamanho);
					}
				}
			}
			#endregion

			#region [ArquivadoEm]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			DateTime arquivadoEm;
			public  DateTime ArquivadoEm
			{
				get
				{
					return this.arquivadoEm;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					// ArquivadoEm is a non-nullable DateTime, so an unset attachment reports
					// default(DateTime) rather than null. Its Kind is kept as given.
					if (!DateTime.Equals(arquivadoEm, value))
					{
						this.arquivadoEm = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.ArquivadoEm);
					}
				}
			}
			#endregion

			#region [NomeDoUsuario]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string nomeDoUsuario;
			public  string NomeDoUsuario
			{
				get
				{
					return this.nomeDoUsuario;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(nomeDoUsuario, value, global::System.StringComparison.Ordinal))
					{
						this.nomeDoUsuario = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.NomeDoUsuario);
					}
				}
			}
			#endregion
			#endregion

			#region INotifyPropertyChanged Members

			/// <summary>
			/// This event is raised when a property of this object is changed.
			/// </summary>
			[field: NonSerialized]
			[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the <see cref="PropertyChanged"/> event.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
			{
				var propertyChanged = PropertyChanged;
				if (propertyChanged != null)
				{
					propertyChanged(this, eventArgs);
				}
			}

			#endregion
		}

		/// <summary>
		/// Category reference with a nullable Id. The contract's Copia checks the whole object for
		/// null and, when one is present, copies Id and Nome into a new instance.
		/// </summary>
		public class CategoriaDTO : INotifyPropertyChanged
		{
			#region Constructors

			#endregion Constructors

			#region Properties

			#region [Id]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int? id;
			public  int? Id
			{
				get
				{
					return this.id;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!Nullable.Equals(id, value))
					{
						this.id = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Id);
					}
				}
			}
			#endregion

			#region [Nome]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string nome;
			public  string Nome
			{
				get
				{
					return this.nome;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(nome, value, global::System.StringComparison.Ordinal))
					{
						this.nome = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Nome);
					}
				}
			}
			#endregion
			#endregion

			#region INotifyPropertyChanged Members

			/// <summary>
			/// This event is raised when a property of this object is changed.
			/// </summary>
			[field: NonSerialized]
			[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the <see cref="PropertyChanged"/> event.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
			{
				var propertyChanged = PropertyChanged;
				if (propertyChanged != null)
				{
					propertyChanged(this, eventArgs);
				}
			}

			#endregion
		}

		/// <summary>
		/// Property reference with Id, Matricula and Nome. The contract's Copia copies all three
		/// into a fresh instance when the source has one.
		/// </summary>
		public class ImovelDTO : INotifyPropertyChanged
		{
			#region Constructors

			#endregion Constructors

			#region Properties

			#region [Id]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			int id;
			public  int Id
			{
				get
				{
					return this.id;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (id != value)
					{
						this.id = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Id);
					}
				}
			}
			#endregion

			#region [Matricula]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string matricula;
			public  string Matricula
			{
				get
				{
					return this.matricula;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(matricula, value, global::System.StringComparison.Ordinal))
					{
						this.matricula = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Matricula);
					}
				}
			}
			#endregion

			#region [Nome]

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			string nome;
			public  string Nome
			{
				get
				{
					return this.nome;
				}

				[global::System.Diagnostics.DebuggerNonUserCode]
				set
				{
					if (!string.Equals(nome, value, global::System.StringComparison.Ordinal))
					{
						this.nome = value;
						this.RaisePropertyChanged(PropertyChangedEventArgsCache.Nome);
					}
				}
			}
			#endregion
			#endregion

			#region INotifyPropertyChanged Members

			/// <summary>
			/// This event is raised when a property of this object is changed.
			/// </summary>
			[field: NonSerialized]
			[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Raises the <see cref="PropertyChanged"/> event.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
			{
				var propertyChanged = PropertyChanged;
				if (propertyChanged != null)
				{
					propertyChanged(this, eventArgs);
				}
			}

			#endregion
		}
		#region INotifyPropertyChanged Members

		/// <summary>
		/// This event is raised when a property of this object is changed.
		/// </summary>
		[field: NonSerialized]
		[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCode, global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
		protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
		{
			// Raised only by the contract's own setters. Changes inside nested objects or list
			// items go through their own RaisePropertyChanged and never reach this event. The
			// local copy keeps the null check valid if a handler is removed concurrently.
			var propertyChanged = PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, eventArgs);
			}
		}

		#endregion
	}
}
