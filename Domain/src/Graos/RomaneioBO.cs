/*
 * Stores one record with origin and destination weights, dates, freight amounts, vehicle, document
 * and test data. Each value sits behind a setter that returns early on an equal value and
 * otherwise stores it and calls OnPropertyValueChanged with the matching PropertyNames key. Three
 * ids, IdAnoAgricola, IdItemDeEstoque and IdLote, are paired with cached objects that the extended
 * properties fetch from repositorio on first read. Each of those id setters clears its cache and
 * notifies both names, so the next read fetches for the new id. No setter validates a value or
 * derives one field from another, and repositorio has to be set before any extended read that
 * reaches a query.
 */
using System;
using Infra;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
namespace Domain.Graos
{
	public partial class RomaneioBO : BasicBO
	{
		/// <summary>
		/// Backing ids for the linked year, item and lot. Their setters also invalidate the
		/// matching cached objects declared below.
		/// </summary>
		private int idAnoAgricola;
		/// <summary>
		/// Starts at 0, as a plain int, and the ItemDeEstoque getter queries with whatever value is
		/// held, so reading the item before this id is assigned looks up id 0.
		/// </summary>
		private int idItemDeEstoque;
		/// <summary>
		/// Nullable, and null here is the only case in which Lote returns null without asking the
		/// repository.
		/// </summary>
		private int? idLote;
		/// <summary>
		/// Lazily filled caches for the extended properties; null means not loaded yet. For the
		/// lot, null is also the value while IdLote is null.
		/// </summary>
		private AnoAgricolaBO anoAgricola;
		private ItemDeEstoqueBO itemDeEstoque;
		/// <summary>
		/// Because lote is also null while idLote is null, a null cache alone cannot tell "no lot"
		/// from "not loaded yet". The Lote getter therefore tests idLote after the cache to
		/// separate the two.
		/// </summary>
		private LoteDeEstoqueBO lote;

		#region Atributos

		/// <summary>
		/// Every backing field is hidden from the debugger, so the debugger shows the public
		/// properties instead of listing each value twice.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int id;
		/// <summary>
		/// The setter stores the array it is given and the getter returns that same array. A caller
		/// that edits the bytes in place changes this record's value without any notification.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private byte[] timeStamp;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string safra;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string finalidade;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string tipoDeOrigem;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? numeroRomaneioOrigem;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? numeroRomaneioDestino;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string numeroNotaFiscalOrigem;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string numeroNotaFiscalDestino;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime dataDaSaida;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime dataDaEntrada;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? idLocalOrigem;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? idLocalDestino;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string nomeDoLocalDeDestino;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? idFazenda;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? idLavoura;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private decimal precoDePauta;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? idCliente;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string placaDoVeiculo1;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string placaDoVeiculo2;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string nomeDoMotorista;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? idTabelaDeClassificacao;
		/// <summary>
		/// Plain int, so it defaults to 0 until assigned, and a record with no weighing holds 0
		/// here, not a missing value.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int pesoBrutoOrigem;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int pesoBrutoDestino;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int taraOrigem;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int taraDestino;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int pesoLiquidoOrigem;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int pesoLiquidoDestino;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int pesoDescontadoNaOrigem;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int pesoDescontadoNoDestino;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int pesoLiquidoFinalOrigem;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int pesoLiquidoFinalDestino;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int idUsuario;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime dataEHora;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string observacoes;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? idContrato;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? idTransportadora;
		/// <summary>
		/// Stored as given, and the freight amounts further down are separate fields that this
		/// class does not recompute when this rate or a base weight changes.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private decimal fretePorTonelada;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string formaDeCalculoFrete;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int pesoBaseFrete;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int pesoBaseDescontoFrete;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private decimal valorBrutoFrete;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private decimal valorDescontoFrete;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private decimal valorLiquidoFrete;
		/// <summary>
		/// The only nullable date in the record. DataDaSaida, DataDaEntrada and DataEHora are plain
		/// DateTime and read as DateTime.MinValue until assigned.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private DateTime? dataFechamentoFrete;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? idContaAPagarFrete;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private decimal precoReferenciaDescontoFrete;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string numeroDoConhecimento;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string serieDoConhecimento;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? idProdutor;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string inscricaoEstadual;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool dispensaFatura;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string metodoDePesagem;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private decimal alturaParaCubagem;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private decimal larguraParaCubagem;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private decimal comprimentoParaCubagem;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool contabilizarFreteSeHouver;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? idAutorizacaoDePagamentoDoFrete;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? idPesagem;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? idDeterminacaoDeUmidade;
		/// <summary>
		/// Nullable like pmsSeco, so each can be absent on its own; nothing here requires both or
		/// neither.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? pmsUmido;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int? pmsSeco;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool declarouSojaIntacta;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string numeroTesteSojaIntacta;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool testeSojaIntactaPositivo;

