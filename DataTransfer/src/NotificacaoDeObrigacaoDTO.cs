/*
 * Holds one notice about an obligation sent to a client, as properties that each raise
 * OnPropertyChanged from DTOBase, with a name from PropertyNames, only when the stored value
 * actually changes. Assigning a property its current value raises nothing, so listeners see one
 * event per real change. Both date properties are stored with their Kind relabelled to UTC, and
 * text properties compare ordinally, so case differences count as changes.
 */
using System;
using Constants;

namespace DataTransfer.DTO
{
	public class NotificacaoDeObrigacaoDTO : DTOBase
	{
		public int Id
		{
			get => idField;
			set
			{
				// This guard means setting 5 twice raises the notification only once.
				if (idField != value)
				{
					idField = value;
					OnPropertyChanged(PropertyNames.Id);
				}
			}
		}

		public DateTime DataEnvio
		{
			get => dataEnvioField;
			set
			{
				// DateTime.Equals compares ticks and ignores Kind, so assigning the same instant
				// marked Local raises nothing and the stored value keeps its UTC kind.
				if (!dataEnvioField.Equals(value))
				{
					// SpecifyKind relabels the value as UTC without shifting the clock time: a
					// local 14:00 is stored as 14:00 UTC.
					dataEnvioField = DateTime.SpecifyKind(value, DateTimeKind.Utc);
					OnPropertyChanged(PropertyNames.DataEnvio);
				}
			}
		}

		public DateTime DataVencimento
		{
			get => dataVencimentoField;
			set
			{
				if (!dataVencimentoField.Equals(value))
				{
					dataVencimentoField = DateTime.SpecifyKind(value, DateTimeKind.Utc);
					OnPropertyChanged(PropertyNames.DataVencimento);
				}
			}
		}

		public int IdObrigacao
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

		public int? IdUsuario
		{
			get => idUsuarioField;
			set
			{
				// This is a lifted comparison on int?: null to null is no change, while null to 3
				// is a change and raises the event.
				if (idUsuarioField != value)
				{
					idUsuarioField = value;
					OnPropertyChanged(PropertyNames.IdUsuario);
				}
			}
		}

		public int NumeroDoAviso
		{
			get => numeroDoAvisoField;
			set
			{
				if (numeroDoAvisoField != value)
				{
					numeroDoAvisoField = value;
					OnPropertyChanged(PropertyNames.NumeroDoAviso);
				}
			}
		}

		public string NomeDaObrigacao
		{
			get => nomeDaObrigacaoField;
			set
			{
				// Ordinal comparison treats two nulls as equal and "Abc" and "abc" as different,
				// so a change of case alone still notifies.
				if (!string.Equals(nomeDaObrigacaoField, value, StringComparison.Ordinal))
				{
					nomeDaObrigacaoField = value;
					OnPropertyChanged(PropertyNames.NomeDaObrigacao);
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

		public string Destinatarios
		{
			get => destinatariosField;
			set
			{
				if (!string.Equals(destinatariosField, value, StringComparison.Ordinal))
				{
					destinatariosField = value;
					OnPropertyChanged(PropertyNames.Destinatarios);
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
		
		#region Atributos

		private int idField;
		private DateTime dataEnvioField;
		private DateTime dataVencimentoField;
		private int idObrigacaoField;
		private int idClienteField;
		private int? idUsuarioField;
		private int numeroDoAvisoField;
		private string nomeDaObrigacaoField;
		private string nomeDoClienteField;
		private string nomeDoUsuarioField;
		private string destinatariosField;
		private string observacaoField;

		#endregion
	}
}
