/*! 4 !*/ using System;
/*! 6 !*/ using System.Diagnostics;

/*! 9 !*/ namespace DataTransfer.DTO
/*! 10 !*/ {
/*! 12 !*/     public class EmpenhoDTO : DTOBase
/*! 13 !*/     {
/*! 14 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Int32 id;
/*! 15 !*/         public Int32 Id { get => this.id; set { if (this.id==value) return; this.id=value; this.NotifyChanged((PropertyKeys.Id)); }}

/*! 18 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Byte[] timeStamp;
/*! 19 !*/         public Byte[] TimeStamp { get => this.timeStamp; set { if (Object.Equals( this.timeStamp, value)) return; this.timeStamp=value; this.NotifyChanged((PropertyKeys.TimeStamp)); }}

/*! 22 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Int32 idEmpresa;
/*! 23 !*/         public Int32 IdEmpresa { get => this.idEmpresa; set { if (this.idEmpresa==value) return; this.idEmpresa=value; this.NotifyChanged((PropertyKeys.IdEmpresa)); }}

/*! 26 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String numeroEmpenho;
/*! 27 !*/         public String NumeroEmpenho { get => this.numeroEmpenho; set { if (String.Equals( this.numeroEmpenho, value, StringComparison.Ordinal)) return; this.numeroEmpenho=value; this.NotifyChanged((PropertyKeys.NumeroEmpenho)); }}

/*! 30 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String numeroDotacao;
/*! 31 !*/         public String NumeroDotacao { get => this.numeroDotacao; set { if (String.Equals( this.numeroDotacao, value, StringComparison.Ordinal)) return; this.numeroDotacao=value; this.NotifyChanged((PropertyKeys.NumeroDotacao)); }}

/*! 34 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime dataInicioVigencia;
/*! 35 !*/         public DateTime DataInicioVigencia { get => this.dataInicioVigencia; set { if (DateTime.Equals( this.dataInicioVigencia, value)) return; this.dataInicioVigencia=value; this.NotifyChanged((PropertyKeys.DataInicioVigencia)); }}

/*! 38 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime dataTerminoVigencia;
/*! 39 !*/         public DateTime DataTerminoVigencia { get => this.dataTerminoVigencia; set { if (DateTime.Equals( this.dataTerminoVigencia, value)) return; this.dataTerminoVigencia=value; this.NotifyChanged((PropertyKeys.DataTerminoVigencia)); }}

/*! 42 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Decimal valorPecas;
/*! 43 !*/         public Decimal ValorPecas { get => this.valorPecas; set { if (Decimal.Equals( this.valorPecas, value)) return; this.valorPecas=value; this.NotifyChanged((PropertyKeys.SaldoPecas)); this.NotifyChanged((PropertyKeys.ValorPecas)); }}

/*! 46 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Decimal valorServicos;
/*! 47 !*/         public Decimal ValorServicos { get => this.valorServicos; set { if (Decimal.Equals( this.valorServicos, value)) return; this.valorServicos=value; this.NotifyChanged((PropertyKeys.SaldoServicos)); this.NotifyChanged((PropertyKeys.ValorServicos)); }}

/*! 50 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String nomeDaEmpresa;
/*! 51 !*/         public String NomeDaEmpresa { get => this.nomeDaEmpresa; set { if (String.Equals( this.nomeDaEmpresa, value, StringComparison.Ordinal)) return; this.nomeDaEmpresa=value; this.NotifyChanged((PropertyKeys.NomeDaEmpresa)); }}

/*! 54 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Decimal valorOrdensPecas;
/*! 55 !*/         public Decimal ValorOrdensPecas { get => this.valorOrdensPecas; set { if (Decimal.Equals( this.valorOrdensPecas, value)) return; this.valorOrdensPecas=value; this.NotifyChanged((PropertyKeys.SaldoPecas)); this.NotifyChanged((PropertyKeys.ValorOrdensPecas)); }}

/*! 58 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Decimal valorOrdensServicos;
/*! 59 !*/         public Decimal ValorOrdensServicos { get => this.valorOrdensServicos; set { if (Decimal.Equals( this.valorOrdensServicos, value)) return; this.valorOrdensServicos=value; this.NotifyChanged((PropertyKeys.SaldoServicos)); this.NotifyChanged((PropertyKeys.ValorOrdensServicos)); }}

/*! 62 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Decimal valorNotasPecas;
/*! 63 !*/         public Decimal ValorNotasPecas { get => this.valorNotasPecas; set { if (Decimal.Equals( this.valorNotasPecas, value)) return; this.valorNotasPecas=value; this.NotifyChanged((PropertyKeys.ValorNotasPecas)); }}

/*! 66 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Decimal valorNotasServicos;
/*! 67 !*/         public Decimal ValorNotasServicos { get => this.valorNotasServicos; set { if (Decimal.Equals( this.valorNotasServicos, value)) return; this.valorNotasServicos=value; this.NotifyChanged((PropertyKeys.ValorNotasServicos)); }}

/*! 70 !*/         public Decimal SaldoPecas
/*! 71 !*/         {
/*! 72 !*/             get
/*! 73 !*/             {
/*! 74 !*/                 return this.ValorPecas - this.ValorOrdensPecas;
/*! 75 !*/             }
/*! 76 !*/         }

/*! 78 !*/         public Decimal SaldoServicos
/*! 79 !*/         {
/*! 80 !*/             get
/*! 81 !*/             {
/*! 82 !*/                 return this.ValorServicos - this.ValorOrdensServicos;
/*! 83 !*/             }
/*! 84 !*/         }
/*! 85 !*/     }
/*! 86 !*/ }
