/*
 * A sale-contract price fixing is mapped to a database table through LINQ to SQL attributes, and
 * each mapped column sits behind a property that notifies through OnPropertyChanged with a
 * JsonLabels key. The Id key is filled in by the database, and TimeStamp is the row version used
 * to detect conflicting updates. The two date setters relabel incoming values as UTC before
 * storing them. Three string constants give fixed texts for the pricing mode.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using Constants.Enums;

namespace Domain.entity
{
	/// <summary>
	/// Price fixing of a grain sale contract. Every setter raises OnPropertyChanged only when the value actually
	/// changes, so rebinding the same value causes no notification.
	/// </summary>
	[Table]
	public class FixacaoDePreco : BasicEntity
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 id;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Byte[] timeStamp;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 idContrato;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String numeroDoContratoDeFixacao;
		private DateTime data;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String tipo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 volumeFixado;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal? precoCBOT;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal? premio;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal? custos;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal? cambio;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal? precoFlat;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal? precoFlatUS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal fatorDeConversaoBushelSaca;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String mesDeReferencia;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32? anoDeReferencia;
		private DateTime? dataDeVencimento;
		/// <summary>
		/// Nothing in this class checks Tipo against these texts, so any code that compares Tipo
		/// with them must match the exact characters.
		/// </summary>
		public const string TIPO_COMPONENTE = @"Componentes de preço (CBOT, prêmio, câmbio)";
		public const string TIPO_FLAT_US = @"Preço flat em US$/sc";
		public const string TIPO_FLAT_RS = @"Preço flat em R$/sc";

		/// <summary>
		/// IsDbGenerated lets the database assign the key on insert, and LINQ to SQL writes the new
		/// value back through this setter.
		/// </summary>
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

		/// <summary>
		/// IsVersion makes LINQ to SQL send this value in update conditions. Object.Equals on two
		/// byte arrays compares references, so assigning a new array with identical bytes still
		/// counts as a change.
		/// </summary>
		[Column(IsVersion = true)]
		public override Byte[] TimeStamp
		{
			get { return timeStamp; }
			set
			{
				if (!Object.Equals(timeStamp, value))
				{
					timeStamp = value;
					OnPropertyChanged(JsonLabels.TimeStamp);
				}
			}
		}

		[Column]
		public Int32 IdContrato
		{
			get { return idContrato; }
			set
			{
				if (idContrato != value)
				{
					idContrato = value;
					OnPropertyChanged(JsonLabels.IdContrato);
				}
			}
		}

		[Column]
		public String NumeroDoContratoDeFixacao
		{
			get { return numeroDoContratoDeFixacao; }
			set
			{
				// Ordinal comparison is case-sensitive, so "abc" to "ABC" is a change, and so is
				// null to "".
				if (!String.Equals(numeroDoContratoDeFixacao, value, StringComparison.Ordinal))
				{
					numeroDoContratoDeFixacao = value;
					OnPropertyChanged(JsonLabels.NumeroDoContratoDeFixacao);
				}
			}
		}

		[Column]
		public DateTime Data
		{
			get { return data; }
			set
			{
				// DateTime.Equals compares ticks and ignores Kind. A value with the same ticks but
				// Local kind is treated as unchanged. On a change, the value is stored with its
				// clock time untouched and only relabelled, so 10:00 Local is kept as 10:00 Utc.
				if (!DateTime.Equals(data, value))
				{
					data = DateTime.SpecifyKind(value, DateTimeKind.Utc);
					OnPropertyChanged(JsonLabels.Data);
				}
			}
		}

		[Column]
		public String Tipo
		{
			get { return tipo; }
			set
			{
				if (!String.Equals(tipo, value, StringComparison.Ordinal))
				{
					tipo = value;
					OnPropertyChanged(JsonLabels.Tipo);
				}
			}
		}

		[Column]
		public Int32 VolumeFixado
		{
			get { return volumeFixado; }
			set
			{
				if (volumeFixado != value)
				{
					volumeFixado = value;
					OnPropertyChanged(JsonLabels.VolumeFixado);
				}
			}
		}

		/// <summary>
		/// The column holds up to 8 digits before the decimal point and 4 after it.
		/// </summary>
		[Column(DbType = "decimal(12,4)")]
		public Decimal? PrecoCBOT
		{
			get { return precoCBOT; }
			set
			{
				// Nullable.Equals treats two nulls as equal and null against any value as a
				// change. Decimals compare by value, so 1.0m and 1.00m are equal here even though
				// their scales differ.
				if (!Nullable.Equals(precoCBOT, value))
				{
					precoCBOT = value;
					OnPropertyChanged(JsonLabels.PrecoCBOT);
				}
			}
		}

		[Column(DbType = "decimal(12,4)")]
		public Decimal? Premio
		{
			get { return premio; }
			set
			{
				if (!Nullable.Equals(premio, value))
				{
					premio = value;
					OnPropertyChanged(JsonLabels.Premio);
				}
			}
		}

		[Column]
		public Decimal? Custos
		{
			get { return custos; }
			set
			{
				if (!Nullable.Equals(custos, value))
				{
					custos = value;
					OnPropertyChanged(JsonLabels.Custos);
				}
			}
		}

		[Column(DbType = "decimal(12,4)")]
		public Decimal? Cambio
		{
			get { return cambio; }
			set
			{
				if (!Nullable.Equals(cambio, value))
				{
					cambio = value;
					OnPropertyChanged(JsonLabels.Cambio);
				}
			}
		}

		[Column]
		public Decimal? PrecoFlat
		{
			get { return precoFlat; }
			set
			{
				if (!Nullable.Equals(precoFlat, value))
				{
					precoFlat = value;
					OnPropertyChanged(JsonLabels.PrecoFlat);
				}
			}
		}

		[Column]
		public Decimal? PrecoFlatUS
		{
			get { return precoFlatUS; }
			set
			{
				if (!Nullable.Equals(precoFlatUS, value))
				{
					precoFlatUS = value;
					OnPropertyChanged(JsonLabels.PrecoFlatUS);
				}
			}
		}

		/// <summary>
		/// The column holds up to 6 digits before the point and 6 after it. The property is not
		/// nullable, so a new instance starts at 0 until it is set.
		/// </summary>
		[Column(DbType = "decimal(12,6)")]
		public Decimal FatorDeConversaoBushelSaca
		{
			get { return fatorDeConversaoBushelSaca; }
			set
			{
				if (!Decimal.Equals(fatorDeConversaoBushelSaca, value))
				{
					fatorDeConversaoBushelSaca = value;
					OnPropertyChanged(JsonLabels.FatorDeConversaoBushelSaca);
				}
			}
		}

		[Column]
		public String MesDeReferencia
		{
			get { return mesDeReferencia; }
			set
			{
				if (!String.Equals(mesDeReferencia, value, StringComparison.Ordinal))
				{
					mesDeReferencia = value;
					OnPropertyChanged(JsonLabels.MesDeReferencia);
				}
			}
		}

		[Column]
		public Int32? AnoDeReferencia
		{
			get { return anoDeReferencia; }
			set
			{
				if (!Nullable.Equals(anoDeReferencia, value))
				{
					anoDeReferencia = value;
					OnPropertyChanged(JsonLabels.AnoDeReferencia);
				}
			}
		}

		[Column]
		public DateTime? DataDeVencimento
		{
			get { return dataDeVencimento; }
			set
			{
				if (!Nullable.Equals(dataDeVencimento, value))
				{
					// A null value is stored as null. A non-null value keeps its ticks and is
					// relabelled Utc, as in Data, and the equality check above also ignores Kind.
					dataDeVencimento = value != null ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
					OnPropertyChanged(JsonLabels.DataDeVencimento);
				}
			}
		}
	}
}
