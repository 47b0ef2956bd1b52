/*
 * Holds a bank or cash account's settings as a change-notifying business object. Each setter
 * stores a value only when it differs, then raises a notice for itself and for any computed
 * property that reads it. The company, bank and ledger account are loaded lazily from the
 * repository and cached until their id changes. Atualiza copies a ContaCorrenteDTO through these
 * setters, so notices fire only for fields that really changed. ImplantaSaldo builds and returns
 * an opening-balance movement with its matching ledger entry, and ProximoVencimentoComCarencia
 * derives the next due date from the configured due day.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Infra.TypeExtension;
using Constants.VO;

namespace Domain.Financeiro
{
	public class ContaCorrenteBO : BasicBO
	{
		private int idEmpresa;
		private int idBanco;
		private int? idContaContabil;
		/// <summary>
		/// Cache filled on the first read of Empresa; the IdEmpresa setter resets it to null when
		/// it gets a different id, so the next read queries the new company.
		/// </summary>
		private EmpresaBO empresa;
		/// <summary>
		/// Cache for Banco, reset by the IdBanco setter whenever the id changes.
		/// </summary>
		private BancoBO banco;
		/// <summary>
		/// Cache for ContaContabil, reset by the IdContaContabil setter; it stays null while no
		/// ledger account id is set.
		/// </summary>
		private ContaContabilBO contaContabil;

		public int IdEmpresa
		{
			get => idEmpresa;
			set
			{
				if (idEmpresa != value)
				{
					// Cleared before the store: PropertyChanged.Fody raises the notices right after it.
					empresa = null;
					idEmpresa = value;
					emitePropertyChanged(nameof(Empresa));
					emitePropertyChanged(nameof(IdEmpresa));
				}
			}
		}

		/// <summary>
		/// The five Is* flags compare this string, so the setter raises their notices as well. The
		/// comparison is ordinal, so a change in letter case alone counts as a change.
		/// </summary>
		public string TipoDeConta
		{
			get { return tipoDeConta; }
			set
			{
				if (!String.Equals(tipoDeConta, value, StringComparison.Ordinal))
				{
					tipoDeConta = value;
					emitePropertyChanged(nameof(IsContaDeDinheiro));
					emitePropertyChanged(nameof(IsContaMovimento));
					emitePropertyChanged(nameof(IsContaDePassivo));
					emitePropertyChanged(nameof(IsContaDeAplicacao));
					emitePropertyChanged(nameof(IsContaDeCompensacao));
					emitePropertyChanged(nameof(TipoDeConta));
				}
			}
		}

		public string Nome
		{
			get { return nome; }
			set
			{
				if (!String.Equals(nome, value, StringComparison.Ordinal))
				{
					nome = value;
					emitePropertyChanged(nameof(Nome));
				}
			}
		}

		public int IdBanco
		{
			get => idBanco;
			set
			{
				if (idBanco != value)
				{
					// Cleared before the store: PropertyChanged.Fody raises the notices right after it.
					banco = null;
					idBanco = value;
					emitePropertyChanged(nameof(Banco));
					emitePropertyChanged(nameof(IdBanco));
				}
			}
		}
		
		/// <summary>
		/// NumeroContaSemDigitoVerificador, DigitoVerificadorDaConta and
		/// DigitoVerificadorDaAgenciaConta are all parsed from this string, so their notices are
		/// raised together with its own.
		/// </summary>
		public string Numero
		{
			get { return numero; }
			set
			{
				if (!String.Equals(numero, value, StringComparison.Ordinal))
				{
					numero = value;
					emitePropertyChanged(nameof(NumeroContaSemDigitoVerificador));
					emitePropertyChanged(nameof(DigitoVerificadorDaConta));
					emitePropertyChanged(nameof(DigitoVerificadorDaAgenciaConta));
					emitePropertyChanged(nameof(Numero));
				}
			}
		}

		/// <summary>
		/// CodigoAgenciaSemDigitoVerificador and DigitoVerificadorDaAgencia are parsed from this
		/// string, so a change here notifies both.
		/// </summary>
		public string CodigoAgencia
		{
			get { return codigoAgencia; }
			set
			{
				if (!String.Equals(codigoAgencia, value, StringComparison.Ordinal))
				{
					codigoAgencia = value;
					emitePropertyChanged(nameof(CodigoAgenciaSemDigitoVerificador));
					emitePropertyChanged(nameof(DigitoVerificadorDaAgencia));
					emitePropertyChanged(nameof(CodigoAgencia));
				}
			}
		}

		public string Situacao
		{
			get { return situacao; }
			set
			{
				if (!String.Equals(situacao, value, StringComparison.Ordinal))
				{
					situacao = value;
					emitePropertyChanged(nameof(Situacao));
				}
			}
		}

		/// <summary>
		/// Nullable.Equals treats null against null as equal, so setting null twice neither clears
		/// the cache nor raises notices.
		/// </summary>
		public int? IdContaContabil
		{
			get => idContaContabil;
			set
			{
				if (!Nullable.Equals(idContaContabil, value))
				{
					// Cleared before the store: PropertyChanged.Fody raises the notices right after it.
					contaContabil = null;
					idContaContabil = value;
					emitePropertyChanged(nameof(ContaContabil));
					emitePropertyChanged(nameof(IdContaContabil));
				}
			}
		}

		public int? IdUnidadeDeNegocio
		{
			get { return idUnidadeDeNegocio; }
			set
			{
				if (!Nullable.Equals(idUnidadeDeNegocio, value))
				{
					idUnidadeDeNegocio = value;
					emitePropertyChanged(nameof(IdUnidadeDeNegocio));
				}
			}
		}

		/// <summary>
		/// Read by ProximoVencimentoComCarencia. Null or zero makes that method return its base
		/// date unchanged.
		/// </summary>
		public int? DiaDeVencimento
		{
			get { return diaDeVencimento; }
			set
			{
				if (!Nullable.Equals(diaDeVencimento, value))
				{
					diaDeVencimento = value;
					emitePropertyChanged(nameof(DiaDeVencimento));
				}
			}
		}

		public bool PossuiCobranca
		{
			get { return possuiCobranca; }
			set
			{
				if (possuiCobranca != value)
				{
					possuiCobranca = value;
					emitePropertyChanged(nameof(PossuiCobranca));
				}
			}
		}

		public string CodigoDoCedente
		{
			get { return codigoDoCedente; }
			set
			{
				if (!String.Equals(codigoDoCedente, value, StringComparison.Ordinal))
				{
					codigoDoCedente = value;
					emitePropertyChanged(nameof(CodigoDoCedente));
				}
			}
		}

		public string ProximoNossoNumero
		{
			get { return proximoNossoNumero; }
			set
			{
				if (!String.Equals(proximoNossoNumero, value, StringComparison.Ordinal))
				{
					proximoNossoNumero = value;
					emitePropertyChanged(nameof(ProximoNossoNumero));
				}
			}
		}

		public bool Aceite
		{
			get { return aceite; }
			set
			{
				if (aceite != value)
				{
					aceite = value;
					emitePropertyChanged(nameof(Aceite));
				}
			}
		}

		public string InstrucoesCaixa
		{
			get { return instrucoesCaixa; }
			set
			{
				if (!String.Equals(instrucoesCaixa, value, StringComparison.Ordinal))
				{
					instrucoesCaixa = value;
					emitePropertyChanged(nameof(InstrucoesCaixa));
				}
			}
		}

		public string NomeLogotipoBoleto
		{
			get { return nomeLogotipoBoleto; }
			set
			{
				if (!String.Equals(nomeLogotipoBoleto, value, StringComparison.Ordinal))
				{
					nomeLogotipoBoleto = value;
					emitePropertyChanged(nameof(NomeLogotipoBoleto));
				}
			}
		}
		
		public bool AceitarRepeticaoDeSequenciaDeRetorno
		{
			get { return aceitarRepeticaoDeSequenciaDeRetorno; }
			set
			{
				if (aceitarRepeticaoDeSequenciaDeRetorno != value)
				{
					aceitarRepeticaoDeSequenciaDeRetorno = value;
					emitePropertyChanged(nameof(AceitarRepeticaoDeSequenciaDeRetorno));
				}
			}
		}

		public bool AceitarRepeticaoDeNomeDeRetorno
		{
			get { return aceitarRepeticaoDeNomeDeRetorno; }
			set
			{
				if (aceitarRepeticaoDeNomeDeRetorno != value)
				{
					aceitarRepeticaoDeNomeDeRetorno = value;
					emitePropertyChanged(nameof(AceitarRepeticaoDeNomeDeRetorno));
				}
			}
		}

		/// <summary>
		/// A get-only list. Atualiza clears and refills this same instance, so anyone holding a
		/// reference to it sees the new ids.
		/// </summary>
		public List<Int32> IdsUsuariosAutorizados { get; } = new List<int>();

		public bool CobrancaRegistrada
		{
			get { return cobrancaRegistrada; }
			set
			{
				if (cobrancaRegistrada != value)
				{
					cobrancaRegistrada = value;
					emitePropertyChanged(nameof(CobrancaRegistrada));
				}
			}
		}

		public string CodigoDoConvenioDePagamentos
		{
			get { return codigoDoConvenioDePagamentos; }
			set
			{
				if (!String.Equals(codigoDoConvenioDePagamentos, value, StringComparison.Ordinal))
				{
					codigoDoConvenioDePagamentos = value;
					emitePropertyChanged(nameof(CodigoDoConvenioDePagamentos));
				}
			}
		}

		/// <summary>
		/// Atualiza does not assign this value, so it keeps whatever it had before an update from a
		/// DTO.
		/// </summary>
		public int NumeroDoArquivoDePagamentos
		{
			get { return numeroDoArquivoDePagamentos; }
			set
			{
				if (numeroDoArquivoDePagamentos != value)
				{
					numeroDoArquivoDePagamentos = value;
					emitePropertyChanged(nameof(NumeroDoArquivoDePagamentos));
				}
			}
		}
		
		public int? IdContaCorrenteVinculada
		{
			get { return idContaCorrenteVinculada; }
			set
			{
				if (!Nullable.Equals(idContaCorrenteVinculada, value))
				{
					idContaCorrenteVinculada = value;
					emitePropertyChanged(nameof(IdContaCorrenteVinculada));
				}
			}
		}

		public string CodigoTransmissaoCobranca
		{
			get { return codigoTransmissaoCobranca; }
			set
			{
				if (!String.Equals(codigoTransmissaoCobranca, value, StringComparison.Ordinal))
				{
					codigoTransmissaoCobranca = value;
					emitePropertyChanged(nameof(CodigoTransmissaoCobranca));
				}
			}
		}

		public string CodigoDaCarteiraDeCobranca
		{
			get { return codigoDaCarteiraDeCobranca; }
			set
			{
				if (!String.Equals(codigoDaCarteiraDeCobranca, value, StringComparison.Ordinal))
				{
					codigoDaCarteiraDeCobranca = value;
					emitePropertyChanged(nameof(CodigoDaCarteiraDeCobranca));
				}
			}
		}

		/// <summary>
		/// Throws when no repository is attached or when the company id is not found. The loaded
		/// company gets this object's repository only if it has none of its own.
		/// </summary>
		public EmpresaBO Empresa
		{
			get
			{
				if (empresa != null) return empresa;
				if (repositorio == null) throw new Exception("Repositorio não disponível!");

				empresa = repositorio.Empresas.ConsultaEmpresa(idEmpresa);

				if (empresa == null) throw new Exception("Empresa não encontrada!");
				empresa.Repositorio = empresa.Repositorio ?? repositorio;
				return empresa;
			}
		}

		/// <summary>
		/// Unlike Empresa, this always replaces the loaded bank's Repositorio with this object's
		/// repository. An unknown id throws with the id in the message.
		/// </summary>
		public BancoBO Banco
		{
			get
			{
				if (banco != null) return banco;
				banco = repositorio.Bancos.Consulta(idBanco);
				if (banco == null) throw new Exception($"Banco {idBanco} não encontrado!");
				banco.Repositorio = repositorio;
				return banco;
			}
		}

		/// <summary>
		/// When no ledger account id is set, this returns null without any query. An id that is set
		/// but not found throws.
		/// </summary>
		public ContaContabilBO ContaContabil
		{
			get
			{
				if (contaContabil != null) return contaContabil;
				if (idContaContabil == null) return null;
				contaContabil = repositorio.ContasContabeis.ConsultaConta(idContaContabil.Value);
				if (contaContabil == null) throw new Exception($"Conta contábil {idContaContabil} não encontrada!");
				contaContabil.Repositorio = repositorio;
				return contaContabil;
			}
		}

		/// <summary>
		/// Example: "1234-5" has its hyphen at index 4, so Left(4) gives "1234" for conversion.
		/// With no hyphen (index -1) or a leading one (index 0), the whole string goes to ToInt. A
		/// null agency yields 0.
		/// </summary>
		public int CodigoAgenciaSemDigitoVerificador
		{
			get
			{
				if (CodigoAgencia == null)
					return 0;

				var index = CodigoAgencia.IndexOf("-", StringComparison.Ordinal);

				return index <= 0 ? CodigoAgencia.ToInt() : CodigoAgencia.Left(index).ToInt();
			}
		}

		/// <summary>
		/// Gives the single character that follows the first hyphen, so "1234-5" gives "5". Every
		/// fallback is a blank space, never an empty string.
		/// </summary>
		public string DigitoVerificadorDaAgencia
		{
			get
			{
				if (CodigoAgencia == null)
					return " ";

				var index = CodigoAgencia.IndexOf("-", StringComparison.Ordinal);

				if (index <= 0) return " ";

				// For "1234-" the hyphen is the last character, so Substring runs past the end and
				// throws. The catch turns that into the blank.
				try
				{
					return CodigoAgencia.Substring(index + 1, 1);
				}
				catch (Exception)
				{
					return " ";
				}
			}
		}

		/// <summary>
		/// Same parsing as CodigoAgenciaSemDigitoVerificador, applied to Numero.
		/// </summary>
		public int NumeroContaSemDigitoVerificador
		{
			get
			{
				if (Numero == null)
					return 0;

				var index = Numero.IndexOf("-", StringComparison.Ordinal);

				return index <= 0 ? Numero.ToInt() : Numero.Left(index).ToInt();
			}
		}

		/// <summary>
		/// Character after the first hyphen of Numero, with the same blank fallbacks as
		/// DigitoVerificadorDaAgencia.
		/// </summary>
		public string DigitoVerificadorDaConta
		{
			get
			{
				if (Numero == null)
					return " ";

				var index = Numero.IndexOf("-", StringComparison.Ordinal);

				if (index <= 0) return " ";

				try
				{
					return Numero.Substring(index + 1, 1);
				}
				catch (Exception)
				{
					return " ";
				}
			}
		}

		/// <summary>
		/// Takes the last character rather than the one after the hyphen. For "12345-67" this gives
		/// "7", while DigitoVerificadorDaConta gives "6". A hyphen at position 0 passes this check,
		/// unlike the parsers above.
		/// </summary>
		public string DigitoVerificadorDaAgenciaConta
		{
			get
			{
				if (Numero == null || !Numero.Contains("-") || !Numero.Right(1).IsNumeric())
				{
					return " ";
				}

				return Numero.Right(1);
			}
		}

		/// <summary>
		/// The flags use exact ordinal equality with uppercase, accented literals, so values such
		/// as "Dinheiro" or "APLICACAO" match none of them.
		/// </summary>
		public bool IsContaDeDinheiro
		{
			get { return TipoDeConta == "DINHEIRO"; }
		}

		public bool IsContaMovimento
		{
			get { return TipoDeConta == "BANCO CONTA MOVIMENTO"; }
		}

		public bool IsContaDePassivo
		{
			get { return TipoDeConta == "PASSIVO"; }
		}

		public bool IsContaDeAplicacao
		{
			get { return TipoDeConta == "APLICAÇÃO"; }
		}

		public bool IsContaDeCompensacao
		{
			get { return TipoDeConta == "COMPENSAÇÃO"; }
		}

		/// <summary>
		/// Every field goes through its setter, so an id that changes also drops its cached related
		/// object. A null contaDTO throws on the first line, and a null user-id list makes AddRange
		/// throw after the list is already cleared.
		/// </summary>
		public void Atualiza(ContaCorrenteDTO contaDTO)
		{
			AceitarRepeticaoDeNomeDeRetorno = contaDTO.AceitarRepeticaoDeNomeDeRetorno;
			AceitarRepeticaoDeSequenciaDeRetorno = contaDTO.AceitarRepeticaoDeSequenciaDeRetorno;
			Aceite = contaDTO.Aceite;
			CobrancaRegistrada = contaDTO.CobrancaRegistrada;
			CodigoAgencia = contaDTO.CodigoAgencia;
			CodigoDaCarteiraDeCobranca = contaDTO.CodigoDaCarteiraDeCobranca;
			CodigoDoCedente = contaDTO.CodigoDoCedente;
			CodigoDoConvenioDePagamentos = contaDTO.CodigoDoConvenioDePagamentos;
			CodigoTransmissaoCobranca = contaDTO.CodigoTransmissaoCobranca;
			DiaDeVencimento = contaDTO.DiaDeVencimento;
			Id = contaDTO.Id;
			IdBanco = contaDTO.IdBanco;
			IdContaContabil = contaDTO.IdContaContabil;
			IdContaCorrenteVinculada = contaDTO.IdContaCorrenteVinculada;
			IdEmpresa = contaDTO.IdEmpresa;
			IdUnidadeDeNegocio = contaDTO.IdUnidadeDeNegocio;
			InstrucoesCaixa = contaDTO.InstrucoesCaixa;
			Nome = contaDTO.Nome;
			NomeLogotipoBoleto = contaDTO.NomeLogotipoBoleto;
			Numero = contaDTO.Numero;
			PossuiCobranca = contaDTO.PossuiCobranca;
			ProximoNossoNumero = contaDTO.ProximoNossoNumero;
			Situacao = contaDTO.Situacao;
			TimeStamp = contaDTO.TimeStamp;
			TipoDeConta = contaDTO.TipoDeConta;
			IdsUsuariosAutorizados.Clear();
			IdsUsuariosAutorizados.AddRange(contaDTO.IdsUsuariosAutorizados);
			// With no BeneficiarioFinal, all three beneficiary fields become null.
			IdBeneficiarioFinal = contaDTO.BeneficiarioFinal?.Id;
			CodigoAgenciaBeneficiarioFinal = contaDTO.BeneficiarioFinal?.CodigoAgencia;
			NumeroContaBeneficiarioFinal = contaDTO.BeneficiarioFinal?.NumeroConta;
		}

		public int? IdBeneficiarioFinal
		{
			get { return idBeneficiarioFinal; }
			set
			{
				if(!Nullable.Equals(idBeneficiarioFinal,value))
				{
					idBeneficiarioFinal = value;
					emitePropertyChanged(nameof(IdBeneficiarioFinal));
				}
			}
		}

		public string CodigoAgenciaBeneficiarioFinal
		{
			get { return codigoAgenciaBeneficiarioFinal; }
			set
			{
				if (!String.Equals(codigoAgenciaBeneficiarioFinal, value, StringComparison.Ordinal))
				{
					codigoAgenciaBeneficiarioFinal = value;
					emitePropertyChanged(nameof(CodigoAgenciaBeneficiarioFinal));
				}
			}
		}

		public string NumeroContaBeneficiarioFinal
		{
			get { return numeroContaBeneficiarioFinal; }
			set
			{
				if (!String.Equals(numeroContaBeneficiarioFinal, value, StringComparison.Ordinal))
				{
					numeroContaBeneficiarioFinal = value;
					emitePropertyChanged(nameof(NumeroContaBeneficiarioFinal));
				}
			}
		}

		/// <summary>
		/// Refuses a second opening balance: an existing one makes it throw, with that movement's
		/// date formatted as dd/MM/yyyy. The movement is built first because the ledger entry reads
		/// its date, year, value and nature. The result has the movement at index 0 and the entry
		/// at index 1.
		/// </summary>
		public List<object> ImplantaSaldo(ImplantacaoDeSaldoEmContaCorrenteDTO implantacaoDeSaldo, int idAnoAgricola)
		{
			var movimentacaoDeSaldoInicial = repositorio.MovimentacoesFinanceiras.ConsultaMovimentacaoDeSaldoInicial(this.Id);
			if(movimentacaoDeSaldoInicial != null) throw new Exception($"Saldo já implantado em {movimentacaoDeSaldoInicial.Data:dd/MM/yyyy}!");
			movimentacaoDeSaldoInicial = criaMovimentacaoDeImplantacaoDeSaldo(implantacaoDeSaldo, idAnoAgricola);
			movimentacaoDeSaldoInicial.Repositorio = repositorio;

			// Throws when no ledger account is set. The movement built above is then discarded and
			// nothing is returned.
			var lancamentoContabil = criaLancamentoContabilDeImplantacaoDeSaldo(movimentacaoDeSaldoInicial);
			lancamentoContabil.Repositorio = repositorio;

			return new List<object> { movimentacaoDeSaldoInicial, lancamentoContabil };
		}

		/// <summary>
		/// Uses the DTO date as both the movement date and its due date. "ENTRADA" selects the
		/// receipt operation; any other nature selects payment.
		/// </summary>
		private MovimentacaoFinanceiraBO criaMovimentacaoDeImplantacaoDeSaldo(ImplantacaoDeSaldoEmContaCorrenteDTO implantacaoDeSaldo, int idAnoAgricola)
		{
			var movimentacaoDeSaldoInicial = new MovimentacaoFinanceiraBO
			{
				Data = implantacaoDeSaldo.Data,
				DataVencimento = implantacaoDeSaldo.Data,
				Descricao = "IMPLANTAÇÃO DE SALDO",
				IdAnoAgricola = idAnoAgricola,
				IdContaCorrente = implantacaoDeSaldo.IdContaCorrente,
				IdEmpresa = this.IdEmpresa,
				IdOperacao = implantacaoDeSaldo.Natureza == "ENTRADA" ?
					OperacaoFinanceiraVO.Recebimento.Id : OperacaoFinanceiraVO.Pagamento.Id,
				Natureza = implantacaoDeSaldo.Natureza,
				Origem = "Saldo inicial",
				Situacao = "N",
				Valor = implantacaoDeSaldo.Valor
			};

			return movimentacaoDeSaldoInicial;
		}

		/// <summary>
		/// Builds a one-line entry against this account's ledger account for the movement's full
		/// value.
		/// </summary>
		private LancamentoContabilBO criaLancamentoContabilDeImplantacaoDeSaldo(MovimentacaoFinanceiraBO movimentacaoFinanceira)
		{
			if (!IdContaContabil.HasValue) throw new Exception("A conta corrente não possui uma conta contábil associada!");

			var lancamento = new LancamentoContabilBO
			{
				DataReferencia = movimentacaoFinanceira.Data,
				Historico = "IMPLANTAÇÃO DE SALDO CONTA " + Nome,
				IdAnoAgricola = movimentacaoFinanceira.IdAnoAgricola,
				IdEmpresa = IdEmpresa,
				Origem = "Implantação de saldo em c/c",
				Valor = movimentacaoFinanceira.Valor
			};

			// Subscribes the entry to the movement's PropertyChanged, so later changes made to the
			// movement are reported to the entry.
			movimentacaoFinanceira.PropertyChanged += lancamento.OrigemChanged;

			// Example: an "ENTRADA" of 500 leaves credit null and puts 500 as debit, and a "SAIDA"
			// of 500 does the reverse.
			var partida = new LancamentoContabilBO.Partida
			{
				IdContaContabil = IdContaContabil.Value,
				ValorCredito = movimentacaoFinanceira.Natureza == "ENTRADA" ?
					null : movimentacaoFinanceira.Valor,
				ValorDebito = movimentacaoFinanceira.Natureza == "SAIDA" ?
					null : movimentacaoFinanceira.Valor
			};

			lancamento.AdicionaPartida(partida);

			return lancamento;
		}

		/// <summary>
		/// Returns at most two months after the base month: one step if the due day has already
		/// passed, and one more if the grace period is not met.
		/// </summary>
		public DateTime ProximoVencimentoComCarencia(DateTime dataBase, Int32 diasDeCarencia)
		{
			if (this.DiaDeVencimento == null || this.DiaDeVencimento == 0) return dataBase;
			// In a 28-day month, a due day of 31 becomes day 28.
			int ultimoDiaDoMes = MyDate.UltimoDiaDoMes(dataBase.Month, dataBase.Year).Day;
			var dia = this.DiaDeVencimento <= ultimoDiaDoMes ? (int)this.DiaDeVencimento : ultimoDiaDoMes;
			// The new date is at midnight. A base date on the due day itself that carries a time
			// of day compares later, so it rolls over to the next month.
			DateTime proximoVencimento = new DateTime(dataBase.Year, dataBase.Month, dia);
			// A month is added with the configured day, clamped to the new month's length. For
			// example, a due day of 31 clamped to the 30th of April becomes the 31st of May.
			if (proximoVencimento < dataBase) proximoVencimento = adicionaUmMes(proximoVencimento);

			// If MyDate.DiferencaEmDias reports fewer days than diasDeCarencia, one more month is
			// added, whatever the size of the grace period.
			int diferencaEmDiasDaDataBaseParaVencimento = MyDate.DiferencaEmDias(dataBase, proximoVencimento);
			return diferencaEmDiasDaDataBaseParaVencimento >= diasDeCarencia ? proximoVencimento : adicionaUmMes(proximoVencimento);

		}

		/// <summary>
		/// AddMonths supplies only the target year and month. The day is rebuilt from
		/// DiaDeVencimento, capped at that month's length. The cast of DiaDeVencimento throws if it
		/// is null, so this is only reached after ProximoVencimentoComCarencia has returned early
		/// on a null due day.
		/// </summary>
		private DateTime adicionaUmMes(DateTime data)
		{
			var mes = data.AddMonths(1);
			return new DateTime(mes.Year, mes.Month, Math.Min((int)this.DiaDeVencimento, DateTime.DaysInMonth(mes.Year, mes.Month)));
		}
		#region Auto-implemented PropertyType
		/// <summary>
		/// Backing fields for the properties above. Writing them directly skips the change notices
		/// their setters raise.
		/// </summary>
		private string tipoDeConta;
		private string nome;
		private string numero;
		private string codigoAgencia;
		private string situacao;
		private int? idUnidadeDeNegocio;
		private int? diaDeVencimento;
		private bool possuiCobranca;
		private string codigoDoCedente;
		private string proximoNossoNumero;
		private bool aceite;
		private string instrucoesCaixa;
		private string nomeLogotipoBoleto;
		private bool aceitarRepeticaoDeSequenciaDeRetorno;
		private bool aceitarRepeticaoDeNomeDeRetorno;
		private bool cobrancaRegistrada;
		private string codigoDoConvenioDePagamentos;
		private int numeroDoArquivoDePagamentos;
		private int? idContaCorrenteVinculada;
		private string codigoTransmissaoCobranca;
		private string codigoDaCarteiraDeCobranca;
		private int? idBeneficiarioFinal;
		private string codigoAgenciaBeneficiarioFinal;
		private string numeroContaBeneficiarioFinal;
		#endregion
	}
}
