/*! 4 !*/ using System;
/*! 6 !*/ using System.Diagnostics;

/*! 9 !*/ namespace DataTransfer.DTO
/*! 10 !*/ {
/*! 12 !*/     public class ContaDeAdiantamentoDTO : DTOBase
/*! 13 !*/     {
/*! 14 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Int32 id;
/*! 15 !*/         public Int32 Id { get => this.id; set { if (this.id==value) return; this.id=value; this.NotifyChanged((PropertyKeys.Id)); }}

/*! 18 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Byte[] timeStamp;
/*! 19 !*/         public Byte[] TimeStamp { get => this.timeStamp; set { if (Object.Equals( this.timeStamp, value)) return; this.timeStamp=value; this.NotifyChanged((PropertyKeys.TimeStamp)); }}

/*! 22 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Nullable<Int32> idTitular;
/*! 23 !*/         public Nullable<Int32> IdTitular { get => this.idTitular; set { if (Nullable.Equals( this.idTitular, value)) return; this.idTitular=value; this.NotifyChanged((PropertyKeys.IdTitular)); }}

/*! 26 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String nomeFantasiaDoFornecedor;
/*! 27 !*/         public String NomeFantasiaDoFornecedor { get => this.nomeFantasiaDoFornecedor; set { if (String.Equals( this.nomeFantasiaDoFornecedor, value, StringComparison.Ordinal)) return; this.nomeFantasiaDoFornecedor=value; this.NotifyChanged((PropertyKeys.NomeFantasiaDoFornecedor)); }}

/*! 30 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String cnpjDoFornecedor;
/*! 31 !*/         public String CnpjDoFornecedor { get => this.cnpjDoFornecedor; set { if (String.Equals( this.cnpjDoFornecedor, value, StringComparison.Ordinal)) return; this.cnpjDoFornecedor=value; this.NotifyChanged((PropertyKeys.CnpjDoFornecedor)); }}

/*! 34 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String cpfDoFornecedor;
/*! 35 !*/         public String CpfDoFornecedor { get => this.cpfDoFornecedor; set { if (String.Equals( this.cpfDoFornecedor, value, StringComparison.Ordinal)) return; this.cpfDoFornecedor=value; this.NotifyChanged((PropertyKeys.CpfDoFornecedor)); }}

/*! 38 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Int32 idEmpresa;
/*! 39 !*/         public Int32 IdEmpresa { get => this.idEmpresa; set { if (this.idEmpresa==value) return; this.idEmpresa=value; this.NotifyChanged((PropertyKeys.IdEmpresa)); }}

/*! 42 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Int32 idContaContabil;
/*! 43 !*/         public Int32 IdContaContabil { get => this.idContaContabil; set { if (this.idContaContabil==value) return; this.idContaContabil=value; this.NotifyChanged((PropertyKeys.IdContaContabil)); }}

/*! 46 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Boolean ativa;
/*! 47 !*/         public Boolean Ativa { get => this.ativa; set { if (this.ativa==value) return; this.ativa=value; this.NotifyChanged((PropertyKeys.Situacao)); this.NotifyChanged((PropertyKeys.Ativa)); }}

/*! 50 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String razaoSocialDaEmpresa;
/*! 51 !*/         public String RazaoSocialDaEmpresa { get => this.razaoSocialDaEmpresa; set { if (String.Equals( this.razaoSocialDaEmpresa, value, StringComparison.Ordinal)) return; this.razaoSocialDaEmpresa=value; this.NotifyChanged((PropertyKeys.RazaoSocialDaEmpresa)); }}

/*! 54 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String nomeDaEmpresa;
/*! 55 !*/         public String NomeDaEmpresa { get => this.nomeDaEmpresa; set { if (String.Equals( this.nomeDaEmpresa, value, StringComparison.Ordinal)) return; this.nomeDaEmpresa=value; this.NotifyChanged((PropertyKeys.NomeDaEmpresa)); }}

/*! 58 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String classificacao;
/*! 59 !*/         public String Classificacao { get => this.classificacao; set { if (String.Equals( this.classificacao, value, StringComparison.Ordinal)) return; this.classificacao=value; this.NotifyChanged((PropertyKeys.Classificacao)); }}

/*! 62 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private String nomeDaContaContabil;
/*! 63 !*/         public String NomeDaContaContabil { get => this.nomeDaContaContabil; set { if (String.Equals( this.nomeDaContaContabil, value, StringComparison.Ordinal)) return; this.nomeDaContaContabil=value; this.NotifyChanged((PropertyKeys.NomeDaContaContabil)); }}

/*! 66 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Decimal saldoAtual;
/*! 67 !*/         public Decimal SaldoAtual { get => this.saldoAtual; set { if (Decimal.Equals( this.saldoAtual, value)) return; this.saldoAtual=value; this.NotifyChanged((PropertyKeys.SaldoAtual)); }}

/*! 70 !*/         public String Situacao
/*! 71 !*/         {
/*! 72 !*/             get
/*! 73 !*/             {
/*! 74 !*/                 return this.Ativa ? "ATIVA" : "INATIVA";
/*! 75 !*/             }
/*! 76 !*/         }
/*! 77 !*/     }
/*! 78 !*/ }
