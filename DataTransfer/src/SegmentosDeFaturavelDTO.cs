/*
 * Holds a billable item's original due date, situation and material and service values, next to a
 * list of Segmento entries that carry their own values. Every setter returns early when the new
 * value equals the stored one. Otherwise it stores the value and raises OnPropertyChanged from
 * DTOBase with cached event args, first for any computed property that depends on it. The segment
 * totals read only the first two entries of Segmentos and are zero while the list is null or
 * shorter than two.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DataTransfer.DTO
{
	public class SegmentosDeFaturavelDTO : DTOBase
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idFaturavel;
		public int IdFaturavel
		{
			get => this.idFaturavel;
			set
			{
				if (this.idFaturavel == value)
					return;
				this.idFaturavel = value;
				// OnPropertyChanged is called only after the field changes, so setting an equal value raises
				// nothing.
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdFaturavel);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] timeStamp;
		public byte[] TimeStamp
		{
			get => this.timeStamp;
			set
			{
				// object.Equals compares array references, so a new array with the same bytes
				// counts as a change and raises the event.
				if (object.Equals(this.timeStamp, value))
					return;
				this.timeStamp = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
			}
		}

		private DateTime dataDeVencimento;
		public DateTime DataDeVencimentoOriginal
		{
			get
			{
				return this.dataDeVencimento;
			}
			set
			{
				// The check runs before SpecifyKind, and DateTime.Equals compares ticks only. A
				// value with the same ticks but another Kind therefore returns here without being
				// stored.
				if (DateTime.Equals(this.dataDeVencimento, value))
					return;
				// SpecifyKind relabels the value as UTC without shifting it, so 10:00 Local is
				// stored as 10:00 Utc.
				this.dataDeVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.DataDeVencimentoOriginal);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string situacaoOriginal;
		public string SituacaoOriginal
		{
			get => this.situacaoOriginal;
			set
			{
				if (string.Equals(this.situacaoOriginal, value, StringComparison.Ordinal))
					return;
				this.situacaoOriginal = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.SituacaoOriginal);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal valorMateriaisOriginal;
		public Decimal ValorMateriaisOriginal
		{
			get => this.valorMateriaisOriginal;
			set
			{
				if (Decimal.Equals(this.valorMateriaisOriginal, value))
					return;
				this.valorMateriaisOriginal = value;
				// ValorTotalOriginal is computed from this field, so it is notified too.
				this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorTotalOriginal);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorMateriaisOriginal);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal valorServicosOriginal;
		public Decimal ValorServicosOriginal
		{
			get => this.valorServicosOriginal;
			set
			{
				if (Decimal.Equals(this.valorServicosOriginal, value))
					return;
				this.valorServicosOriginal = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorTotalOriginal);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorServicosOriginal);
			}
		}

		public Decimal ValorTotalOriginal => this.ValorMateriaisOriginal + this.ValorServicosOriginal;

		/// <summary>
		/// Example: segments with ValorMateriais 100, 50 and 30 give 150, since a third entry is
		/// ignored, and a single segment gives 0.
		/// </summary>
		public Decimal ValorTotalMateriais => this.Segmentos != null && this.Segmentos.Count >= 2 ? this.Segmentos[0].ValorMateriais + this.Segmentos[1].ValorMateriais : Decimal.Zero;

		public Decimal ValorTotalServicos => this.Segmentos != null && this.Segmentos.Count >= 2 ? this.Segmentos[0].ValorServicos + this.Segmentos[1].ValorServicos : Decimal.Zero;

		public Decimal ValorTotal => this.Segmentos != null && this.Segmentos.Count >= 2 ? this.Segmentos[0].ValorTotal + this.Segmentos[1].ValorTotal : Decimal.Zero;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<SegmentosDeFaturavelDTO.Segmento> segmentos;
		public List<SegmentosDeFaturavelDTO.Segmento> Segmentos
		{
			get => this.segmentos;
			set
			{
				// Compares references, so adding or removing items in the current list never
				// passes through this setter and raises no event for the totals.
				if (object.Equals(this.segmentos, value))
					return;
				this.segmentos = value;
				// Changes inside a Segmento raise events on that Segmento only, so the parent
				// totals are notified only when the list itself is replaced.
				this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorTotalMateriais);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorTotalServicos);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorTotal);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Segmentos);
			}
		}

		/// <summary>
		/// One segment of the billable item, with its own due date, situation and values. The
		/// parent's totals add this ValorTotal only for the first two segments.
		/// </summary>
		public class Segmento : DTOBase
		{
			private DateTime dataDeVencimento;
			public DateTime DataDeVencimento
			{
				get
				{
					return this.dataDeVencimento;
				}
				set
				{
					if (DateTime.Equals(this.dataDeVencimento, value))
						return;
					// Uses the same UTC relabeling as DataDeVencimentoOriginal, and the equality
					// check again ignores Kind.
					this.dataDeVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
					this.OnPropertyChanged(PropertyChangedEventArgsCache.DataDeVencimento);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string situacao;
			public string Situacao
			{
				get => this.situacao;
				set
				{
					if (string.Equals(this.situacao, value, StringComparison.Ordinal))
						return;
					this.situacao = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Situacao);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Decimal valorMateriais;
			public Decimal ValorMateriais
			{
				get => this.valorMateriais;
				set
				{
					if (Decimal.Equals(this.valorMateriais, value))
						return;
					this.valorMateriais = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorTotal);
					this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorMateriais);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Decimal valorServicos;
			public Decimal ValorServicos
			{
				get => this.valorServicos;
				set
				{
					if (Decimal.Equals(this.valorServicos, value))
						return;
					this.valorServicos = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorTotal);
					this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorServicos);
				}
			}

			public Decimal ValorTotal => this.ValorMateriais + this.ValorServicos;
		}
	}
}