		#endregion

		#region Propriedades

		/// <summary>
		/// Every setter follows the same rule: a value equal to the current one returns early
		/// without a notification, so only real changes are reported through OnPropertyValueChanged
		/// with the matching PropertyNames key.
		/// </summary>
		public override int Id
		{
			get { return this.id; }
			set
			{
				if (this.id == value)
					return;
				this.id = value;
				// The key goes through the same notification path as the data fields, so a change
				// of Id reaches listeners like any other edit.
				this.OnPropertyValueChanged(PropertyNames.Id);
			}
		}

		public override byte[] TimeStamp
		{
			get { return this.timeStamp; }
			set
			{
				// object.Equals on arrays compares references, so a new array holding the same
				// bytes still counts as a change and raises a notification; only the same instance
				// or null over null is skipped.
				if (object.Equals(this.timeStamp, value))
					return;
				this.timeStamp = value;
				// Reached for null over a non-null array, for the reverse, and for any different
				// array instance, including one holding identical bytes.
				this.OnPropertyValueChanged(PropertyNames.TimeStamp);
			}
		}

		public int IdAnoAgricola
		{
			get
			{
				return idAnoAgricola;
			}
			set
			{
				// Because the field defaults to 0, assigning 0 to a fresh record is a no-op. It
				// neither notifies nor touches the cache.
				if (idAnoAgricola == value)
					return;
				// Two notifications go out for one change, the navigation property first and then
				// the id, so listeners bound to either name refresh. The cached year is cleared
				// before both fire, so a listener that reads AnoAgricola while being notified gets
				// the new year; it is cleared before the store, as PropertyChanged.Fody raises the
				// notices right after it.
				anoAgricola = null;
				idAnoAgricola = value;
				this.OnPropertyValueChanged(PropertyNames.AnoAgricola);
				// After both notices the cache is empty. A listener that reads AnoAgricola in
				// response triggers a repository query for the new id, which may throw if that
				// year does not exist.
				this.OnPropertyValueChanged(PropertyNames.IdAnoAgricola);
			}
		}

		public string Safra
		{
			get { return this.safra; }
			set
			{
				// Strings are compared ordinally, so a change in letter case alone counts as a
				// change. Null and the empty string differ, so switching between them also
				// notifies.
				if (string.Equals(this.safra, value, StringComparison.Ordinal))
					return;
				this.safra = value;
				this.OnPropertyValueChanged(PropertyNames.Safra);
			}
		}

		public int IdItemDeEstoque
		{
			get
			{
				// Returns the stored id even when the cached ItemDeEstoque has not been loaded, so
				// reading the id never causes a query.
				return idItemDeEstoque;
			}
			set
			{
				if (idItemDeEstoque == value)
					return;
				// Same order as IdAnoAgricola: the cached item is dropped before the store and so
				// before ItemDeEstoque and IdItemDeEstoque are notified.
				itemDeEstoque = null;
				idItemDeEstoque = value;
				this.OnPropertyValueChanged(PropertyNames.ItemDeEstoque);
				// A listener that reads ItemDeEstoque in response to these notices runs the lookup
				// at once for the new id, and that lookup throws if no item matches.
				this.OnPropertyValueChanged(PropertyNames.IdItemDeEstoque);
			}
		}

		public int? IdLote
		{
			get
			{
				return idLote;
			}
			set
			{
				// Nullable<int>.Equals treats two nulls as equal, so setting null over null sends
				// no notification and keeps the cached lot.
				if (this.idLote.Equals(value))
					return;
				// Lote is notified along with IdLote; as for IdAnoAgricola, the cached lot is dropped
				// before the store and so before both notifications.
				lote = null;
				idLote = value;
				this.OnPropertyValueChanged(PropertyNames.Lote);
				// Going from 7 to null also sends both notices. After that Lote returns null
				// without a query, because the cache was cleared above.
				this.OnPropertyValueChanged(PropertyNames.IdLote);
			}
		}

		public string Finalidade
		{
			get { return this.finalidade; }
			set
			{
				if (string.Equals(this.finalidade, value, StringComparison.Ordinal))
					return;
				this.finalidade = value;
				this.OnPropertyValueChanged(PropertyNames.Finalidade);
			}
		}

