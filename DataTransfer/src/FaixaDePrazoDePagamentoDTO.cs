/*
 * Describes a payment-term band: a ValorLimite and an ordered list of Prazo installments, each
 * with NumeroDaParcela, Percentagem and DiasDePrazo. Setters store a value and call
 * OnPropertyChanged only when it really changes. The band's Valida gathers every problem into one
 * StringBuilder: its own limit, each Prazo's own Valida message, the percentage sum and the day
 * ordering. It then throws a single Exception holding all the lines, except that an empty Prazos
 * list makes it throw at once. Copy and Clone build fresh Prazo objects, while TimeStamp keeps the
 * same array reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace DataTransfer.DTO
{
	/// <summary>
	/// With DataContract, the DataMember Name values are what gets serialized, so renaming a
	/// property keeps the serialized form, but changing a Name value does not.
	/// </summary>
	[DataContract(Name = "DC036")]
	public class FaixaDePrazoDePagamentoDTO : DTOBase
	{
		[DataContract(Name = "DC037")]
		public class Prazo : DTOBase
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int id;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idFaixa;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int numeroDaParcela;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal percentagem;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int diasDePrazo;

			[DataMember(Name = "A")]
			public int Id
			{
				get
				{
					return id;
				}
				set
				{
					if (id != value)
					{
						id = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
					}
				}
			}

			[DataMember(Name = "B")]
			public int IdFaixa
			{
				get
				{
					return idFaixa;
				}
				set
				{
					if (idFaixa != value)
					{
						idFaixa = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.IdFaixa);
					}
				}
			}

			[DataMember(Name = "C")]
			public int NumeroDaParcela
			{
				get
				{
					return numeroDaParcela;
				}
				set
				{
					if (numeroDaParcela != value)
					{
						numeroDaParcela = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDaParcela);
					}
				}
			}

			[DataMember(Name = "D")]
			public decimal Percentagem
			{
				get
				{
					return percentagem;
				}
				set
				{
					if (!decimal.Equals(percentagem, value))
					{
						percentagem = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.Percentagem);
					}
				}
			}

			[DataMember(Name = "E")]
			public int DiasDePrazo
			{
				get
				{
					return diasDePrazo;
				}
				set
				{
					if (diasDePrazo != value)
					{
						diasDePrazo = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.DiasDePrazo);
					}
				}
			}

			/// <summary>
			/// Copy sets every field through the setters, so destino calls OnPropertyChanged for each value that
			/// differs.
			/// </summary>
			public static void Copy(Prazo origem, Prazo destino)
			{
				destino.DiasDePrazo = origem.DiasDePrazo;
				destino.Id = origem.Id;
				destino.IdFaixa = origem.IdFaixa;
				destino.NumeroDaParcela = origem.NumeroDaParcela;
				destino.Percentagem = origem.Percentagem;
			}

			/// <summary>
			/// A new Prazo starts with every field at 0, so Copy calls OnPropertyChanged on it for
			/// each nonzero value of the source; the result shares nothing with this instance.
			/// </summary>
			public Prazo Clone()
			{
				Prazo prazo = new Prazo();
				Copy(this, prazo);
				return prazo;
			}

			/// <summary>
			/// Only zero is rejected; negative values pass here. Both checks run before the throw,
			/// so a Prazo with NumeroDaParcela 2 and both values 0 gives two lines that each name
			/// parcela 2.
			/// </summary>
			public void Valida()
			{
				StringBuilder stringBuilder = new StringBuilder();
				if (Percentagem == 0)
				{
					stringBuilder.AppendLine(string.Format("Percentagem da parcela {0} não informada!", NumeroDaParcela));
				}
				if (DiasDePrazo == 0)
				{
					stringBuilder.AppendLine(string.Format("Dias de prazo da parcela {0} não informado!", NumeroDaParcela));
				}
				if (stringBuilder.Length > 0)
				{
					// The band's Valida catches this Exception and appends its Message to its own
					// list.
					throw new Exception(stringBuilder.ToString());
				}
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int id;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] timeStamp;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal valorLimite;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<Prazo> prazos;

		[DataMember(Name = "A")]
		public int Id
		{
			get
			{
				return id;
			}
			set
			{
				if (id != value)
				{
					id = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
				}
			}
		}

		[DataMember(Name = "B")]
		public byte[] TimeStamp
		{
			get
			{
				return timeStamp;
			}
			set
			{
				if (!object.Equals(timeStamp, value))
				{
					timeStamp = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
				}
			}
		}

		[DataMember(Name = "C")]
		public decimal ValorLimite
		{
			get
			{
				return valorLimite;
			}
			set
			{
				if (!decimal.Equals(valorLimite, value))
				{
					valorLimite = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorLimite);
				}
			}
		}

		[DataMember(Name = "D")]
		public List<Prazo> Prazos
		{
			get
			{
				return prazos;
			}
			set
			{
				if (!object.Equals(prazos, value))
				{
					prazos = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Prazos);
				}
			}
		}

		public void Valida()
		{
			StringBuilder stringBuilder = new StringBuilder();
			// A limit of 0 or less only adds a line; the other checks still run.
			if (ValorLimite <= 0)
			{
				stringBuilder.AppendLine("Valor limite inválido ou não informado!");
			}
			// With no Prazos the method throws at once, with the limit line too if it was added,
			// and skips the sum and ordering checks.
			if (!Prazos.Any())
			{
				stringBuilder.AppendLine("Nenhum prazo informado!");
				throw new Exception(stringBuilder.ToString());
			}
			// Each Prazo's exception is caught so that the errors of every installment are
			// collected instead of stopping at the first one.
			Prazos.ForEach(delegate(Prazo p)
			{
				try
				{
					p.Valida();
				}
				catch (Exception exception)
				{
					stringBuilder.AppendLine(exception.Message);
				}
			});
			// Sum over a decimal selector returns a decimal, so the nullable always has a value,
			// and the test only asks whether the sum is exactly 100. For example, 30 + 30 + 40
			// passes, but 33.33 three times gives 99.99 and fails.
			decimal? somaDasPercentagens = Prazos.Sum((Prazo p) => p.Percentagem);
			if (!((somaDasPercentagens.GetValueOrDefault() == new decimal(100)) & somaDasPercentagens.HasValue))
			{
				stringBuilder.AppendLine("Soma das percentagens diferente de 100%");
			}
			// Days must strictly increase in list order, starting above 0: 30, 60, 90 passes,
			// while 30, 30 or 60, 30 fails. Order is taken from the list and not from
			// NumeroDaParcela. The break keeps the message from being added more than once.
			int diasDePrazoAnterior = 0;
			foreach (Prazo prazo in Prazos)
			{
				if (prazo.DiasDePrazo <= diasDePrazoAnterior)
				{
					stringBuilder.AppendLine("Dias de prazo incoerentes entre parcelas!");
					break;
				}
				diasDePrazoAnterior = prazo.DiasDePrazo;
			}
			if (stringBuilder.Length > 0)
			{
				throw new Exception(stringBuilder.ToString());
			}
		}

		/// <summary>
		/// Prazos gets a new list first, so its notification fires once on that assignment and the
		/// later Adds raise none. origem.Prazos must not be null for the foreach.
		/// </summary>
		public static void Copy(FaixaDePrazoDePagamentoDTO origem, FaixaDePrazoDePagamentoDTO destino)
		{
			destino.Id = origem.Id;
			destino.TimeStamp = origem.TimeStamp;
			destino.ValorLimite = origem.ValorLimite;
			destino.Prazos = new List<Prazo>();
			foreach (Prazo prazo in origem.Prazos)
			{
				destino.Prazos.Add(prazo.Clone());
			}
		}

		public FaixaDePrazoDePagamentoDTO Clone()
		{
			FaixaDePrazoDePagamentoDTO faixaDePrazoDePagamentoDTO = new FaixaDePrazoDePagamentoDTO();
			Copy(this, faixaDePrazoDePagamentoDTO);
			return faixaDePrazoDePagamentoDTO;
		}
	}
}
