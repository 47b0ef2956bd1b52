/*! 4 !*/ using System;
/*! 6 !*/ using System.Diagnostics;

/*! 9 !*/ namespace DataTransfer.DTO
/*! 10 !*/ {
/*! 12 !*/     public class CategoriaDeImobilizadoDTO : DTOBase
/*! 13 !*/     {
/*! 14 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Int32 id;
/*! 15 !*/         public Int32 Id { get => this.id; set { if (this.id==value) return; this.id=value; this.NotifyChanged((PropertyKeys.Id)); }}

/*! 18 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Byte[] timeStamp;
/*! 19 !*/         public Byte[] TimeStamp { get => this.timeStamp; set { if (Object.Equals( this.timeStamp, value)) return; this.timeStamp=value; this.NotifyChanged((PropertyKeys.TimeStamp)); }}

/*! 22 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String nome;
/*! 23 !*/         public String Nome { get => this.nome; set { if (String.Equals( this.nome, value, StringComparison.Ordinal)) return; this.nome=value; this.NotifyChanged((PropertyKeys.Nome)); }}

/*! 25 !*/     }
/*! 26 !*/ }
