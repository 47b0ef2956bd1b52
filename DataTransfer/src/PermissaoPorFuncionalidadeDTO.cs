using System;
using System.Data.Linq;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
	/// <summary>
	/// Serialized under short contract and member names to keep service payloads compact; renaming
	/// any Name here breaks compatibility with peers using the same contract.
	/// </summary>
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
		/// With EmitDefaultValue false, zero ids and null timestamps are left out of the payload
		/// and arrive as defaults on deserialization.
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
				PermissaoPorFuncionalidadeDTO permissaoPorFuncionalidadeDTO = this;
				// Notification is raised only when the value actually changes, so rebinding the
				// same id does not refresh views.
				if (id != value)
				{
					id = value;
					permissaoPorFuncionalidadeDTO.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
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
				PermissaoPorFuncionalidadeDTO permissaoPorFuncionalidadeDTO = this;
				// object.Equals compares byte arrays by reference, so assigning a new array with
				// equal contents still raises a change notification.
				if (!object.Equals(timeStamp, value))
				{
					timeStamp = value;
					permissaoPorFuncionalidadeDTO.OnPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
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
				PermissaoPorFuncionalidadeDTO permissaoPorFuncionalidadeDTO = this;
				if (idPerfil != value)
				{
					idPerfil = value;
					permissaoPorFuncionalidadeDTO.OnPropertyChanged(PropertyChangedEventArgsCache.IdPerfil);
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
				PermissaoPorFuncionalidadeDTO permissaoPorFuncionalidadeDTO = this;
				if (idElementoDeInterface != value)
				{
					idElementoDeInterface = value;
					permissaoPorFuncionalidadeDTO.OnPropertyChanged(PropertyChangedEventArgsCache.IdElementoDeInterface);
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
				PermissaoPorFuncionalidadeDTO permissaoPorFuncionalidadeDTO = this;
				if (idVersao != value)
				{
					idVersao = value;
					permissaoPorFuncionalidadeDTO.OnPropertyChanged(PropertyChangedEventArgsCache.IdVersao);
				}
			}
		}
	}
}