		public string TipoDeOrigem
		{
			get { return this.tipoDeOrigem; }
			set
			{
				if (string.Equals(this.tipoDeOrigem, value, StringComparison.Ordinal))
					return;
				this.tipoDeOrigem = value;
				this.OnPropertyValueChanged(PropertyNames.TipoDeOrigem);
			}
		}

		public int? NumeroRomaneioOrigem
		{
			get { return this.numeroRomaneioOrigem; }
			set
			{
				// Worked case: with the field null and value 5, Equals is false, so 5 is stored
				// and a notice goes out. Setting 5 again then returns early.
				if (this.numeroRomaneioOrigem.Equals(value))
					return;
				this.numeroRomaneioOrigem = value;
				this.OnPropertyValueChanged(PropertyNames.NumeroRomaneioOrigem);
			}
		}

		public int? NumeroRomaneioDestino
		{
			get { return this.numeroRomaneioDestino; }
			set
			{
				if (this.numeroRomaneioDestino.Equals(value))
					return;
				this.numeroRomaneioDestino = value;
				this.OnPropertyValueChanged(PropertyNames.NumeroRomaneioDestino);
			}
		}

		public string NumeroNotaFiscalOrigem
		{
			get { return this.numeroNotaFiscalOrigem; }
			set
			{
				if (string.Equals(this.numeroNotaFiscalOrigem, value, StringComparison.Ordinal))
					return;
				// No format or length check: the string is stored exactly as passed, including
				// null, an empty string or surrounding spaces.
				this.numeroNotaFiscalOrigem = value;
				this.OnPropertyValueChanged(PropertyNames.NumeroNotaFiscalOrigem);
			}
		}

		public string NumeroNotaFiscalDestino
		{
			get { return this.numeroNotaFiscalDestino; }
			set
			{
				if (string.Equals(this.numeroNotaFiscalDestino, value, StringComparison.Ordinal))
					return;
				this.numeroNotaFiscalDestino = value;
				this.OnPropertyValueChanged(PropertyNames.NumeroNotaFiscalDestino);
			}
		}

		public DateTime DataDaSaida
		{
			get { return this.dataDaSaida; }
			set
			{
				// DateTime.Equals compares ticks only and ignores Kind, so the same instant moved
				// between Local and Utc with equal ticks is not reported.
				if (this.dataDaSaida.Equals(value))
					return;
				this.dataDaSaida = value;
				this.OnPropertyValueChanged(PropertyNames.DataDaSaida);
			}
		}

		/// <summary>
		/// No rule keeps the entry date after the exit date. Either can be set alone and in any
		/// order, and each notifies only its own name.
		/// </summary>
		public DateTime DataDaEntrada
		{
			get { return this.dataDaEntrada; }
			set
			{
				if (this.dataDaEntrada.Equals(value))
					return;
				this.dataDaEntrada = value;
				this.OnPropertyValueChanged(PropertyNames.DataDaEntrada);
			}
		}

		/// <summary>
		/// A plain id with no cached object, unlike IdAnoAgricola. Changing it notifies only
		/// IdLocalOrigem and clears nothing.
		/// </summary>
		public int? IdLocalOrigem
		{
			get { return this.idLocalOrigem; }
			set
			{
				if (this.idLocalOrigem.Equals(value))
					return;
				this.idLocalOrigem = value;
				this.OnPropertyValueChanged(PropertyNames.IdLocalOrigem);
			}
		}

		public int? IdLocalDestino
		{
			get { return this.idLocalDestino; }
			set
			{
				if (this.idLocalDestino.Equals(value))
					return;
				this.idLocalDestino = value;
				this.OnPropertyValueChanged(PropertyNames.IdLocalDestino);
			}
		}

		/// <summary>
		/// Kept separately from IdLocalDestino. Changing that id neither clears nor refreshes this
		/// name, so the two can disagree until both are set.
		/// </summary>
		public string NomeDoLocalDeDestino
		{
			get { return this.nomeDoLocalDeDestino; }
			set
			{
				if (string.Equals(this.nomeDoLocalDeDestino, value, StringComparison.Ordinal))
					return;
				this.nomeDoLocalDeDestino = value;
				this.OnPropertyValueChanged(PropertyNames.NomeDoLocalDeDestino);
			}
		}

		/// <summary>
		/// IdFazenda and IdLavoura are independent nullable ids. Nothing here checks that one
		/// belongs to the other or that either is set when the other is.
		/// </summary>
		public int? IdFazenda
		{
			get { return this.idFazenda; }
			set
			{
				if (this.idFazenda.Equals(value))
					return;
				this.idFazenda = value;
				this.OnPropertyValueChanged(PropertyNames.IdFazenda);
			}
		}

