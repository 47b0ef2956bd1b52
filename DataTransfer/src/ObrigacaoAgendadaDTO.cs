/*
 * Holds one scheduled obligation for a client, with change-notifying properties whose setters
 * store the value and raise OnPropertyChanged only when it differs. DiasFaltantes has no field of
 * its own; it is computed from DataAgendada on each read, and the DataAgendada setter raises its
 * name as well so bound views refresh it. DataAgendada is relabelled as UTC on assignment, while
 * DataDaUltimaAtualizacao is stored as given.
 */
using System;
using Constants;

namespace DataTransfer.DTO
{
	public class ObrigacaoAgendadaDTO : DTOBase
	{
		public int Id
		{
			get => idField;
			set
			{
				if (idField != value)
				{
					idField = value;
					OnPropertyChanged(PropertyNames.Id);
				}
			}
		}
		
		public byte[] TimeStamp
		{
			get => timeStampField;
			set
			{
				// object.Equals compares arrays by reference, so assigning a new array with
				// identical bytes still counts as a change and notifies. Changing bytes inside the
				// stored array raises nothing.
				if (!Equals(timeStampField, value))
				{
					timeStampField = value;
					OnPropertyChanged(PropertyNames.TimeStamp);
				}
			}
		}
		
		public int IdCliente
		{
			get => idClienteField;
			set
			{
				if (idClienteField != value)
				{
					idClienteField = value;
					OnPropertyChanged(PropertyNames.IdCliente);
				}
			}
		}
		
		public int? IdObrigacao
		{
			get => idObrigacaoField;
			set
			{
				if (idObrigacaoField != value)
				{
					idObrigacaoField = value;
					OnPropertyChanged(PropertyNames.IdObrigacao);
				}
			}
		}
		
		public int? IdUsuario
		{
			get => idUsuarioField;
			set
			{
				if (idUsuarioField != value)
				{
					idUsuarioField = value;
					OnPropertyChanged(PropertyNames.IdUsuario);
				}
			}
		}
		
		public DateTime DataAgendada
		{
			get => dataAgendadaField;
			set
			{
				if (!dataAgendadaField.Equals(value))
				{
					dataAgendadaField = DateTime.SpecifyKind(value, DateTimeKind.Utc);
					// DiasFaltantes is derived from this value and has no setter, so its
					// notification is raised here; without it, bound views would keep the old
					// count.
					OnPropertyChanged(PropertyNames.DiasFaltantes);
					OnPropertyChanged(PropertyNames.DataAgendada);
				}
			}
		}
		
		public string Nome
		{
			get => nomeField;
			set
			{
				if (!string.Equals(nomeField, value, StringComparison.Ordinal))
				{
					nomeField = value;
					OnPropertyChanged(PropertyNames.Nome);
				}
			}
		}
		
		public string Situacao
		{
			get => situacaoField;
			set
			{
				if (!string.Equals(situacaoField, value, StringComparison.Ordinal))
				{
					situacaoField = value;
					OnPropertyChanged(PropertyNames.Situacao);
				}
			}
		}
		
		public string NumeroDocumento
		{
			get => numeroDocumentoField;
			set
			{
				if (!string.Equals(numeroDocumentoField, value, StringComparison.Ordinal))
				{
					numeroDocumentoField = value;
					OnPropertyChanged(PropertyNames.NumeroDocumento);
				}
			}
		}
		
		public DateTime? DataDaUltimaAtualizacao
		{
			get => dataDaUltimaAtualizacaoField;
			set
			{
				// The nullable comparison handles null on either side. Unlike DataAgendada, no
				// Kind is applied here, so a Local or Unspecified value is kept as it is.
				if (dataDaUltimaAtualizacaoField != value)
				{
					dataDaUltimaAtualizacaoField = value;
					OnPropertyChanged(PropertyNames.DataDaUltimaAtualizacao);
				}
			}
		}
		
		public string Observacao
		{
			get => observacaoField;
			set
			{
				if (!string.Equals(observacaoField, value, StringComparison.Ordinal))
				{
					observacaoField = value;
					OnPropertyChanged(PropertyNames.Observacao);
				}
			}
		}
		
		public string TipoDeObrigacao
		{
			get => tipoDeObrigacaoField;
			set
			{
				if (!string.Equals(tipoDeObrigacaoField, value, StringComparison.Ordinal))
				{
					tipoDeObrigacaoField = value;
					OnPropertyChanged(PropertyNames.TipoDeObrigacao);
				}
			}
		}
		
		public string NomeDoCliente
		{
			get => nomeDoClienteField;
			set
			{
				if (!string.Equals(nomeDoClienteField, value, StringComparison.Ordinal))
				{
					nomeDoClienteField = value;
					OnPropertyChanged(PropertyNames.NomeDoCliente);
				}
			}
		}
		
		public string CnpjCpfDoCliente
		{
			get => cnpjCpfDoClienteField;
			set
			{
				if (!string.Equals(cnpjCpfDoClienteField, value, StringComparison.Ordinal))
				{
					cnpjCpfDoClienteField = value;
					OnPropertyChanged(PropertyNames.CnpjCpfDoCliente);
				}
			}
		}
		
		public string NomeDoUsuario
		{
			get => nomeDoUsuarioField;
			set
			{
				if (!string.Equals(nomeDoUsuarioField, value, StringComparison.Ordinal))
				{
					nomeDoUsuarioField = value;
					OnPropertyChanged(PropertyNames.NomeDoUsuario);
				}
			}
		}
		
		public bool DocumentoObrigatorio
		{
			get => obrigacaoDocumentoObrigatorioField;
			set
			{
				if (obrigacaoDocumentoObrigatorioField != value)
				{
					obrigacaoDocumentoObrigatorioField = value;
					OnPropertyChanged(PropertyNames.DocumentoObrigatorio);
				}
			}
		}

		/// <summary>
		/// Subtracts today's date at midnight from DataAgendada and keeps whole days, truncating
		/// toward zero; the subtraction ignores Kind. For example, a date of the 10th at 00:00 with
		/// today being the 7th gives 3, the 7th at 18:00 gives 0, and the 5th gives -2. The value
		/// shifts as the calendar day changes, but no event fires for that.
		/// </summary>
		public int DiasFaltantes => DataAgendada.Subtract(DateTime.Today).Days; 

		public bool IsTolerarDuplicidade
		{
			get => isTolerarDuplicidadeField;
			set
			{
				if (isTolerarDuplicidadeField != value)
				{
					isTolerarDuplicidadeField = value;
					OnPropertyChanged(PropertyNames.IsTolerarDuplicidade);
				}
			}
		}

		#region Atributos

		private int idField;
		private byte[] timeStampField;
		private int idClienteField;
		private int? idObrigacaoField;
		private int? idUsuarioField;
		private DateTime dataAgendadaField;
		private string nomeField;
		private string situacaoField;
		private string numeroDocumentoField;
		private DateTime? dataDaUltimaAtualizacaoField;
		private string observacaoField;
		private string tipoDeObrigacaoField;
		private string nomeDoClienteField;
		private string cnpjCpfDoClienteField;
		private string nomeDoUsuarioField;
		private bool obrigacaoDocumentoObrigatorioField;
		private bool isTolerarDuplicidadeField;

		#endregion
		
	}
}
