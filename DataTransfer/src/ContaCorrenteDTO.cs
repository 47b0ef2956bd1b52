/*
 * Holds one bank account's data for transfer and binding, with computed read-only views over its
 * fields. Copia copies every settable property from one instance onto another and gives the
 * destination its own authorized-user list, and Clona builds on it. ProximoVencimentoComCarencia
 * works out the next due date from the configured due day and a grace period, using AdicionaUmMes
 * to roll forward one month.
 */
using Infra.TypeExtension;
using PropertyChanged;
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	/// <summary>
	/// The PropertyChanged weaver adds INotifyPropertyChanged and raises change events from the
	/// auto-property setters.
	/// </summary>
	[AddINotifyPropertyChangedInterface]
	public class ContaCorrenteDTO
	{
		public int Id { get; set; }
		public byte[] TimeStamp { get; set; }
		public int IdEmpresa { get; set; }
		public string TipoDeConta { get; set; }
		public string Nome { get; set; }
		public int IdBanco { get; set; }
		public string Numero { get; set; }
		public string CodigoAgencia { get; set; }
		public string Situacao { get; set; }
		public int? IdContaContabil { get; set; }
		public int? IdUnidadeDeNegocio { get; set; }
		public int? DiaDeVencimento { get; set; }

		/// <summary>
		/// Case-sensitive exact match, so "Ativa" or a padded value reads as inactive.
		/// </summary>
		public bool IsAtiva { get { return Situacao == "ATIVA"; } }
		public string NomeDaEmpresa { get; set; }
		public string CodigoDoBanco { get; set; }
		public string NomeDoBanco { get; set; }

		public string NomeDaUnidadeDeNegocio { get; set; }
		public string NomeDaContaContabil { get; set; }
		public string ClassificacaoDaContaContabil { get; set; }
		public int? CodigoReduzidoDaContaContabil { get; set; }
		/// <summary>
		/// A null part joins as an empty string, so a missing company name leaves a leading space.
		/// </summary>
		public string Descricao { get { return NomeDaEmpresa + " " + Nome; } }
		public bool PossuiCobranca { get; set; }
		public string CodigoDoCedente { get; set; }
		public string ProximoNossoNumero { get; set; }
		public bool CobrancaRegistrada { get; set; }
		public bool Aceite { get; set; }
		public string InstrucoesCaixa { get; set; }
		public string NomeLogotipoBoleto { get; set; }
		public bool AceitarRepeticaoDeSequenciaDeRetorno { get; set; }
		public bool AceitarRepeticaoDeNomeDeRetorno { get; set; }
		public string CodigoDoConvenioDePagamentos { get; set; }
		public int? IdContaCorrenteVinculada { get; set; }
		public string NomeDaContaCorrenteVinculada { get; set; }
		public List<int> IdsUsuariosAutorizados { get; set; }
		public string CodigoTransmissaoCobranca { get; set; }
		public string CodigoDaCarteiraDeCobranca { get; set; }
		public BeneficiarioFinalDTO BeneficiarioFinal { get; set; }
		/// <summary>
		/// Exact, case-sensitive match in the same way as IsAtiva.
		/// </summary>
		public bool IsPassivo { get { return TipoDeConta == "PASSIVO"; } }
		/// <summary>
		/// Strips every hyphen and then drops the last character, so "12345-6" becomes "123456" and
		/// then "12345"; a blank number gives null.
		/// </summary>
		public string NumeroSemDigitoVerificador { get { if (string.IsNullOrWhiteSpace(Numero)) return null; var numero = Numero.Replace("-", ""); int position = numero.Length; return numero.Substring(0, position - 1); } }
		public string DigitoVerificadorDaConta { get { return Numero.Right(1); } }
		public string CodigoAgenciaSemDigitoVerificador { get { return CodigoAgencia.Left(4); } }
		/// <summary>
		/// Gives the agency digit only when a hyphen is present: "1234-5" gives "5", while "1234"
		/// gives null.
		/// </summary>
		public string DigitoVerificadorDaAgencia { get { if (string.IsNullOrWhiteSpace(CodigoAgencia)) return null; return CodigoAgencia.Contains("-") ? CodigoAgencia.Right(1) : null; } }

		/// <summary>
		/// Derived getters are not copied because they recompute from the copied fields, so any new
		/// settable property must be added here for Clona to carry it. TimeStamp is assigned by
		/// reference, so both objects share the same array.
		/// </summary>
		public static void Copia(ContaCorrenteDTO origem, ContaCorrenteDTO destino)
		{
			destino.Aceite = origem.Aceite;
			destino.ClassificacaoDaContaContabil = origem.ClassificacaoDaContaContabil;
			destino.CodigoAgencia = origem.CodigoAgencia;
			destino.CodigoDaCarteiraDeCobranca = origem.CodigoDaCarteiraDeCobranca;
			destino.CodigoDoBanco = origem.CodigoDoBanco;
			destino.CodigoDoCedente = origem.CodigoDoCedente;
			destino.CodigoDoConvenioDePagamentos = origem.CodigoDoConvenioDePagamentos;
			destino.CodigoReduzidoDaContaContabil = origem.CodigoReduzidoDaContaContabil;
			destino.CodigoTransmissaoCobranca = origem.CodigoTransmissaoCobranca;
			destino.CobrancaRegistrada = origem.CobrancaRegistrada;
			destino.AceitarRepeticaoDeSequenciaDeRetorno = origem.AceitarRepeticaoDeSequenciaDeRetorno;
			destino.AceitarRepeticaoDeNomeDeRetorno = origem.AceitarRepeticaoDeNomeDeRetorno;
			// A new list, so changes to the copy's authorized users do not reach the source list.
			destino.IdsUsuariosAutorizados = origem.IdsUsuariosAutorizados == null ? null : new List<int>(origem.IdsUsuariosAutorizados);
			destino.DiaDeVencimento = origem.DiaDeVencimento;
			destino.Id = origem.Id;
			destino.IdBanco = origem.IdBanco;
			destino.IdContaContabil = origem.IdContaContabil;
			destino.IdContaCorrenteVinculada = origem.IdContaCorrenteVinculada;
			destino.IdEmpresa = origem.IdEmpresa;
			destino.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
			destino.InstrucoesCaixa = origem.InstrucoesCaixa;
			destino.Nome = origem.Nome;
			destino.NomeDaContaContabil = origem.NomeDaContaContabil;
			destino.NomeDaContaCorrenteVinculada = origem.NomeDaContaCorrenteVinculada;
			destino.NomeDaEmpresa = origem.NomeDaEmpresa;
			destino.NomeDaUnidadeDeNegocio = origem.NomeDaUnidadeDeNegocio;
			destino.NomeDoBanco = origem.NomeDoBanco;
			destino.NomeLogotipoBoleto = origem.NomeLogotipoBoleto;
			destino.Numero = origem.Numero;
			destino.PossuiCobranca = origem.PossuiCobranca;
			destino.ProximoNossoNumero = origem.ProximoNossoNumero;
			destino.Situacao = origem.Situacao;
			destino.TimeStamp = origem.TimeStamp;
			destino.TipoDeConta = origem.TipoDeConta;
			destino.BeneficiarioFinal = origem.BeneficiarioFinal?.Clona();
		}

		public ContaCorrenteDTO Clona()
		{
			var novo = new ContaCorrenteDTO();
			Copia(this, novo);
			return novo;
		}

		public DateTime ProximoVencimentoComCarencia(DateTime dataBase, int diasDeCarencia)
		{
			// A missing or zero due day means the account has no due-day setting, and the base
			// date itself is returned.
			if (DiaDeVencimento == null || DiaDeVencimento == 0) return dataBase;
			var ultimoDiaDoMes = MyDate.UltimoDiaDoMes(dataBase.Month, dataBase.Year).Day;
			// Clamps the due day to the month's length, so a due day of 31 in a 30-day month gives
			// day 30.
			var diaDeVencimentoEspecifico = DiaDeVencimento <= ultimoDiaDoMes ? DiaDeVencimento.Value : ultimoDiaDoMes;
			var proximoVencimento = new DateTime(dataBase.Year, dataBase.Month, diaDeVencimentoEspecifico);
			// The candidate has no time of day, so a base date that falls on the due day but has a
			// time of day counts as already past and moves a month.
			if (proximoVencimento < dataBase) proximoVencimento = AdicionaUmMes(proximoVencimento);
			var diferencaDeDias = MyDate.DiferencaEmDias(dataBase, proximoVencimento);
			// Within the grace period, the next month's due date is used instead. With due day 10,
			// base day 5 and 7 days of grace, the day-10 date is kept only if the gap reported by
			// DiferencaEmDias is at least 7.
			return diferencaDeDias >= diasDeCarencia ? proximoVencimento : AdicionaUmMes(proximoVencimento);
		}

		private DateTime AdicionaUmMes(DateTime data)
		{
			var mes = data.AddMonths(1);
			// Uses the configured due day rather than data.Day, so a day clamped down to 30 goes
			// back to 31 in a 31-day month. This needs DiaDeVencimento to be non-null, which the
			// caller has checked.
			var dia = Math.Min(DiaDeVencimento.Value, DateTime.DaysInMonth(mes.Year, mes.Month));
			return new DateTime(mes.Year, mes.Month, dia);
		}
	}
}
