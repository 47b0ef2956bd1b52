/*
 * Maps one row of a crop price scenario. IdCenario and IdItemDeEstoque link a stock item to the
 * scenario, and PrecoBruto, Descontos and PrecoLiquido hold its prices as mapped columns. Each
 * setter compares against the stored field and calls the inherited OnPropertyChanged only when the
 * value differs, so re-assigning an equal value is silent.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using Constants.Enums;

namespace Domain.entity
{
	/// <summary>
	/// Price of one stock item within a crop price scenario.
	/// </summary>
	[Table]
	public class ItemDeCenarioDePrecosAgricolas : BasicEntity
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 id;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Byte[] timeStamp;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 idCenario;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 idItemDeEstoque;
		/// <summary>
		/// The price columns carry no DbType, so their precision and scale come from the table's
		/// own definition, and digits beyond that scale are lost on save.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal precoBruto;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal descontos;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal precoLiquido;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String nomeDoItemDeEstoque;

		/// <summary>
		/// Key generated by the database on insert; a new item keeps 0 until then.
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

		/// <summary>
		/// Plain integer keys with no association mapping, so nothing here checks that the scenario
		/// or the stock item exists.
		/// </summary>
		[Column]
		public Int32 IdCenario
		{
			get { return idCenario; }
			set
			{
				if (idCenario != value)
				{
					idCenario = value;
					OnPropertyChanged(JsonLabels.IdCenario);
				}
			}
		}

		[Column]
		public Int32 IdItemDeEstoque
		{
			get { return idItemDeEstoque; }
			set
			{
				if (idItemDeEstoque != value)
				{
					idItemDeEstoque = value;
					OnPropertyChanged(JsonLabels.IdItemDeEstoque);
				}
			}
		}

		[Column]
		public Decimal PrecoBruto
		{
			get { return precoBruto; }
			set
			{
				// Decimal.Equals ignores scale: changing 10.0 to 10.00 counts as equal, raises no
				// notification and keeps 10.0.
				if (!Decimal.Equals(precoBruto, value))
				{
					precoBruto = value;
					OnPropertyChanged(JsonLabels.PrecoBruto);
				}
			}
		}

		[Column]
		public Decimal Descontos
		{
			get { return descontos; }
			set
			{
				if (!Decimal.Equals(descontos, value))
				{
					descontos = value;
					OnPropertyChanged(JsonLabels.Descontos);
				}
			}
		}

		/// <summary>
		/// PrecoLiquido is stored on its own and not recomputed from PrecoBruto and Descontos, so
		/// whoever changes either must also set it; for example 100 gross with 8 discounts gives
		/// 92.
		/// </summary>
		[Column]
		public Decimal PrecoLiquido
		{
			get { return precoLiquido; }
			set
			{
				if (!Decimal.Equals(precoLiquido, value))
				{
					precoLiquido = value;
					OnPropertyChanged(JsonLabels.PrecoLiquido);
				}
			}
		}

		/// <summary>
		/// Not mapped; display name filled from the stock item, not stored.
		/// </summary>
		public String NomeDoItemDeEstoque
		{
			get { return nomeDoItemDeEstoque; }
			set
			{
				// Ordinal comparison, so a name differing only in case or accents counts as a
				// change.
				if (!String.Equals(nomeDoItemDeEstoque, value, StringComparison.Ordinal))
				{
					nomeDoItemDeEstoque = value;
					OnPropertyChanged(JsonLabels.NomeDoItemDeEstoque);
				}
			}
		}
	}
}
