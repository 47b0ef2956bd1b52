/*
 * Holds one fixed-asset category's id, byte-array timestamp and name. Each setter stores a value
 * and calls NotifyChanged only when the new value differs from the stored one.
 */
using System;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class CategoriaDeImobilizadoDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Int32 id;
        public Int32 Id { get => this.id; set { if (this.id==value) return; this.id=value; this.NotifyChanged((PropertyNames.Id)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Byte[] timeStamp;
        /// <summary>
        /// Object.Equals compares arrays by reference, so assigning a new array with identical
        /// bytes still counts as a change and raises a notification.
        /// </summary>
        public Byte[] TimeStamp { get => this.timeStamp; set { if (Object.Equals( this.timeStamp, value)) return; this.timeStamp=value; this.NotifyChanged((PropertyNames.TimeStamp)); }}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String nome;
        public String Nome { get => this.nome; set { if (String.Equals( this.nome, value, StringComparison.Ordinal)) return; this.nome=value; this.NotifyChanged((PropertyNames.Nome)); }}

    }
}
