/*
 * Holds the data for closing an order: IdOrdem, a Justificativa text, the bytes and extension of
 * an authorization file, and a list of Faturavel entries. Each Faturavel has optional ValorPecas
 * and ValorServicos, a required ValorTotal, a Situacao and a NumeroDaNotaFiscal. Every setter
 * compares the new value with its field and, only when they differ, stores it and calls
 * OnPropertyChanged with the matching PropertyChangedEventArgsCache argument. Strings compare
 * ordinally, decimals by value, nullable values by both value and HasValue, and arrays and lists
 * by reference.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	public class EncerramentoDeOrdemDeServicoFrotasSemCustosDTO : DTOBase
	{
		/// <summary>
		/// One billable entry of the order. Its setters call OnPropertyChanged only on a real change.
		/// </summary>
		public class Faturavel : DTOBase
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal? valorPecas;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal? valorServicos;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal valorTotal;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string situacao;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string numeroDaNotaFiscal;

			public decimal? ValorPecas
			{
				get
				{
					return valorPecas;
				}
				set
				{
					decimal? current = valorPecas;
					// A null and a 0 value count as different, so clearing a value to null calls
					// OnPropertyChanged.
					if (!(current.GetValueOrDefault() == value.GetValueOrDefault() && current.HasValue == value.HasValue))
					{
						valorPecas = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorPecas);
					}
				}
			}

			public decimal? ValorServicos
			{
				get
				{
					return valorServicos;
				}
				set
				{
					decimal? current = valorServicos;
					// The same null-versus-zero rule as ValorPecas applies here; setting 5.00m
					// when 5m is stored counts as equal, because decimal equality ignores scale.
					if (!(current.GetValueOrDefault() == value.GetValueOrDefault() && current.HasValue == value.HasValue))
					{
						valorServicos = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorServicos);
					}
				}
			}

			/// <summary>
			/// ValorTotal is stored on its own: no setter here recomputes it from ValorPecas and
			/// ValorServicos, so whoever sets those must also set ValorTotal. Being non-nullable,
			/// it starts at 0 and cannot be cleared.
			/// </summary>
			public decimal ValorTotal
			{
				get
				{
					return valorTotal;
				}
				set
				{
					if (!decimal.Equals(valorTotal, value))
					{
						valorTotal = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorTotal);
					}
				}
			}

			public string Situacao
			{
				get
				{
					return situacao;
				}
				set
				{
					// An ordinal comparison makes a change of letter case count as a change, and
					// null and "" count as different.
					if (!string.Equals(situacao, value, StringComparison.Ordinal))
					{
						situacao = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.Situacao);
					}
				}
			}

			public string NumeroDaNotaFiscal
			{
				get
				{
					return numeroDaNotaFiscal;
				}
				set
				{
					if (!string.Equals(numeroDaNotaFiscal, value, StringComparison.Ordinal))
					{
						numeroDaNotaFiscal = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDaNotaFiscal);
					}
				}
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idOrdem;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string justificativa;

		/// <summary>
		/// The setter stores the caller's array reference, so later edits the caller makes to that
		/// array show up here without a notification.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] conteudoDoArquivoDeAutorizacao;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string extensaoDoArquivoDeAutorizacao;

		/// <summary>
		/// Starts as null; nothing in this class creates the list, so readers must check for null
		/// before they iterate.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<Faturavel> faturaveis;

		public int IdOrdem
		{
			get
			{
				return idOrdem;
			}
			set
			{
				if (idOrdem != value)
				{
					idOrdem = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdOrdem);
				}
			}
		}

		public string Justificativa
		{
			get
			{
				return justificativa;
			}
			set
			{
				if (!string.Equals(justificativa, value, StringComparison.Ordinal))
				{
					justificativa = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Justificativa);
				}
			}
		}

		public byte[] ConteudoDoArquivoDeAutorizacao
		{
			get
			{
				return conteudoDoArquivoDeAutorizacao;
			}
			set
			{
				// object.Equals on arrays compares references. Changing the bytes inside the same
				// array never calls OnPropertyChanged; only assigning a different array does.
				if (!object.Equals(conteudoDoArquivoDeAutorizacao, value))
				{
					conteudoDoArquivoDeAutorizacao = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.ConteudoDoArquivoDeAutorizacao);
				}
			}
		}

		public string ExtensaoDoArquivoDeAutorizacao
		{
			get
			{
				return extensaoDoArquivoDeAutorizacao;
			}
			set
			{
				if (!string.Equals(extensaoDoArquivoDeAutorizacao, value, StringComparison.Ordinal))
				{
					extensaoDoArquivoDeAutorizacao = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.ExtensaoDoArquivoDeAutorizacao);
				}
			}
		}

		public List<Faturavel> Faturaveis
		{
			get
			{
				return faturaveis;
			}
			set
			{
				// Reference comparison: adding to or removing from the current list does not call
				// OnPropertyChanged; only assigning another list does.
				if (!object.Equals(faturaveis, value))
				{
					faturaveis = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Faturaveis);
				}
			}
		}
	}
}
