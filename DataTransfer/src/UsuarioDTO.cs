/*
 * Holds one user record for transfer: id, row timestamp, name, profile, active flag, email,
 * password, optional manager id and name, and a purchase limit value. Every property setter stores
 * the value and calls the inherited OnPropertyChanged with a cached argument, but only when the
 * value actually differs. Copia pushes all properties from one instance into another through these
 * setters. The class also acts as its own equality comparer, matching users by Id alone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO {
	/// <summary>
	/// Serialized with an empty namespace and one-letter member names A to K, so the wire format
	/// depends on these Name values and not on the property names.
	/// </summary>
	[DataContract(Namespace = "", Name = "DC183")]
	public class UsuarioDTO : DTOBase, IEqualityComparer<UsuarioDTO> {
		#region [ Propriedades ]
		/// <summary>
		/// Hides each backing field in the debugger, so only the properties show.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _Id;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Byte[] _TimeStamp;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String _Nome;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32 _IdPerfil;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String _NomeDoPerfil;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Boolean _Ativo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String _Email;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String _Senha;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Int32? _IdUsuarioGestor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String _NomeDoUsuarioGestor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Decimal _ValorAlcadaCompras;
		/// <summary>
		/// Assigns through the setters, so destino raises a change notification for each property
		/// whose value differs. The TimeStamp array reference is shared rather than duplicated. A
		/// null origem or destino throws NullReferenceException.
		/// </summary>
		public static void Copia(UsuarioDTO origem, UsuarioDTO destino) {
			destino.Ativo = origem.Ativo;
			destino.Email = origem.Email;
			destino.Id = origem.Id;
			destino.IdPerfil = origem.IdPerfil;
			destino.IdUsuarioGestor = origem.IdUsuarioGestor;
			destino.Nome = origem.Nome;
			destino.NomeDoPerfil = origem.NomeDoPerfil;
			destino.NomeDoUsuarioGestor = origem.NomeDoUsuarioGestor;
			destino.Senha = origem.Senha;
			destino.TimeStamp = origem.TimeStamp;
			destino.ValorAlcadaCompras = origem.ValorAlcadaCompras;
		}
		#endregion

		#region [ DataMember ]
		[DataMember(EmitDefaultValue = true, Name = "A")]
		public Int32 Id {
			get { return _Id; }
			set {
				// The guard keeps a repeated assignment from raising a notification. For example,
				// setting Id to 5 twice notifies only once.
				if (_Id != value) {
					_Id = value;
					OnPropertyChanged(PropertyChangedEventArgsCache.Id);
				}
			}
		}

		[DataMember(EmitDefaultValue = true, Name = "B")]
		public Byte[] TimeStamp {
			get { return _TimeStamp; }
			set {
				if (!Equals(_TimeStamp, value)) {
					_TimeStamp = value;
					OnPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
				}
			}
		}

		[DataMember(EmitDefaultValue = true, Name = "C")]
		public String Nome {
			get { return _Nome; }
			set {
				// Ordinal comparison is case-sensitive, so changing "Ana" to "ana" notifies.
				// Assigning null over null does not.
				if (!String.Equals(_Nome, value, StringComparison.Ordinal)) {
					_Nome = value;
					OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
				}
			}
		}

		[DataMember(EmitDefaultValue = true, Name = "D")]
		public Int32 IdPerfil {
			get { return _IdPerfil; }
			set {
				if (_IdPerfil != value) {
					_IdPerfil = value;
					OnPropertyChanged(PropertyChangedEventArgsCache.IdPerfil);
				}
			}
		}

		[DataMember(EmitDefaultValue = true, Name = "E")]
		public String NomeDoPerfil {
			get { return _NomeDoPerfil; }
			set {
				if (!String.Equals(_NomeDoPerfil, value, StringComparison.Ordinal)) {
					_NomeDoPerfil = value;
					OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoPerfil);
				}
			}
		}

		[DataMember(EmitDefaultValue = true, Name = "F")]
		public Boolean Ativo {
			get { return _Ativo; }
			set {
				if (_Ativo != value) {
					_Ativo = value;
					OnPropertyChanged(PropertyChangedEventArgsCache.Ativo);
				}
			}
		}

		[DataMember(EmitDefaultValue = true, Name = "G")]
		public String Email {
			get { return _Email; }
			set {
				if (!String.Equals(_Email, value, StringComparison.Ordinal)) {
					_Email = value;
					OnPropertyChanged(PropertyChangedEventArgsCache.Email);
				}
			}
		}

		[DataMember(EmitDefaultValue = true, Name = "H")]
		public String Senha {
			get { return _Senha; }
			set {
				if (!String.Equals(_Senha, value, StringComparison.Ordinal)) {
					_Senha = value;
					OnPropertyChanged(PropertyChangedEventArgsCache.Senha);
				}
			}
		}

		/// <summary>
		/// With EmitDefaultValue true, a null manager id is still written to the serialized output.
		/// IsRequired false lets it be absent on read.
		/// </summary>
		[DataMember(EmitDefaultValue = true, Name = "I", IsRequired = false)]
		public Int32? IdUsuarioGestor {
			get { return _IdUsuarioGestor; }
			set {
				if (!Equals(_IdUsuarioGestor, value)) {
					_IdUsuarioGestor = value;
					OnPropertyChanged(PropertyChangedEventArgsCache.IdUsuarioGestor);
				}
			}
		}

		[DataMember(EmitDefaultValue = true, Name = "J")]
		public String NomeDoUsuarioGestor {
			get { return _NomeDoUsuarioGestor; }
			set {
				if (!String.Equals(_NomeDoUsuarioGestor, value, StringComparison.Ordinal)) {
					_NomeDoUsuarioGestor = value;
					OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoUsuarioGestor);
				}
			}
		}

		[DataMember(EmitDefaultValue = true, Name = "K", IsRequired = false)]
		public Decimal ValorAlcadaCompras {
			get { return _ValorAlcadaCompras; }
			set {
				if (!Equals(_ValorAlcadaCompras, value)) {
					_ValorAlcadaCompras = value;
					OnPropertyChanged(PropertyChangedEventArgsCache.ValorAlcadaCompras);
				}
			}
		}
		#endregion

		#region [ Equals and HashCode ]
		/// <summary>
		/// Two users are equal whenever their Ids match, even if every other field differs. A null
		/// argument throws.
		/// </summary>
		public bool Equals(UsuarioDTO usuario1, UsuarioDTO usuario2) {
			return usuario1.Id == usuario2.Id;
		}
		/// <summary>
		/// The hash is the Id itself, which keeps it consistent with Equals. Any instance can serve
		/// as the comparer for a dictionary or set of users.
		/// </summary>
		public int GetHashCode(UsuarioDTO usuario) {
			return usuario.Id;
		}
		#endregion
	}
}