		public int? IdLavoura
		{
			get { return this.idLavoura; }
			set
			{
				if (this.idLavoura.Equals(value))
					return;
				this.idLavoura = value;
				this.OnPropertyValueChanged(PropertyNames.IdLavoura);
			}
		}

		public decimal PrecoDePauta
		{
			get { return this.precoDePauta; }
			set
			{
				// decimal.Equals compares numeric value, so 1.0m over 1.00m is not a change. The
				// stored scale then stays as before.
				if (this.precoDePauta.Equals(value))
					return;
				this.precoDePauta = value;
				this.OnPropertyValueChanged(PropertyNames.PrecoDePauta);
			}
		}

		public int? IdCliente
		{
			get { return this.idCliente; }
			set
			{
				if (this.idCliente.Equals(value))
					return;
				this.idCliente = value;
				this.OnPropertyValueChanged(PropertyNames.IdCliente);
			}
		}

		/// <summary>
		/// The plate is stored as typed. Since the comparison is ordinal, "abc1234" over "ABC1234"
		/// counts as a change and notifies.
		/// </summary>
		public string PlacaDoVeiculo1
		{
			get { return this.placaDoVeiculo1; }
			set
			{
				if (string.Equals(this.placaDoVeiculo1, value, StringComparison.Ordinal))
					return;
				this.placaDoVeiculo1 = value;
				this.OnPropertyValueChanged(PropertyNames.PlacaDoVeiculo1);
			}
		}

		public string PlacaDoVeiculo2
		{
			get { return this.placaDoVeiculo2; }
			set
			{
				if (string.Equals(this.placaDoVeiculo2, value, StringComparison.Ordinal))
					return;
				this.placaDoVeiculo2 = value;
				this.OnPropertyValueChanged(PropertyNames.PlacaDoVeiculo2);
			}
		}

		public string NomeDoMotorista
		{
			get { return this.nomeDoMotorista; }
			set
			{
				if (string.Equals(this.nomeDoMotorista, value, StringComparison.Ordinal))
					return;
				this.nomeDoMotorista = value;
				this.OnPropertyValueChanged(PropertyNames.NomeDoMotorista);
			}
		}

		/// <summary>
		/// Only the id is held; no classification object is loaded or cached for it here.
		/// </summary>
		public int? IdTabelaDeClassificacao
		{
			get { return this.idTabelaDeClassificacao; }
			set
			{
				if (this.idTabelaDeClassificacao.Equals(value))
					return;
				this.idTabelaDeClassificacao = value;
				this.OnPropertyValueChanged(PropertyNames.IdTabelaDeClassificacao);
			}
		}

		/// <summary>
		/// Weights are plain ints with no check on sign or on how bruto, tara and liquido relate;
		/// any consistency between them has to be kept by whoever sets them.
		/// </summary>
		public int PesoBrutoOrigem
		{
			get { return this.pesoBrutoOrigem; }
			set
			{
				if (this.pesoBrutoOrigem == value)
					return;
				this.pesoBrutoOrigem = value;
				this.OnPropertyValueChanged(PropertyNames.PesoBrutoOrigem);
			}
		}

		/// <summary>
		/// Each destination weight mirrors its origin counterpart as a separate field. Setting one
		/// side never copies into or compares with the other.
		/// </summary>
		public int PesoBrutoDestino
		{
			get { return this.pesoBrutoDestino; }
			set
			{
				if (this.pesoBrutoDestino == value)
					return;
				this.pesoBrutoDestino = value;
				this.OnPropertyValueChanged(PropertyNames.PesoBrutoDestino);
			}
		}

		public int TaraOrigem
		{
			get { return this.taraOrigem; }
			set
			{
				if (this.taraOrigem == value)
					return;
				this.taraOrigem = value;
				this.OnPropertyValueChanged(PropertyNames.TaraOrigem);
			}
		}

		public int TaraDestino
		{
			get { return this.taraDestino; }
			set
			{
				if (this.taraDestino == value)
					return;
				this.taraDestino = value;
				this.OnPropertyValueChanged(PropertyNames.TaraDestino);
			}
		}

		/// <summary>
		/// Not computed from bruto and tara. For example, PesoBrutoOrigem 30000 and TaraOrigem
		/// 12000 leave this field at whatever was last assigned, not 18000, until a caller sets it.
		/// </summary>
		public int PesoLiquidoOrigem
		{
			get { return this.pesoLiquidoOrigem; }
			set
			{
				if (this.pesoLiquidoOrigem == value)
					return;
				this.pesoLiquidoOrigem = value;
				this.OnPropertyValueChanged(PropertyNames.PesoLiquidoOrigem);
			}
		}

