/*
 * Holds the filter for a ledger report: a date range, lists of company and account ids, and a flag
 * for opening and closing terms. Each setter returns early when the value is unchanged; otherwise
 * it stores the value and calls the inherited OnPropertyChanged with this property's entry from
 * PropertyChangedEventArgsCache. Both dates are stamped as UTC on the way in. Copia and Clona
 * duplicate a filter and give the copy its own id lists.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
	public class FiltroDoLivroRazaoIRPFDTO : DTOBase
	{
		#region Campos
		private DateTime dataInicial;
		private DateTime dataFinal;
		private List<int> idsEmpresas;
		private List<int> idsContas;
		private bool incluirTermosDeAberturaEEncerramento;
		#endregion //Campos
		#region Propriedades        
		public DateTime DataInicial 
		{
			get { return this.dataInicial; }
			set
			{
				// DateTime.Equals compares ticks only. A value that differs from the stored one
				// only in Kind counts as equal, so it is neither re-stamped nor announced.
				if (DateTime.Equals(this.dataInicial, value))
					return;

				// SpecifyKind relabels the value without converting it, so a local 10:00 is stored
				// as 10:00 UTC.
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
		
		public List<int> IdsEmpresas 
		{
			get { return this.idsEmpresas; }
			set
			{
				// For lists, object.Equals compares references. A new list with the same contents
				// still replaces the old one and raises a notification.
				if (object.Equals(this.idsEmpresas, value))
					return;

				this.idsEmpresas = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdsEmpresas);
			}
		}

		public List<int> IdsContas
		{
			get { return this.idsContas; }
			set
			{
				if (object.Equals(this.idsContas, value))
					return;

				this.idsContas = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdsContas);
			}
		}


		public bool IncluirTermosDeAberturaEEncerramento
		{
			get { return this.incluirTermosDeAberturaEEncerramento; }
			set
			{
				if (this.incluirTermosDeAberturaEEncerramento == value)
					return;

				this.incluirTermosDeAberturaEEncerramento = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IncluirTermosDeAberturaEEncerramento);
			}
		}		
		
		#endregion //Propriedades

		/// <summary>
		/// Copies the two dates and new copies of both id lists, so later edits to one filter's
		/// lists leave the other's alone. Both source lists must be non-null, because ToList throws
		/// on null.
		/// </summary>
		public static void Copia(FiltroDoLivroRazaoIRPFDTO origem, FiltroDoLivroRazaoIRPFDTO destino)
		{
			destino.DataInicial = origem.DataInicial;
			destino.DataFinal = origem.DataFinal;
			destino.IdsEmpresas   = origem.IdsEmpresas  .ToList();
			destino.IdsContas  = origem.IdsContas .ToList();
		}
		/// <summary>
		/// Because the new instance starts with default values, every assignment in Copia passes
		/// the equality check and fires, but no handlers are attached yet.
		/// </summary>
		public FiltroDoLivroRazaoIRPFDTO Clona()
		{
			FiltroDoLivroRazaoIRPFDTO copia = new FiltroDoLivroRazaoIRPFDTO();
			Copia(this, copia);
			return copia;
		}
	}
}
