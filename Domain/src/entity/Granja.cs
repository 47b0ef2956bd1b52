/*
 * Maps a farm row through LINQ to SQL attributes. Id, TimeStamp, Nome, IdUnidadeDeNegocio,
 * IdLocalDeArmazenagem and Situacao are columns, while the two display names, the two lists and
 * Selected live only in memory. Each setter compares the new value with its field and calls the
 * inherited OnPropertyChanged only on a change, so bindings refresh once per real edit.
 * SituacaoAsBoolean is read-only and derived from Situacao, which is why Situacao's setter also
 * announces it.
 */
using System;
using System.ComponentModel;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using Constants.Enums;

namespace Domain.entity
{
	/// <summary>
	/// Farm with its business unit, optional storage place, status, and in-memory lists of
	/// authorised users and cost centres.
	/// </summary>
	[Table]
	public class Granja : BasicEntity
	{
		/// <summary>
		/// Database-generated key: a new farm keeps the default of 0 until its insert is submitted
		/// and the generated value is written back.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 id;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Byte[] timeStamp;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String nome;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 idUnidadeDeNegocio;
		/// <summary>
		/// Nullable: null means the farm has no storage place, and Nullable.Equals treats two nulls
		/// as equal, so setting null twice notifies only once.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32? idLocalDeArmazenagem;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String situacao;
		/// <summary>
		/// Backs an unmapped property, so the value is neither loaded nor saved by LINQ to SQL and
		/// stays null unless assigned.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String nomeDaUnidadeDeNegocio;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String nomeDoLocalDeArmazenagem;
		/// <summary>
		/// These fields have no initializer, so each list is null until a caller assigns one, and
		/// code reading it must check for null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BindingList<UsuarioEmGranja> usuariosAutorizados;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BindingList<CentroDeCustoEmGranja> centrosDeCustosAssociados;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Boolean selected;
		/// <summary>
		/// Values of Situacao; SituacaoAsBoolean is true only for an exact, case-sensitive match
		/// with Ativa.
		/// </summary>
		public const string Ativa = "Ativa";

		public const string Inativa = "Inativa";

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

		[Column]
		public String Nome
		{
			get { return nome; }
			set
			{
				if (!String.Equals(nome, value, StringComparison.Ordinal))
				{
					nome = value;
					OnPropertyChanged(JsonLabels.Nome);
				}
			}
		}

		[Column]
		public Int32 IdUnidadeDeNegocio
		{
			get { return idUnidadeDeNegocio; }
			set
			{
				if (idUnidadeDeNegocio != value)
				{
					idUnidadeDeNegocio = value;
					OnPropertyChanged(JsonLabels.IdUnidadeDeNegocio);
				}
			}
		}

		[Column]
		public Int32? IdLocalDeArmazenagem
		{
			get { return idLocalDeArmazenagem; }
			set
			{
				if (!Nullable.Equals(idLocalDeArmazenagem, value))
				{
					idLocalDeArmazenagem = value;
					OnPropertyChanged(JsonLabels.IdLocalDeArmazenagem);
				}
			}
		}

		[Column]
		public String Situacao
		{
			get { return situacao; }
			set
			{
				// Ordinal comparison, so a change in letter case alone, such as Ativa to ativa, is
				// stored and announced.
				if (!String.Equals(situacao, value, StringComparison.Ordinal))
				{
					situacao = value;
					// SituacaoAsBoolean has no setter or field of its own, so its change
					// notification is raised here, whenever Situacao changes.
					OnPropertyChanged(JsonLabels.SituacaoAsBoolean);
					OnPropertyChanged(JsonLabels.Situacao);
				}
			}
		}

		public String NomeDaUnidadeDeNegocio
		{
			get { return nomeDaUnidadeDeNegocio; }
			set
			{
				if (!String.Equals(nomeDaUnidadeDeNegocio, value, StringComparison.Ordinal))
				{
					nomeDaUnidadeDeNegocio = value;
					OnPropertyChanged(JsonLabels.NomeDaUnidadeDeNegocio);
				}
			}
		}

		public String NomeDoLocalDeArmazenagem
		{
			get { return nomeDoLocalDeArmazenagem; }
			set
			{
				if (!String.Equals(nomeDoLocalDeArmazenagem, value, StringComparison.Ordinal))
				{
					nomeDoLocalDeArmazenagem = value;
					OnPropertyChanged(JsonLabels.NomeDoLocalDeArmazenagem);
				}
			}
		}

		public Boolean SituacaoAsBoolean
		{
			// Null, Inativa, or any value other than exactly Ativa yields false; there is no third
			// state.
			get { return Situacao == Ativa; }
		}

		/// <summary>
		/// Not mapped; replacing the list notifies bindings, but adding or removing items only
		/// raises the list's own events.
		/// </summary>
		public BindingList<UsuarioEmGranja> UsuariosAutorizados
		{
			get { return usuariosAutorizados; }
			set
			{
				// BindingList does not override Equals, so this compares references: a different
				// list holding the same items still raises a notification.
				if (!Object.Equals(usuariosAutorizados, value))
				{
					usuariosAutorizados = value;
					OnPropertyChanged(JsonLabels.UsuariosAutorizados);
				}
			}
		}

		public BindingList<CentroDeCustoEmGranja> CentrosDeCustosAssociados
		{
			get { return centrosDeCustosAssociados; }
			set
			{
				if (!Object.Equals(centrosDeCustosAssociados, value))
				{
					centrosDeCustosAssociados = value;
					OnPropertyChanged(JsonLabels.CentrosDeCustosAssociados);
				}
			}
		}

		/// <summary>
		/// Selected is UI state only and is not stored.
		/// </summary>
		public Boolean Selected
		{
			get { return selected; }
			set
			{
				if (selected != value)
				{
					selected = value;
					OnPropertyChanged(JsonLabels.Selected);
				}
			}
		}
	}
}