		public int PesoLiquidoDestino
		{
			get { return this.pesoLiquidoDestino; }
			set
			{
				if (this.pesoLiquidoDestino == value)
					return;
				this.pesoLiquidoDestino = value;
				this.OnPropertyValueChanged(PropertyNames.PesoLiquidoDestino);
			}
		}

		/// <summary>
		/// Held apart from the net weights. Subtracting it is not done here, so with liquido 18000
		/// and descontado 500 the final net stays as assigned rather than becoming 17500.
		/// </summary>
		public int PesoDescontadoNaOrigem
		{
			get { return this.pesoDescontadoNaOrigem; }
			set
			{
				if (this.pesoDescontadoNaOrigem == value)
					return;
				this.pesoDescontadoNaOrigem = value;
				this.OnPropertyValueChanged(PropertyNames.PesoDescontadoNaOrigem);
			}
		}

		public int PesoDescontadoNoDestino
		{
			get { return this.pesoDescontadoNoDestino; }
			set
			{
				if (this.pesoDescontadoNoDestino == value)
					return;
				this.pesoDescontadoNoDestino = value;
				this.OnPropertyValueChanged(PropertyNames.PesoDescontadoNoDestino);
			}
		}

		public int PesoLiquidoFinalOrigem
		{
			get { return this.pesoLiquidoFinalOrigem; }
			set
			{
				if (this.pesoLiquidoFinalOrigem == value)
					return;
				this.pesoLiquidoFinalOrigem = value;
				this.OnPropertyValueChanged(PropertyNames.PesoLiquidoFinalOrigem);
			}
		}

		/// <summary>
		/// Like its origin counterpart, this is only stored. Changing any destination weight above
		/// does not update it.
		/// </summary>
		public int PesoLiquidoFinalDestino
		{
			get { return this.pesoLiquidoFinalDestino; }
			set
			{
				if (this.pesoLiquidoFinalDestino == value)
					return;
				this.pesoLiquidoFinalDestino = value;
				this.OnPropertyValueChanged(PropertyNames.PesoLiquidoFinalDestino);
			}
		}

		public int IdUsuario
		{
			get { return this.idUsuario; }
			set
			{
				if (this.idUsuario == value)
					return;
				this.idUsuario = value;
				this.OnPropertyValueChanged(PropertyNames.IdUsuario);
			}
		}

		/// <summary>
		/// Not stamped automatically when other fields change. It moves only when assigned, so it
		/// records whatever moment the caller last supplied.
		/// </summary>
		public DateTime DataEHora
		{
			get { return this.dataEHora; }
			set
			{
				if (this.dataEHora.Equals(value))
					return;
				this.dataEHora = value;
				this.OnPropertyValueChanged(PropertyNames.DataEHora);
			}
		}

		public string Observacoes
		{
			get { return this.observacoes; }
			set
			{
				if (string.Equals(this.observacoes, value, StringComparison.Ordinal))
					return;
				this.observacoes = value;
				this.OnPropertyValueChanged(PropertyNames.Observacoes);
			}
		}

		public int? IdContrato
		{
			get { return this.idContrato; }
			set
			{
				if (this.idContrato.Equals(value))
					return;
				this.idContrato = value;
				this.OnPropertyValueChanged(PropertyNames.IdContrato);
			}
		}

		public int? IdTransportadora
		{
			get { return this.idTransportadora; }
			set
			{
				if (this.idTransportadora.Equals(value))
					return;
				this.idTransportadora = value;
				this.OnPropertyValueChanged(PropertyNames.IdTransportadora);
			}
		}

		/// <summary>
		/// A change here notifies only FretePorTonelada. ValorBrutoFrete, ValorDescontoFrete and
		/// ValorLiquidoFrete keep their old values until set on their own.
		/// </summary>
		public decimal FretePorTonelada
		{
			get { return this.fretePorTonelada; }
			set
			{
				if (this.fretePorTonelada.Equals(value))
					return;
				this.fretePorTonelada = value;
				this.OnPropertyValueChanged(PropertyNames.FretePorTonelada);
			}
		}

