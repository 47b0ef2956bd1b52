/*
 * Holds one named user preference: a user id, a variable name, its string value and a row-version
 * byte array. Each setter skips an unchanged value and otherwise calls OnPropertyChanged. No
 * Namespace is given, so the contract namespace is derived from the CLR namespace.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
	/// <summary>
	/// The contract is named DC007 with members A to D. None of them sets EmitDefaultValue, so all
	/// four are written even when null or zero.
	/// </summary>
	[DataContract(Name = "DC007")]
    public class PreferenciaDeUsuarioDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Byte[] __timeStamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 __idUsuario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String __nomeDaVariavel;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String __valorDaVariavel;

        [DataMember(Name = "A")]
        public Byte[] TimeStamp
        {
            get { return this.__timeStamp; }
            set
            {
                // Arrays compare by reference here, so assigning a new array with identical bytes
                // still stores it and notifies.
                if (this.__timeStamp == value) return;
                this.__timeStamp = value;
                OnPropertyChanged(PropertyNames.TimeStamp);
            }
        }

        [DataMember(Name = "B")]
        public Int32 IdUsuario
        {
            get { return this.__idUsuario; }
            set
            {
                if (this.__idUsuario == value) return;
                this.__idUsuario = value;
                OnPropertyChanged(PropertyNames.IdUsuario);
            }
        }

        [DataMember(Name = "C")]
        public String NomeDaVariavel
        {
            get { return this.__nomeDaVariavel; }
            set
            {
                // The comparison is ordinal and case-sensitive, and null equals null.
                if (String.Equals(this.__nomeDaVariavel, value)) return;
                this.__nomeDaVariavel = value;
                OnPropertyChanged(PropertyNames.NomeDaVariavel);
            }
        }

        [DataMember(Name = "D")]
        public String ValorDaVariavel
        {
            get { return this.__valorDaVariavel; }
            set
            {
                if (String.Equals(this.__valorDaVariavel, value)) return;
                this.__valorDaVariavel = value;
                OnPropertyChanged(PropertyNames.ValorDaVariavel);
            }
        }
    }

}
