/*
 * Records one link between a supplier invoice and another object by id, with a type string, a
 * date, a value and an optional Guid UidFatura. Every setter returns early when the value is
 * unchanged, so a notice is raised only on a real change. The three Is flags are read from
 * TipoDeIntegracao.
 */
using System;

namespace Domain.Compras
{
	public class IntegracaoDeNotaFiscalDeFornecedorBO : BasicBO
	{
		public int IdNotaFiscal
		{
			get
			{
				return this.idNotaFiscal;
			}
			set
			{
				if (this.idNotaFiscal == value)
				{
					return;
				}
				this.idNotaFiscal = value;
				this.OnPropertyChanged("IdNotaFiscal");
			}
		}

		public string TipoDeIntegracao
		{
			get
			{
				return this.tipoDeIntegracao;
			}
			set
			{
				// Ordinal comparison, so a change of letter case alone counts as a new value.
				if (string.Equals(this.tipoDeIntegracao, value, StringComparison.Ordinal))
				{
					return;
				}
				this.tipoDeIntegracao = value;
				// The three Is properties are derived from this string, so their notices go out
				// here along with its own.
				this.OnPropertyChanged("IsContasAPagar");
				this.OnPropertyChanged("IsLancamentoContabil");
				this.OnPropertyChanged("IsRemessaOuTransferencia");
				this.OnPropertyChanged("TipoDeIntegracao");
			}
		}

		public DateTime Data
		{
			get
			{
				return this.data;
			}
			set
			{
				if (DateTime.Equals(this.data, value))
				{
					return;
				}
				this.data = value;
				this.OnPropertyChanged("Data");
			}
		}

		public int IdObjeto
		{
			get
			{
				return this.idObjeto;
			}
			set
			{
				if (this.idObjeto == value)
				{
					return;
				}
				this.idObjeto = value;
				this.OnPropertyChanged("IdObjeto");
			}
		}

		public decimal Valor
		{
			get
			{
				return this.valor;
			}
			set
			{
				if (decimal.Equals(this.valor, value))
				{
					return;
				}
				this.valor = value;
				this.OnPropertyChanged("Valor");
			}
		}

		public Guid? UidFatura
		{
			get
			{
				return this.uidFatura;
			}
			set
			{
				// Nullable.Equals treats two nulls as equal and a null against a Guid as
				// different.
				if (Nullable.Equals<Guid>(this.uidFatura, value))
				{
					return;
				}
				this.uidFatura = value;
				this.OnPropertyChanged("UidFatura");
			}
		}

		public bool IsContasAPagar
		{
			get
			{
				// Requires an exact, case-sensitive match. Any other text, or null, makes all
				// three flags false. The factory sets exactly this text.
				return this.TipoDeIntegracao == "CONTA A PAGAR";
			}
		}

		public bool IsLancamentoContabil
		{
			get
			{
				return this.TipoDeIntegracao == "LANCAMENTO CONTABIL";
			}
		}

		public bool IsRemessaOuTransferencia
		{
			get
			{
				return this.TipoDeIntegracao == "REMESSA OU TRANSFERÊNCIA";
			}
		}

		private int idNotaFiscal;

		private string tipoDeIntegracao;

		private DateTime data;

		private int idObjeto;

		private decimal valor;

		private Guid? uidFatura;
	}
}
