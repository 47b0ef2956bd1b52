/*
 * Holds a ledger filter for one account: a UTC-stamped date range, an integer account id, a string
 * account for the DRE, a fiscal-year closing flag and a list of company ids. Every setter skips
 * unchanged values. Otherwise it stores the value and calls the inherited OnPropertyChanged with
 * this property's entry from PropertyChangedEventArgsCache. The constructor gives non-default
 * starting values.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	public class FiltroDoRazaoIRPFDTO : DTOBase
	{
		#region Campos
		private DateTime dataInicial;
		private DateTime dataFinal;
		private int idContaContabil;
		private string contaDoDRE;
		private bool isConsiderarEncerramentoExercicio;
		private List<int> idsEmpresas;
		#endregion //Campos
		#region Propriedades        
		public DateTime DataInicial 
		{
			get { return this.dataInicial; }
			set
			{
				if (DateTime.Equals(this.dataInicial, value))
					return;

				// Relabels the kind without shifting the clock time. Ticks-only equality above
				// means a kind-only change is ignored.
				this.dataInicial = DateTime.SpecifyKind(value, DateTimeKind.Utc);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.DataInicial);
			}
		}

		public DateTime DataFinal
		{
			get { return this.dataFinal; }
			set
			{
				if (DateTime.Equals(this.dataFinal, value))
					return;

				this.dataFinal = DateTime.SpecifyKind(value, DateTimeKind.Utc);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.DataFinal);
			}
		}
		
		public int IdContaContabil 
		{
			get { return this.idContaContabil; }
			set
			{
				if (this.idContaContabil == value)
					return;

				this.idContaContabil = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaContabil);
			}
		}

		public string ContaDoDRE
		{
			get { return this.contaDoDRE; }
			set
			{
				// string.Equals is ordinal and accepts nulls, so setting null over null raises
				// nothing.
				if (string.Equals(this.contaDoDRE, value))
					return;

				this.contaDoDRE = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.ContaDoDRE);
			}
		}

		public bool IsConsiderarEncerramentoExercicio
		{
			get { return this.isConsiderarEncerramentoExercicio; }
			set
			{
				if (this.isConsiderarEncerramentoExercicio == value)
					return;

				this.isConsiderarEncerramentoExercicio = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IsConsiderarEncerramentoExercicio);
			}
		}

		public List<int> IdsEmpresas 
		{
			get { return this.idsEmpresas; }
			set
			{
				// Reference comparison: assigning the same list instance again is silent, even
				// after its contents changed.
				if (object.Equals(this.idsEmpresas, value))
					return;

				this.idsEmpresas = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdsEmpresas);
			}
		}

		#endregion //Propriedades
		
		/// <summary>
		/// IdsEmpresas starts as an empty list rather than null. The flag starts true instead of
		/// the field default of false. Both go through the setters before any handler can
		/// subscribe.
		/// </summary>
		public FiltroDoRazaoIRPFDTO()
		{
			this.IdsEmpresas = new List<int>();
			this.IsConsiderarEncerramentoExercicio = true;
		}
	}
}
