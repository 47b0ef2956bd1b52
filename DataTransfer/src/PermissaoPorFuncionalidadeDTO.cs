/*
 * Carries one permission entry linking a profile, an interface element and a version, for
 * data-contract serialization under a short contract name and one-letter member names. Each setter
 * stores a new value only when it differs from the current one, then calls OnPropertyChanged with
 * a cached event-args instance, so assigning an equal value raises no notification.
 */
using System;
using System.Data.Linq;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
	[DataContract(Name = "DC006")]
	public class PermissaoPorFuncionalidadeDTO : DTOBase
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int id;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] timeStamp;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idPerfil;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idElementoDeInterface;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idVersao;

		/// <summary>
		/// Because EmitDefaultValue is false, an Id of zero is left out of the serialized data and
		/// reads back as zero.
		/// </summary>
		[DataMember(Name = "A", EmitDefaultValue = false)]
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

		[DataMember(Name = "B", EmitDefaultValue = false)]
		public byte[] TimeStamp
		{
			get
			{
				return timeStamp;
			}
			set
			{
				// object.Equals compares arrays by reference, so a different array holding the
				// same bytes still counts as a change and notifies.
				if (!object.Equals(timeStamp, value))
				{
					timeStamp = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
				}
			}
		}

		[DataMember(Name = "C", EmitDefaultValue = false)]
		public int IdPerfil
		{
			get
			{
				return idPerfil;
			}
			set
			{
				if (idPerfil != value)
				{
					idPerfil = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdPerfil);
				}
			}
		}

		[DataMember(Name = "D", EmitDefaultValue = false)]
		public int IdElementoDeInterface
		{
			get
			{
				return idElementoDeInterface;
			}
			set
			{
				if (idElementoDeInterface != value)
				{
					idElementoDeInterface = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdElementoDeInterface);
				}
			}
		}

		[DataMember(Name = "E", EmitDefaultValue = false)]
		public int IdVersao
		{
			get
			{
				return idVersao;
			}
			set
			{
				if (idVersao != value)
				{
					idVersao = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdVersao);
				}
			}
		}
	}
}
