/*
 * Holds one movement of a fixed-asset item as a bindable data object. Each property setter
 * compares the incoming value with its backing field, returns early when they are equal, and
 * otherwise stores it and calls the inherited OnPropertyChanged with the matching PropertyNames
 * entry. The two date setters also relabel the stored value as UTC without shifting its clock
 * time. No validation or cross-property logic runs, so any combination of ids, dates and amounts
 * is accepted as given.
 */
using System;
using PropertyChanged;

namespace DataTransfer.DTO
{	/// <summary>Classe de transferência de dados de movimentos de bens imobilizados. </summary>
	public class MovimentoDeImobilizadoDTO : DTOBase
	{
		#region Atributos e Propriedades

		
		/// <summary>Identificador do movimento. </summary>
		public int Id
		{
			get { return this.id; }
			set
			{
				// The early return keeps binding listeners silent when the same id is assigned
				// again; only a real change reaches OnPropertyChanged.
				if (this.id == value)
					return;
				this.id = value;
				this.OnPropertyChanged(PropertyNames.Id);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		int id;

		/// <summary>Controle de repetição. </summary>
		public byte[] TimeStamp
		{
			get { return this.timeStamp; }
			set
			{
				// object.Equals on arrays compares references, so a new array with identical bytes
				// still raises a notification, while reassigning the same instance does not.
				if (object.Equals(this.timeStamp, value))
					return;
				this.timeStamp = value;
				this.OnPropertyChanged(PropertyNames.TimeStamp);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		byte[] timeStamp;

		/// <summary>Identificador do item. </summary>
		public int IdItem
		{
			get { return this.idItem; }
			set
			{
				if (this.idItem == value)
					return;
				this.idItem = value;
				this.OnPropertyChanged(PropertyNames.IdItem);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		int idItem;

		/// <summary>Tipo de movimento: 1 = Aquisição, 2 = Baixa, etc... </summary>
		public int IdTipo
		{
			get { return this.idTipo; }
			set
			{
				if (this.idTipo == value)
					return;
				this.idTipo = value;
				this.OnPropertyChanged(PropertyNames.IdTipo);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		int idTipo;

		/// <summary>Usuario que executou/salvou a operação. </summary>
		public int IdUsuario
		{
			get { return this.idUsuario; }
			set
			{
				if (this.idUsuario == value)
					return;
				this.idUsuario = value;
				this.OnPropertyChanged(PropertyNames.IdUsuario);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		int idUsuario;

		/// <summary>Ano agrícola ao qual a transação pertence. </summary>
		public int? IdAnoAgricola
		{
			get { return this.idAnoAgricola; }
			set
			{
				if (object.Equals(this.idAnoAgricola, value))
					return;
				this.idAnoAgricola = value;
				this.OnPropertyChanged(PropertyNames.IdAnoAgricola);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		int? idAnoAgricola;

		/// <summary>Data de fechamento do ano agrícola ao qual a transação pertence. </summary>
		public DateTime? DataDeReferencia
		{
			get { return this.dataDeReferencia; }
			set
			{
				// DateTime equality compares ticks and ignores Kind, so a value whose clock time
				// equals the stored one is skipped even if its Kind is Local or Unspecified.
				if (object.Equals(this.dataDeReferencia, value))
					return;
				// SpecifyKind only changes the label: 10:00 Local is stored as 10:00 Utc, not
				// converted; null passes through as null.
				this.dataDeReferencia = value != null ? new DateTime?(DateTime.SpecifyKind(value.Value, DateTimeKind.Utc)) : null;
				this.OnPropertyChanged(PropertyNames.DataDeReferencia);
			}
		}
        private DateTime? dataDeReferencia;

		/// <summary>Data do movimento. </summary>
		public DateTime DataDoMovimento
		{
			get { return this.dataDoMovimento; }
			set
			{
				if (object.Equals(this.dataDoMovimento, value))
					return;
				this.dataDoMovimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
				this.OnPropertyChanged(PropertyNames.DataDoMovimento);
			}
		}
        private DateTime dataDoMovimento;
		
		/// <summary>Valor do movimento. </summary>
		public decimal Valor
		{
			get { return this.valor; }
			set
			{
				// Decimal equality ignores scale, so setting 5.00m over a stored 5m returns here
				// and the stored value keeps its original scale.
				if (object.Equals(this.valor, value))
					return;
				this.valor = value;
				this.OnPropertyChanged(PropertyNames.Valor);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		decimal valor;
		
		#endregion
	}
}
