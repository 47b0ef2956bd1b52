/*
 * LINQ to SQL entity whose Column-marked properties form the persisted row, while DataVencimento,
 * ValorDoObjeto, ValorPago and SaldoAPagar live only in memory. Every setter compares the new
 * value with its field. Only when they differ does it store the value and call OnPropertyChanged
 * with a JsonLabels constant, so reassigning an equal value raises nothing. DataVencimento is the
 * single setter that alters what it stores, stamping the date as UTC.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using Constants.Enums;

namespace Domain.entity
{
	[Table]
	public class IntegracaoDeNotaFiscalDeFornecedor : BasicEntity
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 id;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Byte[] timeStamp;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 idNotaFiscal;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String tipoDeIntegracao;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DateTime data;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 idObjeto;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal valor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Guid? uidFatura;
		/// <summary>
		/// Unlike the other fields, this one carries no DebuggerBrowsable attribute, so the
		/// debugger shows it next to its property.
		/// </summary>
		private DateTime? dataVencimento;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal valorDoObjeto;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal? valorPago;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal? saldoAPagar;

		[Column(IsPrimaryKey = true, IsDbGenerated = true)]
		public override Int32 Id
		{
			get { return id; }
			set
			{
				if (id != value)
				{
					id = value;
					OnPropertyChanged(JsonLabels.Id);
				}
			}
		}

		[Column(IsVersion = true)]
		public override Byte[] TimeStamp
		{
			get { return timeStamp; }
			set
			{
				// Object.Equals on two byte arrays compares references, so a new array with
				// identical bytes still counts as a change and raises the notification.
				if (!Object.Equals(timeStamp, value))
				{
					timeStamp = value;
					OnPropertyChanged(JsonLabels.TimeStamp);
				}
			}
		}

		[Column]
		public Int32 IdNotaFiscal
		{
			get { return idNotaFiscal; }
			set
			{
				if (idNotaFiscal != value)
				{
					idNotaFiscal = value;
					OnPropertyChanged(JsonLabels.IdNotaFiscal);
				}
			}
		}

		[Column]
		public String TipoDeIntegracao
		{
			get { return tipoDeIntegracao; }
			set
			{
				// Ordinal comparison is case-sensitive; two nulls count as equal, while null
				// against an empty string does not.
				if (!String.Equals(tipoDeIntegracao, value, StringComparison.Ordinal))
				{
					tipoDeIntegracao = value;
					OnPropertyChanged(JsonLabels.TipoDeIntegracao);
				}
			}
		}

		[Column]
		public DateTime Data
		{
			get { return data; }
			set
			{
				// DateTime equality looks at ticks only, so a value that differs from the stored
				// one only in Kind is not stored.
				if (!DateTime.Equals(data, value))
				{
					data = value;
					OnPropertyChanged(JsonLabels.Data);
				}
			}
		}

		[Column]
		public Int32 IdObjeto
		{
			get { return idObjeto; }
			set
			{
				if (idObjeto != value)
				{
					idObjeto = value;
					OnPropertyChanged(JsonLabels.IdObjeto);
				}
			}
		}

		[Column]
		public Decimal Valor
		{
			get { return valor; }
			set
			{
				if (!Decimal.Equals(valor, value))
				{
					valor = value;
					OnPropertyChanged(JsonLabels.Valor);
				}
			}
		}

		[Column]
		public Guid? UidFatura
		{
			get { return uidFatura; }
			set
			{
				if (!Nullable.Equals(uidFatura, value))
				{
					uidFatura = value;
					OnPropertyChanged(JsonLabels.UidFatura);
				}
			}
		}

		public DateTime? DataVencimento
		{
			get { return dataVencimento; }
			set
			{
				if (!Nullable.Equals(dataVencimento, value))
				{
					// SpecifyKind relabels without converting: 10:00 Local is stored as 10:00 Utc.
					// Because the check above ignores Kind, assigning the same ticks with another
					// Kind leaves the stored value untouched.
					dataVencimento = value != null ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
					OnPropertyChanged(JsonLabels.DataVencimento);
				}
			}
		}

		public Decimal ValorDoObjeto
		{
			get { return valorDoObjeto; }
			set
			{
				if (!Decimal.Equals(valorDoObjeto, value))
				{
					valorDoObjeto = value;
					OnPropertyChanged(JsonLabels.ValorDoObjeto);
				}
			}
		}

		public Decimal? ValorPago
		{
			get { return valorPago; }
			set
			{
				if (!Nullable.Equals(valorPago, value))
				{
					valorPago = value;
					OnPropertyChanged(JsonLabels.ValorPago);
				}
			}
		}

		public Decimal? SaldoAPagar
		{
			get { return saldoAPagar; }
			set
			{
				if (!Nullable.Equals(saldoAPagar, value))
				{
					saldoAPagar = value;
					OnPropertyChanged(JsonLabels.SaldoAPagar);
				}
			}
		}
	}
}