		/// <summary>
		/// Any string is accepted, and no list of allowed calculation modes is checked in this
		/// class.
		/// </summary>
		public string FormaDeCalculoFrete
		{
			get { return this.formaDeCalculoFrete; }
			set
			{
				if (string.Equals(this.formaDeCalculoFrete, value, StringComparison.Ordinal))
					return;
				this.formaDeCalculoFrete = value;
				this.OnPropertyValueChanged(PropertyNames.FormaDeCalculoFrete);
			}
		}

		public int PesoBaseFrete
		{
			get { return this.pesoBaseFrete; }
			set
			{
				if (this.pesoBaseFrete == value)
					return;
				this.pesoBaseFrete = value;
				this.OnPropertyValueChanged(PropertyNames.PesoBaseFrete);
			}
		}

		/// <summary>
		/// A second base weight, next to PesoBaseFrete, with no relation to it enforced here;
		/// either can exceed the other.
		/// </summary>
		public int PesoBaseDescontoFrete
		{
			get { return this.pesoBaseDescontoFrete; }
			set
			{
				if (this.pesoBaseDescontoFrete == value)
					return;
				this.pesoBaseDescontoFrete = value;
				this.OnPropertyValueChanged(PropertyNames.PesoBaseDescontoFrete);
			}
		}

		public decimal ValorBrutoFrete
		{
			get { return this.valorBrutoFrete; }
			set
			{
				if (this.valorBrutoFrete.Equals(value))
					return;
				this.valorBrutoFrete = value;
				this.OnPropertyValueChanged(PropertyNames.ValorBrutoFrete);
			}
		}

		public decimal ValorDescontoFrete
		{
			get { return this.valorDescontoFrete; }
			set
			{
				if (this.valorDescontoFrete.Equals(value))
					return;
				this.valorDescontoFrete = value;
				this.OnPropertyValueChanged(PropertyNames.ValorDescontoFrete);
			}
		}

		/// <summary>
		/// Not derived from bruto minus desconto. With ValorBrutoFrete 1000 and ValorDescontoFrete
		/// 100 this field stays as last set rather than 900.
		/// </summary>
		public decimal ValorLiquidoFrete
		{
			get { return this.valorLiquidoFrete; }
			set
			{
				if (this.valorLiquidoFrete.Equals(value))
					return;
				this.valorLiquidoFrete = value;
				this.OnPropertyValueChanged(PropertyNames.ValorLiquidoFrete);
			}
		}

		public DateTime? DataFechamentoFrete
		{
			get { return this.dataFechamentoFrete; }
			set
			{
				// Nullable<DateTime>.Equals is true for two nulls, so clearing an already cleared
				// closing date sends no notification.
				if (this.dataFechamentoFrete.Equals(value))
					return;
				this.dataFechamentoFrete = value;
				this.OnPropertyValueChanged(PropertyNames.DataFechamentoFrete);
			}
		}

		/// <summary>
		/// A plain nullable id; unlike IdAnoAgricola no payable object is cached, so changing it
		/// notifies only its own name.
		/// </summary>
		public int? IdContaAPagarFrete
		{
			get { return this.idContaAPagarFrete; }
			set
			{
				if (this.idContaAPagarFrete.Equals(value))
					return;
				this.idContaAPagarFrete = value;
				this.OnPropertyValueChanged(PropertyNames.IdContaAPagarFrete);
			}
		}

		public decimal PrecoReferenciaDescontoFrete
		{
			get { return this.precoReferenciaDescontoFrete; }
			set
			{
				if (this.precoReferenciaDescontoFrete.Equals(value))
					return;
				this.precoReferenciaDescontoFrete = value;
				this.OnPropertyValueChanged(PropertyNames.PrecoReferenciaDescontoFrete);
			}
		}

		/// <summary>
		/// NumeroDoConhecimento and SerieDoConhecimento are set and notified separately, so a
		/// listener may see one updated before the other.
		/// </summary>
		public string NumeroDoConhecimento
		{
			get { return this.numeroDoConhecimento; }
			set
			{
				if (string.Equals(this.numeroDoConhecimento, value, StringComparison.Ordinal))
					return;
				this.numeroDoConhecimento = value;
				this.OnPropertyValueChanged(PropertyNames.NumeroDoConhecimento);
			}
		}

		public string SerieDoConhecimento
		{
			get { return this.serieDoConhecimento; }
			set
			{
				if (string.Equals(this.serieDoConhecimento, value, StringComparison.Ordinal))
					return;
				this.serieDoConhecimento = value;
				this.OnPropertyValueChanged(PropertyNames.SerieDoConhecimento);
			}
		}

		public int? IdProdutor
		{
			get { return this.idProdutor; }
			set
			{
				if (this.idProdutor.Equals(value))
					return;
				this.idProdutor = value;
				this.OnPropertyValueChanged(PropertyNames.IdProdutor);
			}
		}

		/// <summary>
		/// Ordinal comparison, so the same registration written with or without punctuation counts
		/// as a different value and notifies.
		/// </summary>
		public string InscricaoEstadual
		{
			get { return this.inscricaoEstadual; }
			set
			{
				if (string.Equals(this.inscricaoEstadual, value, StringComparison.Ordinal))
					return;
				this.inscricaoEstadual = value;
				this.OnPropertyValueChanged(PropertyNames.InscricaoEstadual);
			}
		}

		/// <summary>
		/// A plain bool, false by default, with no link to any other field in this class.
		/// </summary>
		public bool DispensaFatura
		{
			get { return this.dispensaFatura; }
			set
			{
				if (this.dispensaFatura == value)
					return;
				this.dispensaFatura = value;
				this.OnPropertyValueChanged(PropertyNames.DispensaFatura);
			}
		}

		public string MetodoDePesagem
		{
			get { return this.metodoDePesagem; }
			set
			{
				if (string.Equals(this.metodoDePesagem, value, StringComparison.Ordinal))
					return;
				this.metodoDePesagem = value;
				this.OnPropertyValueChanged(PropertyNames.MetodoDePesagem);
			}
		}

		/// <summary>
		/// The three cubage dimensions are stored separately and no volume is computed from them
		/// here. A change to one notifies only that dimension.
		/// </summary>
		public decimal AlturaParaCubagem
		{
			get { return this.alturaParaCubagem; }
			set
			{
				if (this.alturaParaCubagem.Equals(value))
					return;
				this.alturaParaCubagem = value;
				this.OnPropertyValueChanged(PropertyNames.AlturaParaCubagem);
			}
		}

		public decimal LarguraParaCubagem
		{
			get { return this.larguraParaCubagem; }
			set
			{
				if (this.larguraParaCubagem.Equals(value))
					return;
				this.larguraParaCubagem = value;
				this.OnPropertyValueChanged(PropertyNames.LarguraParaCubagem);
			}
		}

		public decimal ComprimentoParaCubagem
		{
			get { return this.comprimentoParaCubagem; }
			set
			{
				if (this.comprimentoParaCubagem.Equals(value))
					return;
				this.comprimentoParaCubagem = value;
				this.OnPropertyValueChanged(PropertyNames.ComprimentoParaCubagem);
			}
		}

		/// <summary>
		/// Defaults to false; stored and notified alone, and no freight field is checked when it
		/// changes.
		/// </summary>
		public bool ContabilizarFreteSeHouver
		{
			get { return this.contabilizarFreteSeHouver; }
			set
			{
				if (this.contabilizarFreteSeHouver == value)
					return;
				this.contabilizarFreteSeHouver = value;
				this.OnPropertyValueChanged(PropertyNames.ContabilizarFreteSeHouver);
			}
		}

		/// <summary>
		/// Only the id is kept; whether it agrees with IdContaAPagarFrete is not checked here.
		/// </summary>
		public int? IdAutorizacaoDePagamentoDoFrete
		{
			get { return this.idAutorizacaoDePagamentoDoFrete; }
			set
			{
				if (this.idAutorizacaoDePagamentoDoFrete.Equals(value))
					return;
				this.idAutorizacaoDePagamentoDoFrete = value;
				this.OnPropertyValueChanged(PropertyNames.IdAutorizacaoDePagamentoDoFrete);
			}
		}

		public int? IdPesagem
		{
			get { return this.idPesagem; }
			set
			{
				if (this.idPesagem.Equals(value))
					return;
				this.idPesagem = value;
				this.OnPropertyValueChanged(PropertyNames.IdPesagem);
			}
		}

		public int? IdDeterminacaoDeUmidade
		{
			get { return this.idDeterminacaoDeUmidade; }
			set
			{
				if (this.idDeterminacaoDeUmidade.Equals(value))
					return;
				this.idDeterminacaoDeUmidade = value;
				this.OnPropertyValueChanged(PropertyNames.IdDeterminacaoDeUmidade);
			}
		}

		public int? PMSUmido
		{
			get { return this.pmsUmido; }
			set
			{
				if (this.pmsUmido.Equals(value))
					return;
				this.pmsUmido = value;
				this.OnPropertyValueChanged(PropertyNames.PMSUmido);
			}
		}

		/// <summary>
		/// Nullable; assigning null over a value notifies, and null over null does not.
		/// </summary>
		public int? PMSSeco
		{
			get { return this.pmsSeco; }
			set
			{
				if (this.pmsSeco.Equals(value))
					return;
				this.pmsSeco = value;
				this.OnPropertyValueChanged(PropertyNames.PMSSeco);
			}
		}

		public bool DeclarouSojaIntacta
		{
			get { return this.declarouSojaIntacta; }
			set
			{
				if (this.declarouSojaIntacta == value)
					return;
				this.declarouSojaIntacta = value;
				this.OnPropertyValueChanged(PropertyNames.DeclarouSojaIntacta);
			}
		}

		public string NumeroTesteSojaIntacta
		{
			get { return this.numeroTesteSojaIntacta; }
			set
			{
				if (string.Equals(this.numeroTesteSojaIntacta, value, StringComparison.Ordinal))
					return;
				this.numeroTesteSojaIntacta = value;
				this.OnPropertyValueChanged(PropertyNames.NumeroTesteSojaIntacta);
			}
		}

		/// <summary>
		/// Independent of DeclarouSojaIntacta and NumeroTesteSojaIntacta. It can be true while the
		/// declaration is false or the test number is null, since no rule ties the three.
		/// </summary>
		public bool TesteSojaIntactaPositivo
		{
			get { return this.testeSojaIntactaPositivo; }
			set
			{
				if (this.testeSojaIntactaPositivo == value)
					return;
				this.testeSojaIntactaPositivo = value;
				this.OnPropertyValueChanged(PropertyNames.TesteSojaIntactaPositivo);
			}
		}

		#endregion

		#region Propriedades Extendidas

		/// <summary>
		/// Loaded on first read from repositorio.AnosAgricolas and cached; the IdAnoAgricola setter
		/// clears the cache so the next read reloads for the new id. It throws instead of returning
		/// null when no year exists for the id, so callers can rely on a non-null result.
		/// </summary>
		public AnoAgricolaBO AnoAgricola
		{
			get
			{
				// The cached year comes back without checking that it still matches idAnoAgricola;
				// only the setter keeps the two in step by clearing the cache.
				if (anoAgricola != null)
					return anoAgricola;

				anoAgricola = repositorio.AnosAgricolas.ConsultaAno(idAnoAgricola);
				// On a miss the field already holds null before the throw, so the failed result is
				// not cached and the next read queries again.
				if (anoAgricola == null)
					throw new Exception("Ano agrícola não encontrado!");
				// The loaded object keeps its own Repositorio when it already has one and only
				// falls back to this record's repositorio, so reads on it go through a repository.
				anoAgricola.Repositorio = anoAgricola.Repositorio ?? repositorio;

				// Later reads return this same instance until IdAnoAgricola changes, so edits made
				// on it persist across reads.
				return anoAgricola;
			}
		}

		/// <summary>
		/// Same cache-and-reload rule as AnoAgricola, keyed by IdItemDeEstoque. A missing item also
		/// throws, with the same message text as the year lookup, so the message alone does not
		/// tell which lookup failed.
		/// </summary>
		public ItemDeEstoqueBO ItemDeEstoque
		{
			// Any read, including one by a listener reacting to the ItemDeEstoque notice, can run
			// a query and throw. Reading it is not free of side effects.
			get
			{
				if (itemDeEstoque != null)
					return itemDeEstoque;

				// The lookup uses the raw field, so the stored id, including its default 0, is
				// what is queried.
				itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque);
				if (itemDeEstoque == null)
					throw new Exception("Ano agrícola não encontrado!");
				// Runs only after the null test above, so the fallback assignment is made only on
				// a found item.
				itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;

				return itemDeEstoque;
			}
		}

		/// <summary>
		/// Unlike the year and the item, the lot is optional: a null IdLote gives null and no query
		/// runs. A lot that is loaded stays cached until IdLote changes.
		/// </summary>
		public LoteDeEstoqueBO Lote
		{
			get
			{
				// A cached lot is returned without comparing its identity to idLote; the IdLote
				// setter is what keeps them matched.
				if (lote != null)
					return lote;

				// This test comes after the cache check. While idLote is null the cache is never
				// filled, because the IdLote setter clears it on every change.
				if (idLote == null)
					return null;

				// Only the null id is handled here. The next line dereferences the result
				// directly, so the lookup must return a lot for every non-null IdLote.
				lote = repositorio.LotesDeEstoque.ConsultaLote(idLote.Value);
				lote.Repositorio = lote.Repositorio ?? repositorio;

				// The caller gets the cached instance, and repeated reads hand back the same
				// object until IdLote changes.
				return lote;
			}
		}
		#endregion
	}
}
